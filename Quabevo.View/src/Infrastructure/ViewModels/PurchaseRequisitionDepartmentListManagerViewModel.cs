/*
 * Manages the list of purchase-requisition departments. On initialization it loads department
 * parameters from the common-parameter service into the collection view, sorted by OrderNo. New
 * and Modify open a shared detail view model in a child window and apply its result to the list
 * through callbacks. Modify and Delete refuse any department that appears as OurName on a
 * requisition bill, and Delete also refuses departments that still have employees. A rename moves
 * those employees to the new name. After a change, the requisition-bill list view model is told to
 * rebuild its department search.
 */
namespace Quabevo.View.Infrastructure.ViewModels
{
    using Quabevo.Core.Container;
    using Quabevo.Core.Infrastructure;
    using Quabevo.Core.Infrastructure.Extensions;
    using Quabevo.Core.ViewModelComponent;
    using Quabevo.Core.ViewModelComponent.ViewModels;
    using Quabevo.Core.ViewModelComponent.Interfaces;
    using Quabevo.Core.WPF.Infrastructure.Controls;
    using Quabevo.Data.Entity;
    using Quabevo.Data.Service;
    using Quabevo.Data.Service.Interface;
    using Quabevo.Special.Theme.Views;
    using Quabevo.View.Interface.Infrastructure;
    using Quabevo.View.Interface.PurchaseRequisitionBill;
    using Caliburn.Micro;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;

    public class PurchaseRequisitionDepartmentListManagerViewModel : ListManagerViewModel<DempartmentParam>, IPurchaseRequisitionDepartmentListManagerViewModel
    {
        #region Static

        /// <summary>  部门</summary>
        public const string Department = "Department";

        #endregion
        #region Dependency Injection

        public ICommonParamService commonParamService;
        public IEmployeeService employeeService;
        public IPurchaseRequisitionService purchaseRequisitionService;
        #endregion

        public PurchaseRequisitionDepartmentListManagerViewModel(ICommonParamService _commonParamService, IPurchaseRequisitionService _purchaseRequisitionService, IEmployeeService _employeeService)
        {
            commonParamService = _commonParamService;
            purchaseRequisitionService = _purchaseRequisitionService;
            employeeService = _employeeService;
        }
            
        #region ViewModelComponent Overrides

        /// <summary>
        /// Caches Parent as the container after the first successful cast. While Parent is not an
        /// IContainerManagerViewModel, the cast yields null and is tried again on the next read.
        /// </summary>
        public override IContainerManagerViewModel ContainerViewModel
        {
            get
            {
                return _containerViewModel ?? (_containerViewModel = Parent as IContainerManagerViewModel);
            }
        }
        #endregion

        #region Notification Properties

        /// <summary>
        /// Child window that hosts the detail view. ChildViewLoaded sets it, and New, Modify and
        /// CloseChildView use it, so ChildViewLoaded must have run before any of them.
        /// </summary>
        private Quabevo.Core.WPF.Infrastructure.Controls.ChildWindow _childView;
        private IContainerManagerViewModel _containerViewModel;
        /// <summary>
        /// True only while FilterInfos runs; FilterInfosByCommonParamType returns early while it is
        /// set.
        /// </summary>
        private bool _isFilterInfos;

        #endregion

        #region Life time Events

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // The loader converts each parameter to DempartmentParam in OrderNo order, and the
            // view's sort description also orders by OrderNo ascending.
            InitInfoCollectionView(() =>
            commonParamService.GetDepartmentParams(false).OrderBy(x => x.OrderNo).Select(x => CommonParam.ToDerived<DempartmentParam>(x)).ToList(), 
                 sortInfos: new[]
                                {
                                    new Tuple<string, ListSortDirection>("OrderNo", ListSortDirection.Ascending)
                                });
            this.LeftFilterKey = Department;
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            // Clears the search text each time the list is activated.
            base.SearchString = string.Empty;
        }
        #endregion

        #region Command Methods

        public override void FilterInfos(KeyEventArgs e = null)
        {
            // Returns for any key other than Return, or when no collection view exists yet; a null
            // e goes on to filter. Example: pressing A in the search box does nothing, and
            // pressing Return applies the filter.
            if (e != null && e.Key != Key.Return || InfoCollectionView == null)
                return;

            _isFilterInfos = true;

            // An empty search shows every item. Otherwise the filter keeps only the items whose
            // ParamName matches the search text through CompareContains.
            if (string.IsNullOrEmpty(base.SearchString))
                this.InfoCollectionViewFilter((p) => { return true; });
            else
                this.InfoCollectionViewFilter((p) => p.SaftyGetProperty((CommonParam info) => info.ParamName.CompareContains(this.SearchString)));

            base.FilterInfos(e);
            _isFilterInfos = false;
        }

        public override void New()
        {
            var viewModel = ClassFactory.GetInstance<ICommonParamDetailViewModel>();
            // The callback runs when the detail view model reports its result. It always minimizes
            // the child window first, then ignores a result that is not a CommonParam.
            viewModel.LoadNew<DempartmentParam>(x =>
            {
                CloseChildView();

                var info = x as CommonParam;
                if (info == null)
                    return;

                var newInfo = CommonParam.ToDerived<DempartmentParam>(info);

                AddInfo(newInfo);
                InfoCollectionView.Refresh();

                // Parses the new item's PARAM_TYPE by name into CommonParamType and filters the
                // list to that type before selecting the new row.
                FilterInfosByCommonParamType((CommonParamType)Enum.Parse(typeof(CommonParamType), ((CommonParam)newInfo).PARAM_TYPE.ToString()));

                InfoCollectionView.MoveCurrentTo(newInfo);

                MessagePopUpPanel.Show("已成功新增。");
                
            });
            // Activates the detail view model inside this screen, then maximizes the child window
            // to show it.
            ActivateItem(viewModel);

            _childView.WindowState = ChildViewState.Maximized;
        }

        private void LoadPurchaseRequisitionBillInfo(DempartmentParam currentInfo, out IList<PurchaseRequisitionBillInfo> requistionBills)
        {
            // Keeps only the bills whose OurName equals the department's ParamName, out of those
            // the service returns for the arguments false, 0 and 1000.
            requistionBills = purchaseRequisitionService.GetPurchaseRequisitionBillInfos(false, 0, 1000).Where(bill => bill.OurName == currentInfo.ParamName).ToList();
        }

        private void LoadEmployeeInfo(out IList<Employee> employees)
        {
            employees = employeeService.GetEmployees(false);
        }

        public override void Modify()
        {
            var currentInfo = GetCurrentInfo();

            if (currentInfo == null)
                return;

            IList<PurchaseRequisitionBillInfo> requistionBills;
            LoadPurchaseRequisitionBillInfo(currentInfo, out requistionBills);

            // A department that is named on any such bill cannot be edited.
            if (requistionBills != null && requistionBills.Any())
            {
                /// 该部门已发生《请购单》业务
                MessageDialogView.ShowDialog(this.SelfView, "该请购部门已发生业务，不能修改！", MessageDialogButton.OK, MessageDialogImage.Warning);
                return;
            }

            var type = currentInfo.GetType();
            var viewModel = ClassFactory.GetInstance<ICommonParamDetailViewModel>();

            if (type == typeof(DempartmentParam))
            {
                // The callback replaces the old entry with the returned one. When the name has
                // changed, it also moves employees from the old name to the new one.
                viewModel.LoadModify(currentInfo, x =>
                {
                    CloseChildView();
                    var info = x as CommonParam;
                    if (info == null)
                        return;

                    RemoveInfo(currentInfo);

                    AddInfo(info);
                    InfoCollectionView.Refresh();
                    // Employees are matched by the old name in currentInfo.ParamName, and each
                    // match gets the new name and is saved separately. Example: renaming Sales to
                    // Trade resaves every employee whose Department was Sales.
                    if (info!=null&& currentInfo.ParamName != info.ParamName )
                    {
                       

                        var employees = employeeService.GetEmployees(false);

                        List<Employee> employeesInDepartment = employees.Where((employee) => employee.Department == currentInfo.ParamName).ToList();

                        if (employeesInDepartment != null && employeesInDepartment.Any())
                        {
                            employeesInDepartment.Foreach(employee =>
                            {
                                employee.Department = info.ParamName;
                                employeeService.Save(employee);
                            });
                          
                        }
                        
                    }
                    // Runs for every modify result that reaches this point, renamed or not, so the
                    // bill list's department search is rebuilt.
                    this.InitSearchDepartment();
                    MessagePopUpPanel.Show("Message_ModifySuccessfully");
                });
            }

            ActivateItem(viewModel);

            _childView.WindowState = ChildViewState.Maximized;
        }

        private void InitSearchDepartment()
        {
            ClassFactory.GetInstance<IPurchaseRequisitionBillListManagerViewModel>().InitSearchDepartment();
        }
        public override void Delete()
        {
            var currentInfo = GetCurrentInfo();

            if (currentInfo == null)
                return;

            IList<PurchaseRequisitionBillInfo> requistionBills;
            LoadPurchaseRequisitionBillInfo(currentInfo, out requistionBills);

            if (requistionBills != null && requistionBills.Any())
            {
                // 该请购部门已发生业务
                MessageDialogView.ShowDialog(this.SelfView, "该请购部门已发生业务，不能删除！", MessageDialogButton.OK, MessageDialogImage.Warning);
                return;
            }

            IList<Employee> employees;
            LoadEmployeeInfo(out employees);
            // Blocks deletion while any employee's Department equals this department's name.
            if (employees != null &&
                employees.Any((employee) => employee.Department == currentInfo.ParamName))
            {
                MessageDialogView.ShowDialog(this.SelfView, "该请购部门下已添加请购人，不能删除！如有需要，请先删除对应的请购人。", MessageDialogButton.OK, MessageDialogImage.Warning);
                return;
            }
            var deletedResult = MessageDialogView.ShowWarning(this.SelfView, "Message_ConfirmDelete?");
            // Only an explicit No cancels; any other dialog result goes on to delete.
            if (deletedResult == MessageDialogResult.No)
                return;

            // Deletion only sets a flag: the record is saved with IsDeleted set to true rather
            // than removed through the service.
            currentInfo.IsDeleted = true;
            commonParamService.Save(currentInfo);

            RemoveInfo(currentInfo);
            InfoCollectionView.Refresh();

            NotifyAll();
            this.InitSearchDepartment();

            MessagePopUpPanel.Show("Message_DeletedSuccessfully");
        }

        #endregion

        #region Private Methods

        private void FilterInfosByCommonParamType(CommonParamType? commonParamType)
        {
            if (_isFilterInfos)
                return;

            // Keeps the items whose PARAM_TYPE matches the type's name through CompareContains,
            // then clears the search text. A null type yields an empty string from ToString.
            this.InfoCollectionViewFilter((p) => p.SaftyGetProperty((DempartmentParam info) => info.PARAM_TYPE.CompareContains(commonParamType.ToString())));
            base.SearchString = string.Empty;
        }
        #endregion

        #region Public Methods&Commands

        public virtual void ChildViewLoaded(ChildWindow childWindow)
        {
            _childView = childWindow;
        }

        public virtual void CloseChildView()
        {
            // Minimizes the child window instead of closing it, so New and Modify can maximize it
            // again.
            _childView.WindowState = ChildViewState.Minimized;
        }

        #endregion
    }
}
