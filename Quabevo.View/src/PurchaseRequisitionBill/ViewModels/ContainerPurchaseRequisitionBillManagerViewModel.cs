/*
 * Container screen for purchase requisition bills that shows one shared list manager when
 * activated with no child open. The static constructor registers this assembly with
 * Caliburn.Micro's AssemblySource so its views can be located. It then resolves the list manager
 * once from ClassFactory into a static field shared by every instance. Changing the active child
 * tells the shell to refresh IsSelectChildViewModelVisible. Import and OpenReportShop delegate to
 * view models resolved from ClassFactory.
 */
using System;
using System.Linq;
using System.Reflection;

using Caliburn.Micro;

using Quabevo.Core.Infrastructure;
using Quabevo.Core.Container;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Data.Entity;

using Quabevo.Module.Bill.Base;
using Quabevo.View.Interface.PurchaseRequisitionBill;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.View.Interface.Report.ViewModels;
using Quabevo.Core.ViewModelComponent.Interfaces;
namespace Quabevo.View.PurchaseRequisitionBill.ViewModels
{
	internal class ContainerPurchaseRequisitionBillManagerViewModel : BussContainerManagerViewModel, IContainerPurchaseRequisitionBillManagerViewModel
	{
		/// <summary>
		/// Public and static, so every container instance shares it and outside code can replace
		/// it.
		/// </summary>
		public static IPurchaseRequisitionBillListManagerViewModel _NormalViewModel;
		static ContainerPurchaseRequisitionBillManagerViewModel() {
			Assembly assembly = Assembly.GetExecutingAssembly();
			// The Contains check keeps the assembly from being added twice.
			if (!AssemblySource.Instance.Contains(assembly))
				AssemblySource.Instance.Add(assembly);
			_NormalViewModel = ClassFactory.GetInstance<IPurchaseRequisitionBillListManagerViewModel>();
		}
		#region 重载基类方法
		public override IListManagerViewModel ListManagerViewModel { get { return _NormalViewModel; } }
		protected override void OnActivate() {
			base.OnActivate();
			// The list is shown only when no child is active, so an open child survives
			// reactivation.
			if (ActiveItem == null) {
                ViewManager.ShowList(ListManagerViewModel);
                NotifyOfPropertyChange(() => ListManagerViewModel);
            }
		}
        #region 重写


        public void OpenReportShop()
        {
            ClassFactory.GetInstance<IReportShopListManagerViewModel>().OpenReportShop("1");//报表中心
        }

        /// <summary>
        /// 增加通知方法
        /// </summary>
        protected override void ChangeActiveItem(IScreenViewModel newItem, bool closePrevious)
        {
            // The base call runs first so the active item has already changed when the shell
            // re-reads the property.
            base.ChangeActiveItem(newItem, closePrevious);
            ClassFactory.GetInstance<IShellViewModel>().NotifyOfPropertyChange("IsSelectChildViewModelVisible");
        }

        public void Import(string importType,ScreenViewModel fromScreen =null)
        {
           // This resolves the list manager again rather than using _NormalViewModel; whether both
           // are the same object depends on how ClassFactory registers it.
           ClassFactory.GetInstance<IPurchaseRequisitionBillListManagerViewModel>().Import(importType, fromScreen);
        }
        #endregion

		#endregion

	}
}
