/*
 * Lists the department parameters used by purchase requisitions and lets the user add, rename and
 * delete them through a common-parameter detail view shown in a popup child window. The child
 * window comes from ChildViewLoaded and must be set before New, Modify or CloseChildView are used.
 * Renaming and deleting first look for requisition bills whose OurName matches the department name
 * and refuse if any exist; deleting also refuses while employees still reference the department,
 * and a successful rename rewrites matching employees' Department. Deletion is soft: the record is
 * flagged and saved, then removed from the in-memory list. Text search and the filter applied
 * after adding share the collection view's single filter.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Domain.Infrastructure.ParamsManagement;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Module.Interface.Infrastructure.ViewModels;
using Quabevo.Module.Interface.Infrastructure.Repositories;
using Quabevo.Special.Theme.Extensions;
using Quabevo.Special.Theme.Views;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Module.Interface.PurchaseRequisition.Repositories;
using Quabevo.Core.Infrastructure.Exceptions;
using Quabevo.Core.ViewModelComponent.Extensions;
using System.Linq;
using Quabevo.Core.NH;
using Quabevo.Domain.Modules.Bills;

namespace Quabevo.Module.Infrastructure.ViewModels
{
    /// <summary>
    /// 采购请购-请购部门信息列表视图模型
    /// </summary>
    public class PurchaseRequisitionDepartmentListManagerViewModel : ListManagerViewModel<DempartmentParam>, IPurchaseRequisitionDepartmentListManagerViewModel
    {
        /// <summary>
        /// 请购部门编码
        /// </summary>
        public const string Department = "Department";

        #region 变量

        /// <summary>
        /// Popup that hosts the detail view; set by ChildViewLoaded.
        /// </summary>
        private ChildWindow _childView;

        /// <summary>
        /// 判断是否进行查询
        /// </summary>
        private bool _isFilterInfos;

        /// <summary>
        /// 容器导航界面视图模型
        /// </summary>
        private IContainerManagerViewModel _containerViewModel;
        #endregion

        /// <summary>
        /// 容器导航界面视图模型
        /// </summary>
        public override IContainerManagerViewModel ContainerViewModel
        {
            // Resolved lazily from Parent on first read and then cached; it stays null if the
            // parent is not a container view model, and the cast is retried on the next read.
            get
            {
                //先获取模型服务ContainerViewModel，如果没有，查找父窗口中包含的模型服务ContainerViewModel
                return _containerViewModel ?? (_containerViewModel = Parent as IContainerManagerViewModel);
            }
        }

        /// <summary>
        /// 请购部门参数
        /// </summary>
        /// <param name="repository"></param>
        public PurchaseRequisitionDepartmentListManagerViewModel(ICommonParamRepository repository)
        {
            _repository = repository;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Loads the department parameters once and sorts them by OrderNo.
            InitInfoCollectionView(() => _repository.Query<DempartmentParam>(null, true).List(), "OrderNo");
            // The Department constant is used as the left-side filter key for this list.
            LeftFilterKey = Department;
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            // Each activation clears any earlier search text.
            SearchString = string.Empty;
        }

        /// <summary>
        /// 获取视图控件，初始化子窗口
        /// </summary>
        /// <param name="childWindow">子页面控件</param>
        public virtual void ChildViewLoaded(ChildWindow childWindow)
        {
            _childView = childWindow;
        }

        /// <summary>
        ///  关闭子窗口
        /// </summary>
        public virtual void CloseChildView()
        {
            // Throws if ChildViewLoaded has not supplied the window yet.
            _childView.WindowState = ChildViewState.Closed;
        }

        /// <summary>
        /// 查询数据
        /// </summary>
        /// <param name="e"></param>
        public override void FilterInfos(KeyEventArgs e = null)
        {
            if ((e != null && e.Key != Key.Return) || InfoCollectionView == null)
                return;

            // While this flag is set, FilterInfosByCommonParamType returns at once, so the text
            // filter set below cannot be replaced by the type filter until filtering finishes.
            _isFilterInfos = true;

            if (string.IsNullOrEmpty(SearchString))
            {
                // An always-true filter shows every loaded department.
                InfoCollectionViewFilter(p => true);
            }
            else
            {
                // Matches ParamName against the search text by substring, read through
                // SaftyGetProperty.
                InfoCollectionViewFilter(p => p.SaftyGetProperty<bool, CommonParam>(info => info.ParamName.CompareContains(SearchString)));
            }
            base.FilterInfos(e);
            _isFilterInfos = false;
        }

        public override void New()
        {
            // A fresh detail view model is resolved from the container for each add.
            var detailVM = IocApp.Get<ICommonParamDetailViewModel>();
            detailVM.LoadListNew<CommonParam>(x =>
                                                    {
                                                        // The popup is closed first in every case, including
                                                        // when the callback receives null and nothing is
                                                        // added.
                                                        CloseChildView();
                                                        if (x == null) 
                                                            return;
                                                        // The list holds the repository's mirror of the
                                                        // saved object rather than the object passed to the
                                                        // callback.
                                                        var currentInfo = _repository.GetMirror<CommonParam>(x);

                                                        AddInfo(currentInfo);
                                                        _infoCollectionView.Refresh();
                                                        // The ParamType value is converted to
                                                        // CommonParamType by round-tripping through its
                                                        // name, then the list is filtered to that type and
                                                        // the search text is cleared so the new item is
                                                        // visible.
                                                        FilterInfosByCommonParamType((CommonParamType)Enum.Parse(typeof(CommonParamType), currentInfo.ParamType.ToString()));
                                                        // Selects the new item once it is visible under the
                                                        // new filter.
                                                        _infoCollectionView.MoveCurrentTo(currentInfo);
                                                        MessagePopUpPanel.Show("已成功新增。");
                                                    }, CommonParamType.Department, false);
            ActivateItem(detailVM);
            // The detail view is activated before the popup opens so the window shows the loaded
            // add form.
            _childView.WindowState = ChildViewState.OpenPopup;
        }

        /// <summary>
        /// 加载使用该请购部门的请购单
        /// </summary>
        /// <param name="currentInfo">当前选中项</param>
        private void LoadPurchaseRequisitionBillInfo(DempartmentParam currentInfo, out IList<PurchaseRequisitionBillInfo> requistionBills)
        {
            // Null means the bill repository could not be resolved; the callers then treat the
            // department as unused.
            requistionBills = null;

            var purchaseRequisitionBillRepository = IocApp.Get<IPurchaseRequisitionBillRepository>();

            if (purchaseRequisitionBillRepository == null)
                return;

            // All requisition bills are loaded and filtered in memory by name, so a department
            // counts as used when any bill's OurName equals its ParamName.
            requistionBills =
                purchaseRequisitionBillRepository.Query<PurchaseRequisitionBillInfo>()
                                             .List()
                                             .Where(bill => bill.OurName == currentInfo.ParamName)
                                             .ToList();
        }

        private void LoadEmployeeInfo(out IList<Employee> employees)
        {
            // Null means the employee repository could not be resolved; an empty list means there
            // are no employees.
            employees = null;

            var employeeRepository = IocApp.Get<IEmployeeRepository>();

            if (employeeRepository == null)
            {
                return;
            }
            employees = employeeRepository.Query<Employee>().List();
        }

        /// <summary>
        /// 修改请购部门
        /// </summary>
        public override void Modify()
        {
            var currentInfo = GetCurrentInfo();

            if (currentInfo == null)
                return;

            IList<PurchaseRequisitionBillInfo> requistionBills;
            LoadPurchaseRequisitionBillInfo(currentInfo, out requistionBills);

            // A department named on any requisition bill cannot be renamed, because bills match it
            // by name.
            if (requistionBills != null && requistionBills.Any())
            {
                MessageDialogView.ShowDialog(SelfView, "该请购部门已发生业务，不能修改！",
                                              MessageDialogButton.OK, MessageDialogImage.Information);
                return;
            }

            // The rename callback is only attached when the runtime type is exactly
            // DempartmentParam; the detail view is activated and the popup opened either way.
            var type = currentInfo.GetType();

            var detailVM = IocApp.Get<ICommonParamDetailViewModel>();
            if (type == typeof(DempartmentParam))
            {
                detailVM.LoadModify<DempartmentParam>(currentInfo, x =>
                                                               {
                                                                   var info = x as CommonParam;
                                                                   var employeeRepository = IocApp.Get<IEmployeeRepository>();

                                                                   if (employeeRepository == null || info == null)
                                                                       return;


                                                                   IList<Employee> employees;
                                                                   LoadEmployeeInfo(out employees);

                                                                   if (employees == null || !employees.Any())
                                                                       return;

                                                                   // Employees whose Department equals
                                                                   // currentInfo.ParamName, as read when the callback
                                                                   // runs, are moved to the saved name and each is
                                                                   // saved one at a time.
                                                                   foreach (var employee in employees.Where(employee => employee.Department == currentInfo.ParamName))
                                                                   {
                                                                       employee.Department = info.ParamName;
                                                                       employeeRepository.Save(employee);
                                                                   }
                                                               });
            }
            ActivateItem(detailVM);
            _childView.WindowState = ChildViewState.OpenPopup;
        }

        /// <summary>
        /// 删除请购部门
        /// </summary>
        public override void Delete()
        {
            var currentInfo = GetCurrentInfo();

            if (currentInfo == null)
                return;

            IList<PurchaseRequisitionBillInfo> requistionBills;
            LoadPurchaseRequisitionBillInfo(currentInfo, out requistionBills);

            if (requistionBills != null && requistionBills.Any())
            {
                MessageDialogView.ShowDialog(SelfView, "该请购部门已发生业务，不能删除！",
                                              MessageDialogButton.OK, MessageDialogImage.Information);
                return;
            }

            IList<Employee> employees;
            LoadEmployeeInfo(out employees);
            // Employees match a department by name, so any matching employee blocks deletion.
            if (employees != null && employees.Any(employee => employee.Department == currentInfo.ParamName))
            {
                MessageDialogView.ShowDialog(SelfView, "该请购部门下已添加请购人，不能删除！如有需要，请先删除对应的请购人。",
                                              MessageDialogButton.OK, MessageDialogImage.Information);
                return;
            }

            // Cancel leaves the record unchanged; only OK goes on to delete.
            if (MessageDialogView.ShowWarning(SelfView, "Message_ConfirmDelete?", MessageDialogButton.OKCancel) ==
                MessageDialogResult.Cancel)
                return;

            // Soft delete: the record stays in storage with IsDeleted set and is only removed from
            // this list.
            currentInfo.IsDeleted = true;
            _repository.Save(currentInfo);

            RemoveInfo(currentInfo);
            _infoCollectionView.Refresh();
            // Raises change notifications for all bound properties after the list changed.
            NotifyAll();
            MessagePopUpPanel.Show("Message_DeletedSuccessfully");
        }

        private void FilterInfosByCommonParamType(CommonParamType? commonParamType)
        {
            // Skipped while FilterInfos is running, so the text filter it sets is kept.
            if (_isFilterInfos) return;

            // Replaces any current filter with a substring match of ParamType's text against the
            // given type's name; a null type turns into an empty string, which every value
            // contains.
            InfoCollectionViewFilter(
                p => p.SaftyGetProperty<bool, DempartmentParam>(info => info.ParamType.CompareContains(commonParamType.ToString())));

            // Clears the search text because it no longer reflects the active filter.
            SearchString = string.Empty;
        }

    }
}
