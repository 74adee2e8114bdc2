/*
 * Backs the screen that creates, edits and saves a purchase requisition bill and its product
 * lines. OnInitialize picks LoadNewInfo or LoadModifyInfo by DetailViewModelMode before the base
 * setup runs. A new bill starts blank with one empty line and the main employee's contact details,
 * or as a copy of _anotherInfo, and gets a dated number built from the service's maximum count.
 * After the view loads, any edit to a line or to the line collection sets HasChanged. Save checks
 * the dates and writes attachments, the bill, units, department and contact, then moves to the
 * read view. The selection handlers keep department, contact person and contact fields in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Quabevo.Core.Common;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.Module.Bill.Base;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Interface;
using Quabevo.View.Interface.Infrastructure;
using Quabevo.View.Interface.PurchaseRequisitionBill;
using NPOI.SS.UserModel;

namespace Quabevo.View.PurchaseRequisitionBill.ViewModels
{
    /// <summary>
    /// 请购单详情
    /// </summary>
    public partial class PurchaseRequisitionBillDetailViewModel : BillDetailViewModelWithProd<PurchaseRequisitionBillInfo, ProdInfoOfPurchaseRequisition>, IPurchaseRequisitionBillDetailViewModel
    {
        protected IPurchaseRequisitionService _purchaseRequisitionService;
        protected IProdInfoService ProdInfoService;
        protected IOutWarehouseBillInfoService _billInfoService;
        protected IPurchaseOrderService _purchaseOrderService;

        private IList<Employee> _employees;
        private IEmployeeService _employeeService;

        /// <summary>
        /// Each read builds a new, separate blank requisition line.
        /// </summary>
        protected override ProdInfoOfBill NewProdInfo
        {
            get
            {
                return ProdInfoOfPurchaseRequisition.New();
            }
        }

        /// <summary>
        /// Resolved from ClassFactory on every read, not cached in a field.
        /// </summary>
        public override IContainerManagerViewModel ContainerViewModel
        {
            get { return ClassFactory.GetInstance<IContainerPurchaseRequisitionBillManagerViewModel>(); }
        }

        /// <summary>
        /// The requisition service is stored twice, as _purchaseRequisitionService and as
        /// CurBillService, so both this class and the base class reach the same instance. The
        /// employee service comes from ClassFactory, not from the constructor.
        /// </summary>
        public PurchaseRequisitionBillDetailViewModel(IPurchaseRequisitionService purchaseRequisitionService,
               ISysAdminParamService sysAdminParamService,
            ICommonParamService commonParamService,
            IProdInfoService prodInfoService,
            IOutWarehouseBillInfoService outWarehouseBillInfoService,IPurchaseOrderService purchaseOrderService)
        {
            _purchaseOrderService = purchaseOrderService;
            _purchaseRequisitionService = purchaseRequisitionService;
            CurBillService = purchaseRequisitionService;
            SysAdminParamService = sysAdminParamService;
            CommonParamService = commonParamService;
            ProdInfoService = prodInfoService;
            _billInfoService = outWarehouseBillInfoService;
            _newDiaplayName = "新建请购单";
            _modifyDiaplayName = "修改请购单";
            _readDiaplayName = "查看请购单详情";
            _employeeService = ClassFactory.GetInstance<IEmployeeService>();
        }

        protected override void OnInitialize()
        {
            // Modes other than New and Modify load nothing here before the base initialisation.
            switch (DetailViewModelMode)
            {
                case DetailViewModelMode.New:
                    LoadNewInfo();
                    break;
                    case DetailViewModelMode.Modify:
                    LoadModifyInfo();
                    break;
            }
            base.OnInitialize();
        }

        public override void Cancel()
        {
            base.Cancel();
        }

        public override void LoadNewInfo()
        {
            // With no source bill, the new bill gets one empty line so the grid starts with a row
            // to type in.
            if (_anotherInfo == null)
            {
                CurrentInfo = PurchaseRequisitionBillInfo.New();
                _currentInfo.AddProdInfo(ProdInfoOfPurchaseRequisition.New());
                LoadEmployeeList();
                // The fields are filled from the employee flagged IsMain; if none is flagged, the
                // contact fields stay empty.
                if (Employees.Any())
                {
                    Employee miain = Employees.FirstOrDefault(tt => tt.IsMain);
                    if (miain != null)
                    {
                        _currentInfo.OurContacterName = miain.EmployeeName;
                        _currentInfo.OurEmail = miain.Email;
                        _currentInfo.ExtNumber = miain.ExtNumber;
                        _currentInfo.OurTelCountryNo = miain.TelCountryNo;
                        _currentInfo.OurTelNo = miain.TelNo;
                        _currentInfo.OurMobie = miain.Mobie;
                        _currentInfo.OurName = miain.Department;
                    }
                }
            }
            else if (_anotherInfo is PurchaseRequisitionBillInfo)
                CurrentInfo = PurchaseRequisitionBillInfo.Copy(_anotherInfo as PurchaseRequisitionBillInfo);
            else
                _isNotRelated = false;

            // The number is "QG-", then the current date as yyyyMMdd, then a dash and
            // GenerateSerialNo's result for the current maximum count with 4 passed as its width.
            var maxCount = _purchaseRequisitionService.GetMaxCount();
            CurrentInfo.BillNo = string.Format("QG-{0}-{1}", DateTime.Now.ToString("yyyyMMdd"),
                GenerateSerialNo(maxCount, 4, DateTime.Now));

            // This runs after LoadEmployeeList, so when a main employee filled OurContacterName,
            // Employees is replaced by a one-item list holding that name.
            InitDropdownListData();
        }

        public override void LoadModifyInfo()
        {
            base.LoadModifyInfo();
            // The base load runs first, and its _currentInfo is then replaced by the service's
            // mirror of it.
            CurrentInfo = _purchaseRequisitionService.GetMirror(_currentInfo, true);
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);

            // Both subscriptions only ever set HasChanged to true; nothing here sets it back to
            // false.
            if (CurrentInfo.UIProdInfos != null)
            {
                IList<ProdInfoOfPurchaseRequisition> uiProdInfos = CurrentInfo.UIProdInfos;
                Action<ProdInfoOfPurchaseRequisition> actionProdInfos =
                    item =>
                    {
                        item.SubscribeNotify((sender, e) =>
                        {
                            if (HasChanged)
                                return;
                            HasChanged = true;
                        }, this);
                    };
                // Lines added after this point are covered only by the collection subscription
                // below, not by a per-line subscription.
                uiProdInfos.Foreach(actionProdInfos);
                CurrentInfo.UIProdInfos.SubscribeCollectionNotify((sender, e) =>
                {
                    if (HasChanged)
                        return;
                    HasChanged = true;
                }, this);
            }
        }

        public void StandardizeTime(SelectionChangedEventArgs e)
        {
            // The first added item is cast straight to DateTime, so the event must come from a
            // date selection with at least one item.
            var now = (DateTime)e.AddedItems[0];
            // The deadline becomes the day after the picked date, so the check in Save passes.
            CurrentInfo.DeliveryDeadlineDate = now.AddDays(1);
            NotifyOfPropertyChange(() => CurrentInfo.DeliveryDeadlineDate);
        }

        public override void Save()
        {
            // Only a deadline strictly earlier than the requisition date is refused; the same date
            // is accepted.
            if (CurrentInfo.DeliveryDeadlineDate < CurrentInfo.PurchaseRequisitionDate)
            {
                MessageDialogView.ShowWarning(this.SelfView, "期望交货日期应晚于请购日期！");
                return;
            }

            if (AttachmentInfos != null)
            {
                // Failed attachment saving stops Save before anything of the bill is written.
                if (!SaveAttachment(UrlHelper.DocumentPath))
                    return;
            }
            base.Save();
            // The service writes ProdInfos; the lines edited on screen are in UIProdInfos.
            _currentInfo.ResetObservableCollection();
            _purchaseRequisitionService.Save(_currentInfo);

            // Each line's unit and the bill's department are recorded as common parameters after
            // the bill is saved.
            foreach (var prodInfo in _currentInfo.UIProdInfos)
            {
                SaveCommonParam(prodInfo.Unit, CommonParamType.UnitParam);
            }
            SaveCommonParam(_currentInfo.OurName, CommonParamType.Department);

            SaveEmployee();

            RefreshCollection();

            // The success message key depends on whether the bill was new or modified.
            NavigateReadView<IReadPurchaseRequisitionBillDetailViewModel>(
                             LanguageReader.GetValue(DetailViewModelMode == DetailViewModelMode.New
                                        ? "Message_NewSuccessfully"
                                        : "Message_ModifySuccessfully"));
        }

        /// <summary>
        /// Each dropdown is given a single entry holding the current value, so the combo box can
        /// show it without the full list being loaded.
        /// </summary>
        protected override void InitDropdownListData()
        {

            if (!string.IsNullOrEmpty(CurrentInfo.OurName))
            {
                DempartmentParams = new List<CommonParam>() { new CommonParam() { ParamName = CurrentInfo.OurName } };
            }

            if (!string.IsNullOrEmpty(CurrentInfo.OurContacterName))
            {
                Employees = new List<Employee>() { new Employee() { EmployeeName = CurrentInfo.OurContacterName } };
            }
        }

        /// <summary>
        /// When a new department parameter comes back, it is added to the list and selected. Null
        /// and other parameter types are ignored.
        /// </summary>
        protected override void LoadNewestCommonParam(CommonParamType paramType, CommonParam param)
        {
            if (param == null)
                return;
            switch (paramType)
            {
                case CommonParamType.Department:
                    DempartmentParams.Add(param);
                    _currentInfo.OurName = param.ParamName;
                    break;
            }
        }

        public void DepartmentSelectionChanged(SelectionChangedEventArgs e)
        {
            // Changing to a different department clears the contact person, since contacts are
            // tied to a department. The added item is cast to CommonParam without a check.
            if (e.AddedItems.Count > 0&&(e.AddedItems[0] as CommonParam).ParamName!=CurrentInfo.OurName)
            {
                CurrentInfo.OurContacterName = null;
            }
        }
    
        public IList<Employee> Employees
        {
            get { return _employees; }
            set
            {
                _employees = value;
                NotifyOfPropertyChange(() => Employees);
            }
        }

      
        /// <summary>
        /// Employees are narrowed to the bill's department when one is set. A contact name not
        /// found in that list is inserted at the top as a new Employee, so the combo box can still
        /// show it.
        /// </summary>
        public void LoadEmployeeList()
        {
            var employees = _employeeService.GetEmployees(false);
            if (_currentInfo.OurName.IsNotNullOrEmpty())
            {
                employees = employees.Where(employee => employee.Department != null && employee.Department == _currentInfo.OurName).ToList();
            }
            if (!string.IsNullOrEmpty(_currentInfo.OurContacterName) && employees.All(x => x.EmployeeName != _currentInfo.OurContacterName))
            {
                employees.Insert(0, new Employee() { Department = _currentInfo.OurName, EmployeeName = _currentInfo.OurContacterName });
            }
            Employees = employees;
        }

        public void OpenEmployeeChildView()
        {
            var vm = ClassFactory.GetInstance<IEmployeeDetailViewModel>();
            // The child form opens pre-filled with the bill's department. On a non-null result,
            // the new employee is added to Employees, its contact fields are copied in, and the
            // bill takes its department. The child view closes whether or not a result came back.
            vm.Init(new Employee() { Department = this._currentInfo.OurName }, info =>
            {
                if (info != null)
                {
                    var emp = info as Employee;
                    // Only LoadNewInfo fills the employee list; a bill opened to modify has none.
                    if (Employees == null) Employees = new List<Employee>();
                    Employees.Add(emp);
                    _currentInfo.OurContacterName = emp.EmployeeName;
                    _currentInfo.OurEmail = emp.Email;
                    _currentInfo.ExtNumber = emp.ExtNumber;
                    _currentInfo.OurTelCountryNo = emp.TelCountryNo;
                    _currentInfo.OurTelNo = emp.TelNo;
                    _currentInfo.OurMobie = emp.Mobie;
                    // The department list is replaced by a single entry when it is null or holds
                    // any name other than the employee's department.
                    if (DempartmentParams == null || DempartmentParams.Any(x => x.ParamName != emp.Department))
                    {
                        DempartmentParams = new List<CommonParam>() { new CommonParam() { ParamName = emp.Department } };
                    }
                    _currentInfo.OurName = emp.Department;
                }
                CloseChildView();
            });
            ActivateItem(vm);
            // The child window is minimised right after activation.
            _childView.WindowState = ChildViewState.Min;
        }

        /// <summary>
        /// A contact not yet stored under that name and department is saved as a new employee,
        /// flagged IsDemo when the department parameter is a demo one. If the employee already
        /// exists and is a demo, the bill is flagged IsDemo instead.
        /// </summary>
        public void SaveEmployee()
        {
            if (_currentInfo.OurContacterName.IsNullOrEmpty())
            {
                return;
            }
            var employee = Employee.New();
            employee.EmployeeName = _currentInfo.OurContacterName;
            employee.Department = _currentInfo.OurName;
            var results = _employeeService.GetEmployees(false).FirstOrDefault(x => x.EmployeeName == employee.EmployeeName && x.Department == employee.Department);
            if (results == null)
            {
                var tmp = CommonParamService.GetDepartmentParams(false).FirstOrDefault(x => x.ParamName == this.CurrentInfo.Department);
                if (tmp != null && tmp.IsDemo.HasValue && tmp.IsDemo.Value)
                {
                    employee.IsDemo = true;
                }
                _employeeService.Save(employee);
            }
            else if (results.IsDemo.HasValue && results.IsDemo.Value)
            {
                CurrentInfo.IsDemo = true;
            }
        }

        protected override void SumAggregateAmount()
        {
            // Each line amount is rounded to two places away from zero before summing. For
            // example, 1.005 and 2.125 give 1.01 and 2.13, which total 3.14.
            _currentInfo.AggregateAmount = _currentInfo.UIProdInfos.Sum(x => decimal.Round(x.Amount, 2, MidpointRounding.AwayFromZero));
        }

        /// <summary>
        /// Returning null supplies no relate filter to the base class.
        /// </summary>
        protected override Func<object, bool> GetFuncRelateFilter()
        {
            return null;
        }

        /// <summary>
        /// A null argument removes every selected line. The selection is copied into a list first,
        /// so removal does not change the sequence being walked. At least one line is always kept,
        /// and the total is recalculated afterwards.
        /// </summary>
        public void RemoveProdInfos(ProdInfoOfPurchaseRequisition currentProdInfo)
        {
            if (currentProdInfo == null)
            {
                IEnumerable<ProdInfoOfPurchaseRequisition> prodInfos = _currentInfo.UIProdInfos.ToList().Where(p => p.IsSelected);
                foreach (var info in prodInfos.ToList())
                {
                    _currentInfo.RemoveProdInfo(info);
                }
            }
            else
                _currentInfo.RemoveProdInfo(currentProdInfo);
            if (_currentInfo.UIProdInfos.Count == 0)
            {
                _currentInfo.UIProdInfos.Add(ProdInfoOfPurchaseRequisition.New());
            }
            SumAggregateAmount();
        }

        /// <summary>
        /// Only lines for this product number with no unit price get the product's reference price.
        /// Lines that already have a price are left as they are.
        /// </summary>
        public override void AddReferencePrice(ProdInfo prod)
        {
            var list =
                (_currentInfo.UIProdInfos.Where(x => x.ProdNo == prod.ProdNo && x.UnitPrice == null)).ToList();
            if (list == null || !list.Any())
            {
                return;
            }
            var prodinfo = ProdInfoService.GetProdInfo(prod.ProdNo);
            if (prodinfo != null)
                foreach (var info in list)
                {
                    info.UnitPrice = prodinfo.ReferencePrice;
                }
        }

        /// <summary>
        /// Fills the price of this single line only when it has none and the product lookup finds a
        /// record.
        /// </summary>
        public override void AddReferencePrice(ProdInfoOfPurchaseRequisition prod)
        {
            if (!prod.UnitPrice.HasValue)
            {
                var prodinfo = ProdInfoService.GetProdInfo(prod.ProdNo);
                if (prodinfo != null)
                    prod.UnitPrice = prodinfo.ReferencePrice;
            }
        }

        public void EmployeeSeelctionChanged(SelectionChangedEventArgs e)
        {
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                // An Id of 0 ends the handler, so entries without a stored Id, such as the
                // placeholder names built in this class, change nothing.
                var employeeId = e.AddedItems[0].SaftyGetProperty<long, Employee>(info => info.Id);
                if (employeeId == 0)
                {
                    return;
                }
                var employee = _employeeService.GetEmployees(false).FirstOrDefault(x => x.Id == employeeId);
                if (employee != null)
                {
                    _currentInfo.OurEmail = employee.Email;
                    _currentInfo.ExtNumber = employee.ExtNumber;
                    _currentInfo.OurTelCountryNo = employee.TelCountryNo;
                    _currentInfo.OurTelNo = employee.TelNo;
                    _currentInfo.OurMobie = employee.Mobie;
                    // When the employee belongs to another department, the department list and the
                    // bill's department are switched to match.
                    if (employee.Department != CurrentInfo.OurName)
                    {
                        DempartmentParams = new List<CommonParam>() { new CommonParam() { ParamName = employee.Department } };
                        CurrentInfo.OurName = employee.Department;
                    }
                }
            }
        }

        public object GetRelativeEntity(object obj)
        {
            return _purchaseRequisitionService.GetRelativeEntity(obj as PurchaseRequisitionBillInfo);
        }


        public void ReqBillImport()
        {
            // Import is run by the list manager view model, with this detail view model passed in
            // as the target.
            ClassFactory.GetInstance<IPurchaseRequisitionBillListManagerViewModel>().Import("请购单", this);
        }

        public override void HandleScrollViewer(object viewer, int addoffset = 30)
        {
            try
            {
                // The view is reached through dynamic binding. Any failure, such as a missing
                // BillViewer or ScrollViewer member, is caught and ignored, so the scroll simply
                // does not move.
                dynamic scrollViewer = (viewer as dynamic).BillViewer.ScrollViewer;
                scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset + addoffset);
            }
            catch (Exception)
            {
            }
        }
    }
}
