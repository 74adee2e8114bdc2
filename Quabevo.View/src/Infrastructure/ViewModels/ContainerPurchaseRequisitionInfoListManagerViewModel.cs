/*
 * Switches between a department list and an employee list, driven by a tree filter. The
 * constructor registers the executing assembly with Caliburn.Micro's AssemblySource, adding it
 * only if it is not already there, so Caliburn.Micro also searches that assembly. Both child list
 * view models are resolved through ClassFactory each time they are read. On first activation the
 * department list is shown. After that, FilterSelectedItemChanged reads the selected tree item's
 * SelectMark, refilters the matching list and activates it. It records the mark in SelectMarkName,
 * so selecting the same group again does nothing.
 */
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Core.WPF.Infrastructure.Controls.TreeViewEx;
using Quabevo.Data.Entity.Infrastructure;
using Quabevo.Module.Bill.Base;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface.Infrastructure;
using Caliburn.Micro;
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Infrastructure.ViewModels
{
    public class ContainerPurchaseRequisitionInfoListManagerViewModel : BussContainerManagerViewModel,

       IContainerPurchaseRequisitionInfoListManagerViewModel
    {
        /// <summary>
        /// These marks are compared with the tree item's SelectMark and stored in SelectMarkName.
        /// </summary>
        public const string Department = "Department";
        public const string Employee = "Employee";

        public ContainerPurchaseRequisitionInfoListManagerViewModel()
        {
            ////手动加载程序集
            var asm = Assembly.GetExecutingAssembly();
            // The Contains check keeps the assembly from being added twice when several instances
            // are constructed.
            if(!AssemblySource.Instance.Contains(asm))
            {
                AssemblySource.Instance.Add(asm);
            }
        }

        public IEmployeeListManagerViewModel EmployeeListManagerViewModel
        {
            // The instance is resolved on every read and is not cached in this class.
            get { return ClassFactory.GetInstance<IEmployeeListManagerViewModel>(); }
        }

        public IPurchaseRequisitionDepartmentListManagerViewModel DepartmentListManagerViewModel
        {
            get { return ClassFactory.GetInstance<IPurchaseRequisitionDepartmentListManagerViewModel>(); }
        }

        public override IListManagerViewModel ListManagerViewModel
        {
            // Reports the employee list, whichever child is currently active.
            get { return ClassFactory.GetInstance<IEmployeeListManagerViewModel>(); }
        }

        public override string DisplayName
        {
            get
            {
                return "请购信息管理";
            }
            // Assignments are discarded, so the title stays fixed.
            set
            {

            }
        }


        public override PopUpPanelControl MessagePopUpPanel
        {
            get
            {
                // The popup is searched for by name in the visual tree of SelfView on every read.
                var messagePopUpPanel = (SelfView as DependencyObject).SaftyGetProperty
                    (d => d.FindVisualChild<PopUpPanelControl>("ContainerMessagePopup"));
                return messagePopUpPanel;
            }
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            // Returning to this screen keeps the list that was active; only the first activation
            // defaults to departments.
            if(ActiveItem != null)
            {
                return;
            }
            ActivateItem(DepartmentListManagerViewModel);
            SelectMarkName = Department;
        }

        public void FilterSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e = null)
        {
            var selectMark = string.Empty;
            // The null default allows a call without arguments, which does nothing.
            if(e == null || e.NewValue == null)
            {
                return;
            }

            // For any other value selectMark stays empty, so the switch matches no case and
            // nothing changes.
            if(e.NewValue is TreeViewItem)
            {
                selectMark = (e.NewValue as TreeViewItemEx).SelectMark;
            }
            //区分分组
            if(selectMark.IsNotNullOrEmpty() && selectMark == SelectMarkName)
            {
                return;
            }

            IListManagerViewModel listManagerViewModel = null;
            switch(selectMark)
            {
                case Department:
                    listManagerViewModel = DepartmentListManagerViewModel;
                    break;
                case Employee:
                    listManagerViewModel = EmployeeListManagerViewModel;
                    break;
            }
            if(listManagerViewModel != null)
            {
                // The list is refiltered before it is activated, and the mark is recorded so the
                // next repeat selection is skipped.
                listManagerViewModel.InfoCollectionViewFilter();
                SelectMarkName = selectMark;
                ActivateItem(listManagerViewModel);
            }
        }

    }
}
