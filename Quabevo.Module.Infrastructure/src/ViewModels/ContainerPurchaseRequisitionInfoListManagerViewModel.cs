/*
 * Runs the purchase requisition information screen as a container that switches between a
 * department list and an employee list. A filter tree's selection decides which list is shown. On
 * first activation the department list is shown. After that, the tree item's selection mark picks
 * the list manager to activate, and the current mark is kept in LeftFilterKey and SelectMarkName.
 * Each list manager is resolved from the IoC container every time its property is read.
 */
using System.Windows;
using System.Windows.Controls;
using Quabevo.Core.Container;


using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Core.WPF.Infrastructure.Controls.TreeViewEx;
using Quabevo.Core.WPF.Infrastructure.Messages;
using Quabevo.Domain.Infrastructure.ParamsManagement;
using Quabevo.Module.Interface.Infrastructure.Repositories;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Module.Interface.Infrastructure.ViewModels;
using Quabevo.Module.Interface.PurchaseRequisition.ViewModels;
using Quabevo.Module.Interface.Infrastructure.Message;
using Quabevo.Core.WPF.Infrastructure.Controls.ExtentedDataGridPanel;
using System.Reflection;
using Quabevo.Core.WPF.Common.Controls.Primitives;

namespace Quabevo.Module.Infrastructure.ViewModels
{
    /// <summary>
    /// 包含人员管理窗体的请购信息管理ViewModel实现
    /// </summary>
    public class ContainerPurchaseRequisitionInfoListManagerViewModel : ContainerManagerViewModel<Employee>,
        IContainerPurchaseRequisitionInfoListManagerViewModel
    {
        /// <summary>
        /// Selection marks, compared with a tree item's SelectMark and stored as the active filter
        /// key and mark name.
        /// </summary>
        public const string Department = "Department";
        public const string Employee = "Employee";

        public override IListManagerViewModel ListManagerViewModel
        {
            get
            {
                // The base list manager is the employee list, even though OnActivate shows the
                // department list first.
                return IocApp.Get<IEmployeeListManagerViewModel>();
            }
        }


        public override string DisplayName
        {
            get
            {
                return "请购信息管理";
            }
            // Assignments are ignored, so the title stays fixed.
            set
            {

            }
        }

        public override PopUpPanelControl MessagePopUpPanel
        {
            get
            {
                return SelfView.SaftyGetProperty(d => d.FindVisualChild<PopUpPanelControl>("MessagePopup"));
            }
        }

        #region 重写方法

        protected override void OnActivate()
        {
            base.OnActivate();
            // Later activations keep the list that is already active instead of going back to
            // departments.
            if (ActiveItem != null)
                return;
            ActivateItem(DepartmentListManagerViewModel);
            SelectMarkName = Department;
            LeftFilterKey = Department;
        }

        /// <summary>
        /// 过滤项改变
        /// </summary>
        /// <param name="e"></param>
        public void FilterSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e = null)
        {
            string selectMark = string.Empty;
            if (e == null || e.NewValue == null)
                return;

            // Only tree items carry a mark. Any other selection leaves it empty, which matches no
            // case below and changes nothing.
            if (e.NewValue is TreeViewItem)
                selectMark = (e.NewValue as TreeViewItemEx).SelectMark;

            // Reselecting the active list returns early, so its filter call and activation are
            // skipped.
            if (selectMark.IsNotNullOrEmpty() && selectMark == LeftFilterKey)
                return;

            IListManagerViewModel tempViewModel = null;
            switch (selectMark)
            {
                case Department:
                    tempViewModel = DepartmentListManagerViewModel;
                    break;
                case Employee:
                    tempViewModel = EmployeeListManagerViewModel;
                    break;
                default:
                    break;
            }

            if (tempViewModel != null)
            {
                LeftFilterKey = selectMark;
                // The chosen list's collection view filter is given null before the list is
                // activated.
                tempViewModel.InfoCollectionViewFilter(null);
                SelectMarkName = selectMark;
                ActivateItem(tempViewModel);
            }
        }

        #endregion

        #region 公有方法

        /// <summary>
        /// 人员列表管理ViewModel实例
        /// </summary>
        public IEmployeeListManagerViewModel EmployeeListManagerViewModel
        {
            get
            {
                return IocApp.Get<IEmployeeListManagerViewModel>();
            }
        }

        /// <summary>
        /// 请购部门列表管理式图模型实例
        /// </summary>
        public IPurchaseRequisitionDepartmentListManagerViewModel DepartmentListManagerViewModel
        {
            get
            {
                return IocApp.Get<IPurchaseRequisitionDepartmentListManagerViewModel>();
            }
        }

        #endregion

        #region 父类抽象方法重否

        /// <summary>
        /// Read, Modify and New do nothing at the container level.
        /// </summary>
        public override void Read()
        {
        }

        public override void Modify()
        {
        }

        public override void New()
        {
        }
        #endregion
    }
}
