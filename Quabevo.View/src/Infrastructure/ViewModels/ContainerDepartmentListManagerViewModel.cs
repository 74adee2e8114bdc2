/*
 * Hosts the department management screen and switches its content between the department list and
 * the employee list as the user picks nodes in a tree. On first activation the department list is
 * shown. FilterSelectedItemChanged maps the chosen node's SelectMark to one of the two list view
 * models and activates it, keeping SelectMarkName in step with the visible list. Each list view
 * model is requested from ClassFactory on every property access.
 */
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.WPF.Common;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Core.WPF.Infrastructure.Controls.TreeViewEx;
using Quabevo.Module.Bill.Base;
using Quabevo.View.Interface.Infrastructure;

namespace Quabevo.View.Infrastructure.ViewModels
{
    public class ContainerDepartmentListManagerViewModel : BussContainerManagerViewModel,
        IContainerDepartmentListManagerViewModel
    {
        /// <summary>
        /// SelectMark values of the two tree nodes; FilterSelectedItemChanged switches on them and
        /// stores the matching one in SelectMarkName.
        /// </summary>
        public const string SelectMarkNameOfDepartment = "Department";
        public const string SelectMarkNameOfEmployee = "Employee";

        #region Properties

        public override string DisplayName
        {
            get { return LanguageReader.GetValue("DepartmentManage"); }
            set { base.DisplayName = value; }
        }
        /// <summary>
        /// Resolves to the employee list, not to whichever list is currently active.
        /// </summary>
        public override IListManagerViewModel ListManagerViewModel
        {
            get { return ClassFactory.GetInstance<IEmployeeListManagerViewModel>(); }
        }

        /// <summary>
        /// 员工列表viewmodel.
        /// </summary>
        public IEmployeeListManagerViewModel EmployeeListManagerViewModel
        {
            get { return ClassFactory.GetInstance<IEmployeeListManagerViewModel>(); }
        }

        /// <summary>
        /// 部门列表viewmodel.
        /// </summary>
        public IDepartmentListManagerViewModel DepartmentListManagerViewModel
        {
            get { return ClassFactory.GetInstance<IDepartmentListManagerViewModel>(); }
        }

        public override PopUpPanelControl MessagePopUpPanel
        {
            // Looks up the popup named "MessagePopup" among this view's visual children.
            get { return SelfView.SaftyGetProperty((System.Windows.DependencyObject d) => d.FindVisualChild<PopUpPanelControl>("MessagePopup")); }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// 构造函数
        /// </summary>
        public ContainerDepartmentListManagerViewModel()
        {
            //编译时加载不成功，运行时手动加载
            var assemblyMachineWin7 = System.Reflection.Assembly.GetExecutingAssembly();
            // Registers the executing assembly with Caliburn.Micro's AssemblySource so views in it
            // can be located. The Contains check keeps it from being added twice when several
            // instances are created.
            if (!Caliburn.Micro.AssemblySource.Instance.Contains(assemblyMachineWin7))
                Caliburn.Micro.AssemblySource.Instance.Add(assemblyMachineWin7);
        }
        #endregion

        #region Methods

        protected override void OnActivate()
        {
            base.OnActivate();
            // A later activation keeps whichever list was already showing.
            if (ActiveItem != null) return;

            ActivateItem(DepartmentListManagerViewModel);
            SelectMarkName = SelectMarkNameOfDepartment;
        }

        /// <summary>
        /// 替换需要显示的项。（简易）
        /// </summary>
        public void FilterSelectedItemChanged(System.Windows.RoutedPropertyChangedEventArgs<object> e = null)
        {
            if (e == null || e.NewValue == null) return;
            IListManagerViewModel newListManagerViewModel = null;
            var selectMark = string.Empty;
            var selectedItem = e.NewValue as TreeViewItemEx;
            if (selectedItem != null)
                selectMark = selectedItem.SelectMark;

            // Picking the node that is already shown does nothing.
            if (selectMark.IsNotNullOrEmpty() && selectMark == SelectMarkName) return;

            // Any other mark, including the empty one from a node that is not a TreeViewItemEx,
            // leaves the current list in place.
            switch (selectMark)
            {
                case SelectMarkNameOfDepartment:
                    newListManagerViewModel = DepartmentListManagerViewModel;
                    break;
                case SelectMarkNameOfEmployee:
                    newListManagerViewModel = EmployeeListManagerViewModel;
                    break;
                default:
                    return;
            }
            if (newListManagerViewModel == null) return;

            // The target list's InfoCollectionViewFilter runs before SelectMarkName is updated and
            // the list is activated.
            newListManagerViewModel.InfoCollectionViewFilter();
            SelectMarkName = selectMark;
            ActivateItem(newListManagerViewModel);
        }

        #endregion
    }
}
