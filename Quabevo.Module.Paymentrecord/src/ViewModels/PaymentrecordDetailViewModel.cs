/*
 * Edits one payment record. Payment lines tied to purchase-order bill numbers (Records) and
 * invoice rows (Invoices) are kept in their own collections, and Save and Cancel copy them back
 * into CurrentInfo. OnInitialize loads data according to the mode. OnViewLoaded subscribes to the
 * collections so that any edit sets HasChanged, and the Sum methods recompute totals only after
 * such an edit. Purchase orders are picked in child list views whose filters hide bills already
 * fully paid in stored records. Save copies the rows back, runs a fixed chain of checks and
 * dialogs, saves attachments, calls base.Save, stores the used parameters and then opens the
 * read-only view.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.ComponentModel;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.NH;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Core.WPF.Infrastructure.Extensions;
using Quabevo.Domain.Infrastructure;
using Quabevo.Domain.Infrastructure.ParamsManagement;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Module.Bill.Base;
using Quabevo.Module.Interface.Paymentrecord.Repositories;
using Quabevo.Module.Interface.Paymentrecord.ViewModels;
using Quabevo.Module.Interface.PurchaseOrder.Repositories;
using Quabevo.Module.Interface.PurchaseOrder.ViewModels;
using Quabevo.Module.Interface.Supplier.ViewModel;
using Quabevo.Module.Paymentrecord.Views;
using Quabevo.Module.Repository.Interface;
using Quabevo.Special.Theme.Views;
using NHibernate.Criterion;

namespace Quabevo.Module.Paymentrecord.ViewModels {
    /// <summary>
    /// 付款记录界面
    /// </summary>
    public partial class PaymentrecordDetailViewModel : BillDetailViewModel<PaymentrecordInfo>,
        IPaymentrecordDetailViewModel {
        /// <summary>
        /// OnInitialize creates an empty collection here only if nothing has assigned one earlier.
        /// </summary>
        private ObservableCollection<PurchaseOrderBillInfo> _selectedPurchaseOrderBills;//选中的采购订单列表
        private bool _purchaseOrderAddButtonIsEnabled;//采购订单新增按钮可用
        /// <summary>
        /// Backing store for Records; the setter also raises IsValidatorEnabled because that value
        /// is computed from this collection.
        /// </summary>
        private ObservableCollection<RecordInfoOfPayment> _records;
        /// <summary>
        /// The invoice row that the common-parameter child view writes its choice into;
        /// OpenCommonParamChildView sets it before the view opens and LoadNewestCommonParam reads
        /// it.
        /// </summary>
        private InvoiceInfoOfPayment _invoiceInfo { get; set; }

        /// <summary>
        /// Resolved from the container on every access rather than cached.
        /// </summary>
        public override IContainerManagerViewModel ContainerViewModel {
            get { return IocApp.Get<IContainerPaymentrecordManagerViewModel>(); }
        }

        public ObservableCollection<PurchaseOrderBillInfo> SelectedPurchaseOrderBills {
            get { return _selectedPurchaseOrderBills; }
            set { _selectedPurchaseOrderBills = value; }
        }

        public bool PurchaseOrderAddButtonIsEnabled {
            get { return _purchaseOrderAddButtonIsEnabled; }
            set { _purchaseOrderAddButtonIsEnabled = value; }
        }

        public bool IsSupplierNameNull {
            get { return CurrentInfo.SupplierName.IsNullOrEmpty(); }
        }

        /// <summary>
        /// A single row with no bill number is the blank placeholder that RemoveInfo adds when the
        /// list empties, so validation is off for it. One blank row gives false; one blank row plus
        /// one filled row gives true. Expects Records to be set.
        /// </summary>
        public bool IsValidatorEnabled {
            get {
                if (Records.Count == 1 && string.IsNullOrEmpty(Records.First().BillNo)) {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Only sets the repository and the three window titles for the new, modify and read modes;
        /// data is loaded later, in OnInitialize.
        /// </summary>
        public PaymentrecordDetailViewModel(IPaymentrecordRepository repository) {
            _repository = repository;
            _newDiaplayName = "新建付款记录";
            _modifyDiaplayName = "修改付款记录";
            _readDiaplayName = "查看付款记录";
        }

        protected override void OnInitialize() {
            base.OnInitialize();
            PurchaseOrderAddButtonIsEnabled = false;

            if (SelectedPurchaseOrderBills == null) {
                SelectedPurchaseOrderBills = new ObservableCollection<PurchaseOrderBillInfo>();
            }

            // Only New and Modify have a loader here; read mode loads nothing at this point.
            switch (DetailViewModelMode) {
                case DetailViewModelMode.New:
                    LoadNewInfo();
                    break;
                case DetailViewModelMode.Modify:
                    LoadModifyInfo();
                    break;
            }
        }

        /// <summary>
        /// Handlers are attached only once the view has loaded, so they never see edits made before
        /// that. Each existing row also gets a property handler, so editing a cell counts as a
        /// change.
        /// </summary>
        protected override void OnViewLoaded(object view) {
            base.OnViewLoaded(view);
            if (Records != null) {
                Records.SubscribeCollectionNotify(RecordCollectionChenged);
                Records.Foreach(item =>
                                SubscribeExtension.SubscribeNotify(item, RecordCollectionItemPropertyChanged));
            }

            if (Invoices != null) {
                Invoices.SubscribeCollectionNotify(InovicesCollectionChenged);
                Invoices.Foreach(item =>
                                 SubscribeExtension.SubscribeNotify(item, InvoicesCollectionItemPropertyChanged));
            }
        }

        /// <summary>
        /// Sets each line's CurrentAmount to the sum of PaymentAmount over every stored record line
        /// with the same bill number. For example, stored lines of 300 and 200 for one bill give
        /// 500. A line with a null bill number matches nothing and gets 0. Each call loads all
        /// payment records from the repository.
        /// </summary>
        private void CalCurrentAmount() {
            var paymentrecords = _repository.Query<PaymentrecordInfo>().List();
            CurrentInfo.Records.Foreach(
                record => {
                    record.CurrentAmount = 0;
                    record.CurrentAmount = paymentrecords.SelectMany(item => item.Records).Where(item => record.BillNo != null && item.BillNo == record.BillNo).Sum(item => item.PaymentAmount);
                });
        }

        /// <summary>
        /// 如果传入的参数跟该页面相关，那么就必须处理
        /// </summary>
        /// <param name="paramType"></param>
        /// <param name="param"></param>
        protected override void LoadNewestCommonParam(CommonParamType paramType, CommonParam param) {
            // A null param is ignored. Only InvoiceType is acted on: the chosen name is written
            // into the row stored by OpenCommonParamChildView.
            if (param == null) {
                return; //只处理下拉的联动变化
            }
            switch (paramType) {
                case CommonParamType.InvoiceType:
                    _invoiceInfo.InvoiceType = param.ParamName;
                    break;
            }
        }

        /// <summary>
        /// Use this overload when choosing an invoice type so that the result lands on the given
        /// row instead of a stale one.
        /// </summary>
        public void OpenCommonParamChildView(CommonParamType commonParamType, InvoiceInfoOfPayment invoice) {
            _invoiceInfo = invoice;
            OpenCommonParamChildView(commonParamType);
        }


        public ObservableCollection<RecordInfoOfPayment> Records {
            get { return _records; }
            set {
                _records = value;
                // IsValidatorEnabled depends on the collection, so it is raised together with
                // Records.
                NotifyOfPropertyChange(() => Records);
                NotifyOfPropertyChange(() => IsValidatorEnabled);
            }
        }

        /// <summary>
        /// Plain auto-property; assigning it raises no change notification.
        /// </summary>
        public ObservableCollection<InvoiceInfoOfPayment> Invoices { get; set; }

        /// <summary>
        /// 计算单据的总金额
        /// </summary>
        private void SetAggregateAmount() {
            // Sums nullable amounts and skips nulls, so lines of 100, null and 50 give 150. The
            // invoice total is computed the same way.
            CurrentInfo.PreviewAmount = Records.Sum(item => item.PaymentAmount);

            CurrentInfo.InvoiceAmount = Invoices.Sum(item => item.Amount);
        }

        /// <summary>
        /// 发票信息是否是空
        /// </summary>
        /// <returns></returns>
        private bool InvoicesIsNull(InvoiceInfoOfPayment invoiceInfoOfPayment) {
            // A row counts as empty only when every field is blank. A receive date equal to
            // default(DateTime) counts as unset, so a row holding only a zeroed date is still
            // empty.
            if (invoiceInfoOfPayment.InvoiceNo.IsNullOrEmpty() &&
                invoiceInfoOfPayment.Remarks.IsNullOrEmpty() &&
                !invoiceInfoOfPayment.Amount.HasValue &&
                invoiceInfoOfPayment.InvoiceType.IsNullOrEmpty() &&
                !invoiceInfoOfPayment.TaxRate.HasValue &&
                (!invoiceInfoOfPayment.ReceiveDate.HasValue ||
                 invoiceInfoOfPayment.ReceiveDate == default(DateTime))) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Loads the settings file, sets the no-reminder flag and writes the file back; Save hands
        /// this method to the memory dialog together with its "不再提醒" option.
        /// </summary>
        public void SaveSetting(bool nowarnagain) {
            var setting = AppSetting.LoadData(UnitOfWork.AppSettingPath);
            setting.PaymentrecordNotWarnAgain = nowarnagain;
            setting.SaveData(UnitOfWork.AppSettingPath);
        }



        public override void Save() {

            // Returns before the Clear calls below, which need both lists to exist.
            if (CurrentInfo == null || CurrentInfo.Records == null || CurrentInfo.Invoices == null) {
                return;
            }
            // CurrentInfo's lists are rebuilt from the editor collections, so rows removed in the
            // editor are left out of the saved record.
            CurrentInfo.Records.Clear();
            CurrentInfo.Invoices.Clear();

            // The lone blank placeholder row is not copied, which leaves CurrentInfo.Records
            // empty.
            if (Records != null && !(Records.Count == 1 && string.IsNullOrEmpty(Records.First().BillNo))) {
                Records.Foreach(item => CurrentInfo.Records.Add(item));
            }

            if (Invoices != null) {
                // Fully blank invoice rows, as judged by InvoicesIsNull, are dropped.
                var rs = Invoices.ToList().Where(x => !InvoicesIsNull(x));
                rs.Foreach(item => CurrentInfo.Invoices.Add(item));
            }

            // Totals are recomputed here from the editor collections whether or not HasChanged is
            // set.
            SetAggregateAmount();

            // True when no record lines were kept, or when the only line has an empty bill number;
            // two or more lines skip the warning. The dialog is shown unless the user ticked the
            // no-reminder option earlier, and answering No aborts the save.
            if (CurrentInfo.Records == null || (CurrentInfo.Records.Count <= 1 && (CurrentInfo.Records.Count != 1 || CurrentInfo.Records.FirstOrDefault().BillNo.Length <= 0))) {
                var set = AppSetting.LoadData(UnitOfWork.AppSettingPath);
                if (!set.PaymentrecordNotWarnAgain) {
                    Action<bool> safterhandle = SaveSetting;
                    if (MessageDialogView.ShowMemoryDialog(SelfView, "记录付款信息时填写订单信息，后续就可查询到已付和未付记录，确认不填写订单信息吗？",
                        "不再提醒", safterhandle, MessageDialogButton.YesNo,
                        MessageDialogImage.Question) == MessageDialogResult.No) {
                        return;
                    }
                }
            }

            // With more than one invoice row kept, their total must be non-null and non-zero; one
            // row or none skips this check.
            if (CurrentInfo.Invoices != null && CurrentInfo.Invoices.Count > 1) {
                if (CurrentInfo.InvoiceAmount == null || CurrentInfo.InvoiceAmount == 0) {
                    MessageDialogView.ShowDialog(SelfView, "请至少填写1个“发票金额”！", MessageDialogButton.Ok, MessageDialogImage.Question);
                    return;
                }
            }

            // When real record lines exist, the entered amount must equal their sum exactly. For
            // example, Amount 500 against lines of 300 and 150 (450 in total) blocks the save.
            if (Records != null && !(Records.Count == 1 && string.IsNullOrEmpty(Records.First().BillNo))) {
                if (CurrentInfo.Amount != CurrentInfo.PreviewAmount) {
                    MessageDialogView.ShowDialog(SelfView, "“付款金额”和“本期单据付款总金额”不一致，请核对一致后提交。", MessageDialogButton.Ok,
                        MessageDialogImage.Question);
                    return;
                }
            }

            // A mismatch with the invoice total only asks for confirmation, and only when at least
            // one invoice row remains. Blank rows were already filtered out above, so any
            // remaining row qualifies.
            if (CurrentInfo.Amount != CurrentInfo.InvoiceAmount) {
                if (CurrentInfo.Invoices.Count > 1 || (CurrentInfo.Invoices.Count == 1 && !(InvoicesIsNull(CurrentInfo.Invoices.FirstOrDefault()))))
                    if (MessageDialogView.ShowDialog(SelfView, "“付款金额”和“发票总金额”不一致，是否继续提交？", MessageDialogButton.YesNo,
                        MessageDialogImage.Question) == MessageDialogResult.No) {
                        return;
                    }
            }


            //还没有点击保存但是有添加的附件时进行附件保存操作，涉及到数据库操作事物，避免单据保存失败而附件添加成功的情况
            if (!SaveAttachment(UrlHelper.DocumentPath)) {
                return;
            }

            base.Save();

            // The payment type is stored as a common parameter of kind IndentType, and each
            // non-empty invoice type as kind InvoiceType.
            if (!string.IsNullOrEmpty(_currentInfo.PaymentType)) {
                SaveCommonParam(_currentInfo.PaymentType, CommonParamType.IndentType);
            }

            if (_currentInfo.Invoices != null && _currentInfo.Invoices.Any()) {
                _currentInfo.Invoices.Foreach(item => {
                    if (!String.IsNullOrEmpty(item.InvoiceType))
                    {
                        SaveCommonParam(item.InvoiceType, CommonParamType.InvoiceType);
                    }
                });
            }

            NavigateReadView();
        }

        /// <summary>
        /// Restores CurrentInfo's lists from the editor collections before base.Cancel. Unlike
        /// Save, this keeps the blank placeholder and blank invoice rows.
        /// </summary>
        public override void Cancel() {
            CurrentInfo.Records.Clear();
            CurrentInfo.Invoices.Clear();
            if (Records != null) {
                Records.Foreach(item => CurrentInfo.Records.Add(item));
            }
            if (Invoices != null) {
                Invoices.Foreach(item => CurrentInfo.Invoices.Add(item));
            }
            base.Cancel();
        }

        /// <summary>
        /// 显示查看详情页面
        /// </summary>
        private void NavigateReadView() {
            //如果是新增，需要在新增保存成功后，提示并返回新增界面
            SelectedManagerWhenNewSaved();
            //关闭编辑界面
            TryClose();
            // If the container is no longer active, no read view opens and no success message is
            // shown.
            if (!ContainerViewModel.IsActive) return;

            var readDetailViewModel = IocApp.Get<IReadPaymentrecordDetailViewModel>();

            readDetailViewModel.InitRead(_currentInfo);
            ContainerViewModel.ShowScreenInMe(readDetailViewModel);

            //编辑保存成功后，提示账单编辑成功
            var msg = DetailViewModelMode == DetailViewModelMode.New
                ? LanguageReader.GetValue("Message_NewSuccessfully")
                : LanguageReader.GetValue("Message_ModifySuccessfully");
            readDetailViewModel.ShowSuccess(msg);
        }

        /// <summary>
        /// 根据上级单据生成一条记录
        /// </summary>
        public void CopyFromSuperiorBill(RecordInfoOfPayment source) {
            // Replaces the given row with one built from a single purchase order chosen in a child
            // list.
            if (source == null)
                return;

            if (string.IsNullOrEmpty(CurrentInfo.SupplierName)) {
                MessageDialogView.ShowDialog(SelfView, "请先选择收款方！", MessageDialogButton.Ok, MessageDialogImage.Question);
                return;
            }

            var viewModel = IocApp.Get<IPurchaseOrderBillSelectionListManagerWithPaymentStateViewModel>();
            // Runs when the child list returns a result; a null result or one that is not a
            // purchase order is ignored.
            Action<object> close = x => {
                if (x == null)
                    return;
                var billInfo = x as PurchaseOrderBillInfo;
                if (billInfo == null)
                    return;
                // AggregateAmount is cast to double to become the row's Amount.
                var payment = new RecordInfoOfPayment {
                    BillNo = billInfo.BillNo,
                    Amount = (double) billInfo.AggregateAmount,
                    CustomBillNo = billInfo.CustomBillNo,
                };
                var paymentrecords = _repository.Query<PaymentrecordInfo>().List();
                payment.CurrentAmount = 0;
                // Already-paid total for the bill, worked out as in CalCurrentAmount.
                payment.CurrentAmount = paymentrecords.SelectMany(item => item.Records).Where(item => payment.BillNo != null && item.BillNo == payment.BillNo).Sum(item => item.PaymentAmount);
                payment.IsDemo = billInfo.IsDemo;

                // The new row takes the old row's position; if the source is no longer in Records,
                // the new row is appended instead.
                var index = Records.IndexOf(source);
                Records.Remove(source);
                if (index == -1) {
                    Records.Add(payment);
                }
                else {
                    Records.Insert(index, payment);
                }

                NotifyOfPropertyChange(() => IsValidatorEnabled);

                CloseChildView();
            };
            // Row filter. A bill with no stored payment lines, or whose lines sum to zero, is
            // offered. Otherwise it is offered only while the bill amount on the first matching
            // line (newest record first) exceeds the total paid. For example, a bill of 1000 with
            // payments of 600 and 300 is shown (1000 > 900); after another 100 is paid it is
            // hidden. A null stored amount hides the bill.
            viewModel.InitInfoCollectionView(LoadPurchaseOrderBills, info => {
                var billInfo = info as PurchaseOrderBillInfo;
                if (billInfo == null)
                    return false;
                var usedBill = IocApp.Get<IPaymentrecordRepository>().Query<PaymentrecordInfo>().List()
                    .OrderByDescending(item => item == null ? default(DateTime) : item.UpdatedTime)
                    .SelectMany(item => item == null ? null : item.Records)
                    .Where(item => item != null && item.BillNo == billInfo.BillNo).ToList();
                //已经在付款记录中被记录过的采购订单不能再次新建付款记录
                //当付款总额不为0且采购订单金额大于付款记录中金额之和时可以继续记录
                if (usedBill != null && usedBill.Any()) {
                    if (usedBill.Sum(item => item.PaymentAmount.GetValueOrDefault(0)) != 0) {
                        var billAmount = usedBill.First().Amount;
                        var usedAmount = usedBill.Sum(item => item.PaymentAmount.GetValueOrDefault());
                        return ((billAmount > usedAmount)
                            && billAmount != null);
                    }
                    return true;

                }
                else
                    return true;
            }, close, new Tuple<string, ListSortDirection>[0]);
            ActivateItem(viewModel);
            // The selection list opens maximized.
            _childView.WindowState = ChildViewState.Maximize;
        }

        /// <summary>
        /// 打开上级单据多选的窗体
        /// </summary>
        public void OpenSuperiorBillMultiSelectionChildView() {
            // Uses the same payment-state filter as CopyFromSuperiorBill, but the chosen bills go
            // to OnPurchaseOrderBillsSelected.
            var viewModel = IocApp.Get<IPurchaseOrderBillMultiSelectionListManagerViewModel>();
            Action<object> close = OnPurchaseOrderBillsSelected;

            viewModel.InitInfoCollectionView(LoadPurchaseOrderBillsForMultiSelection, info => {
                var billInfo = info as PurchaseOrderBillInfo;
                if (billInfo == null)
                    return false;
                var usedBill = IocApp.Get<IPaymentrecordRepository>().Query<PaymentrecordInfo>().List()
                    .OrderByDescending(item => item == null ? default(DateTime) : item.UpdatedTime)
                    .SelectMany(item => item == null ? null : item.Records)
                    .Where(item => item != null && item.BillNo == billInfo.BillNo).ToList();
                //已经在付款记录中被记录过的采购订单不能再次新建付款记录
                //当付款总额不为0且采购订单金额大于付款记录中金额之和时可以继续记录
                if (usedBill != null && usedBill.Any()) {
                    if (usedBill.Sum(item => item.PaymentAmount.GetValueOrDefault(0)) != 0) {
                        var billAmount = usedBill.First().Amount;
                        var usedAmount = usedBill.Sum(item => item.PaymentAmount.GetValueOrDefault(0));
                        return ((billAmount > usedAmount)
                            && billAmount != null);
                    }
                    else
                        return true;
                }
                else
                    return true;
            }, close, new Tuple<string, ListSortDirection>[0]);
            ActivateItem(viewModel);
            _childView.WindowState = ChildViewState.Maximize;
        }

        /// <summary>
        /// Dispatches on the runtime type; any other object is ignored.
        /// </summary>
        public void RemoveInfo(object source) {
            if (source != null) {
                if (source is RecordInfoOfPayment) {
                    Records.Remove(source as RecordInfoOfPayment);
                    // Removing the last row adds a blank placeholder so that one row always
                    // remains; IsValidatorEnabled then reads false.
                    if (Records.Count == 0) {
                        Records.Add(RecordInfoOfPayment.New());
                    }

                    NotifyOfPropertyChange(() => IsValidatorEnabled);
                    // Recomputes totals, which takes effect only once HasChanged is set.
                    SumRecordAmount();
                }
                else if (source is InvoiceInfoOfPayment) {
                    Invoices.Remove(source as InvoiceInfoOfPayment);
                    if (Invoices.Count == 0) {
                        Invoices.Add(new InvoiceInfoOfPayment());
                        // When the list empties, the invoice-type choices are loaded if they were
                        // never loaded.
                        if (InvoiceTypeParams == null || InvoiceTypeParams.Count == 0)
                        {
                            LoadCommonParamList(CommonParamType.InvoiceType);
                        }
                    }
                    SumInvoiceAmount();
                }
            }
        }

        /// <summary>
        /// Each of the four change handlers only sets HasChanged to true; none of them clears it.
        /// </summary>
        private void RecordCollectionChenged(object sender, NotifyCollectionChangedEventArgs e) {
            if (HasChanged) {
                return;
            }
            HasChanged = true;
        }

        private void RecordCollectionItemPropertyChanged(object obj, PropertyChangedEventArgs arg) {
            if (HasChanged) {
                return;
            }
            HasChanged = true;
        }

        private void InovicesCollectionChenged(object sender, NotifyCollectionChangedEventArgs e) {
            if (HasChanged) {
                return;
            }
            HasChanged = true;
        }

        private void InvoicesCollectionItemPropertyChanged(object obj, PropertyChangedEventArgs arg) {
            if (HasChanged) {
                return;
            }
            HasChanged = true;
        }

        public void SumRecordAmount() {
            // Skipped until some edit has set HasChanged.
            if (HasChanged == false) {
                return;
            }
            CurrentInfo.PreviewAmount = Records.Sum(item => item.PaymentAmount);

            // Amount follows the line total only until the user has typed their own value (IsEdit,
            // see TextChange).
            if (!IsEdit)
                CurrentInfo.Amount = CurrentInfo.PreviewAmount;
        }

        public void SumInvoiceAmount() {
            if (HasChanged == false) {
                return;
            }
            // Null invoice amounts are skipped in the sum.
            CurrentInfo.InvoiceAmount = Invoices.Sum(item => item.Amount);
        }

        public void AddMultiInvoice() {
            Invoices.Add(new InvoiceInfoOfPayment());
        }

        /// <summary>
        /// While no supplier is chosen, shows a warning and hooks the two-argument overload so that
        /// any typing is wiped. Removing the handler before adding it keeps it attached once, and
        /// it is removed once a supplier exists.
        /// </summary>
        public void ValidateNameNull(object sender) {
            var ss = sender as TextBoxEx;
            if (ss == null)
                return;
            if (string.IsNullOrEmpty(CurrentInfo.SupplierName)) {
                MessageDialogView.ShowDialog(SelfView, "请先选择收款方！", MessageDialogButton.Ok, MessageDialogImage.Question);
                ss.TextChanged -= ValidateNameNull;
                ss.TextChanged += ValidateNameNull;
            }
            else {
                ss.TextChanged -= ValidateNameNull;
            }
        }

        /// <summary>
        /// Clears the box whenever text appears. Clearing raises TextChanged again, but the empty
        /// check stops there.
        /// </summary>
        public void ValidateNameNull(object sender, EventArgs e) {
            var ss = sender as TextBoxEx;
            if (ss == null)
                return;

            if (!string.IsNullOrEmpty(ss.Text))
                ss.Text=string.Empty;
        }

        public bool IsEdit { get; set; }

        /// <summary>
        /// Marks Amount as user-edited the first time it differs from the line total, and it stays
        /// marked afterwards. For example, with a total of 450, typing 500 sets IsEdit, and
        /// SumRecordAmount stops overwriting Amount.
        /// </summary>
        public void TextChange() {
            if (IsEdit)
                return;
            if (CurrentInfo.Amount != CurrentInfo.PreviewAmount)
                IsEdit = true;
        }

        /// <summary>
        /// Picks one purchase order and stores it in _anotherInfo. The child window is restored
        /// rather than closed, and no payment-state filter is applied.
        /// </summary>
        public void OpenPurchaseOrderBillsMultiSelectionChildView() {
            var viewModel = IocApp.Get<IPurchaseOrderBillSelectionListManagerWithPaymentStateViewModel>();
            Action<object> close = x => {
                if (x == null)
                    return;
                PurchaseOrderBillInfo purchaseOrder = x as PurchaseOrderBillInfo;
                if (purchaseOrder == null)
                    return;
                _anotherInfo = purchaseOrder;

                _childView.WindowState = ChildViewState.Restored;
            };

            // Purchase orders are loaded from the repository and sorted by BillNo in descending
            // order.
            viewModel.InitInfoCollectionView(() => {
                var repository = IocApp.Get<IPurchaseOrderBillRepository>();
                return repository.Query<PurchaseOrderBillInfo>(null, true).List();
            }, "BillNo", System.ComponentModel.ListSortDirection.Descending, close);
            ActivateItem(viewModel);
            _childView.WindowState = ChildViewState.Maximize;
        }

        public void ReminderSupplierNull() {
        }
    }
}
