/*
 * Hosts the purchase-order screens in a container that opens on the shared list view. The static
 * constructor registers this assembly with Caliburn.Micro's AssemblySource and resolves one list
 * view model through ClassFactory, shared by every instance. Activation with no active item shows
 * that list, and switching to a detail view sets SelectMarkName to "AllManager".
 */
using System.Reflection;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Repository;
using Quabevo.Module.Bill.Base;
using Quabevo.View.Interface.PurchaseOrderBill;
using Caliburn.Micro;

namespace Quabevo.View.PurchaseOrder.ViewModels
{
    using Quabevo.Core.Container;
    using Quabevo.Shell.Interface.ViewModels;

    internal class ContainerPurchaseOrderBillManagerViewModel : BussContainerManagerViewModel, IContainerPurchaseOrderBillManagerViewModel
    {
        static ContainerPurchaseOrderBillManagerViewModel()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            // The Contains check keeps the assembly from being added twice.
            if (!AssemblySource.Instance.Contains(assembly))
            {
                AssemblySource.Instance.Add(assembly);
            }
            NormalViewModel = ClassFactory.GetInstance<IPurchaseOrderBillListManagerViewModel>();
        }

        private static readonly IPurchaseOrderBillListManagerViewModel NormalViewModel;
     

        public override IListManagerViewModel ListManagerViewModel
        {
            get { return NormalViewModel; }
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            // Only an empty container shows the list, so reactivating keeps the current screen.
            if (ActiveItem == null)
            {
                ViewManager.ShowList(ListManagerViewModel);
                NotifyOfPropertyChange(() => ListManagerViewModel);
            }
           
        }

        protected override void ChangeActiveItem(IScreenViewModel newItem, bool closePrevious)
        {
            base.ChangeActiveItem(newItem, closePrevious);
            if (newItem is IDetailViewModel)
            {
                SelectMarkName = "AllManager";
            }
        }
    }
}
