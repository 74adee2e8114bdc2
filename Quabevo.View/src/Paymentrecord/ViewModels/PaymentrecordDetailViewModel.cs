/*
 * Runs the detail screen used to create and edit a payment record for a supplier. Through this
 * screen the record is linked to purchase-order lines (Records) and to invoices (Invoices). The
 * grids bind to observable copies of the record's lists. Save copies the edited rows back, checks
 * the totals against the paid amount, and then persists the record through
 * IPaymentrecordInfoService. OnInitialize picks LoadNewInfo or LoadModifyInfo, each of which keeps
 * at least one blank placeholder row per grid. Child selection views replace or append rows copied
 * from purchase orders or invoice bills, and the Sum methods keep PreviewAmount, InvoiceAmount and
 * Amount in step. HasChanged, set by change subscriptions made in OnViewLoaded, gates the Sum
 * methods.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Module.Bill.Base;
using Quabevo.View.Interface.Paymentrecord;
using Quabevo.Data.Service;
using Quabevo.Data.Entity;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Special.Theme.Views;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.View.Interface.PurchaseOrderBill;
using Quabevo.View.Interface.Invoice;
using Quabevo.Core.WPF.Common.Extensions;

namespace Quabevo.View.Paymentrecord.ViewModels
{
    public class PaymentrecordDetailViewModel : 
        BillDetailViewModel<PaymentrecordInfo>, 
        IPaymentrecordDetailViewModel
    {
        protected IPaymentrecordInfoService _paymentrecordInfoService;

        /// <summary>
        /// Backs the enable state of the purchase-order add button; it is turned on once a supplier
        /// or a source bill is known.
        /// </summary>
        private bool _purchaseOrderAddButtonIsEnabled;

        private ObservableCollection<PurchaseOrderBillInfo> _selectedPurchaseOrderBills;

        public ObservableCollection<PurchaseOrderBillInfo> SelectedPurchaseOrderBills
        {
            get { return _selectedPurchaseOrderBills; }
            set
            {
                _selectedPurchaseOrderBills = value;
                NotifyOfPropertyChange(() => SelectedPurchaseOrderBills);
            }
        }

        public bool PurchaseOrderAddButtonIsEnabled
        {
            get { return _purchaseOrderAddButtonIsEnabled; }
            set
            {
                _purchaseOrderAddButtonIsEnabled = value;
                NotifyOfPropertyChange(() => PurchaseOrderAddButtonIsEnabled);
            }
        }

        protected IPurchaseOrderService _purchaseOrderService;

        /// <summary>
        /// Computed from CurrentInfo and raises no change event of its own, so code that changes
        /// the supplier raises the notification by hand.
        /// </summary>
        public bool IsSupplierNameNull
        {
            get { return CurrentInfo.SupplierName.IsNullOrEmpty(); }
        }

        /// <summary>
        /// False only while the record grid holds exactly one row with an empty BillNo, the
        /// placeholder row that LoadNewInfo, LoadModifyInfo and RemoveInfo keep in an empty grid.
        /// Any real order line, or two or more rows, makes it true.
        /// </summary>
        public bool IsValidatorEnabled
        {
            get
            {
                if (Records.Count == 1 && string.IsNullOrEmpty(Records.First().BillNo))
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// The invoice row that LoadNewestCommonParam writes a newly created invoice type into. It
        /// is set only by the two-argument OpenCommonParamChildView, which must run before the
        /// InvoiceType case is reached.
        /// </summary>
        private InvoiceInfoOfPayment _invoiceInfo { get; set; }

        private ObservableCollection<RecordInfoOfPayment> _records;

        /// <summary>
        /// Edits made through Add, Remove or Insert do not pass through this setter, so those paths
        /// raise the IsValidatorEnabled notification themselves.
        /// </summary>
        public ObservableCollection<RecordInfoOfPayment> Records
        {
            get { return _records; }
            set
            {
                _records = value;
                // IsValidatorEnabled is derived from this collection, so it must be re-announced
                // whenever the collection is replaced.
                NotifyOfPropertyChange("Records");
                NotifyOfPropertyChange("IsValidatorEnabled");
            }
        }

        public ObservableCollection<InvoiceInfoOfPayment> Invoices
        {
            get;
            set;
        }

        /// <summary>
        /// Becomes true once the user types a paid amount that differs from the order-line total
        /// (see TextChange). After that, SumRecordAmount stops overwriting Amount. Nothing in this
        /// class sets it back to false.
        /// </summary>
        public bool IsEdit
        {
            get;
            set;
        }

        /// <summary>
        /// The bill has no product lines, so there is no new line to make.
        /// </summary>
        protected override ProdInfoOfBill NewProdInfo
        {
            get { return null; }
        }

        /// <summary>
        /// Resolved from ClassFactory on every read rather than cached in a field.
        /// </summary>
        public override IContainerManagerViewModel ContainerViewModel
        {
            get { return ClassFactory.GetInstance<IContainerPaymentrecordManagerViewModel>(); }
        }

        /// <summary>
        /// Stores the injected services and sets the three display-name fields used as the screen
        /// title in new, modify and read mode.
        /// </summary>
        public PaymentrecordDetailViewModel(IPaymentrecordInfoService paymentrecordInfoService, IPurchaseOrderService purchaseOrderService, ICommonParamService commonParamService,ISupplierInfoService supplierInfoService)
        {
            _paymentrecordInfoService = paymentrecordInfoService;
            _purchaseOrderService = purchaseOrderService;
            CommonParamService = commonParamService;
            SupplierInfoService = supplierInfoService;
            _newDiaplayName = "\u65b0\u5efa\u4ed8\u6b3e\u8bb0\u5f55";
            _modifyDiaplayName = "\u4fee\u6539\u4ed8\u6b3e\u8bb0\u5f55";
            _readDiaplayName = "\u67e5\u770b\u4ed8\u6b3e\u8bb0\u5f55";
        }

        /// <summary>
        /// Moves the grid rows into CurrentInfo and runs the checks in order. Any check that fails
        /// or is declined returns before anything is persisted. Once every check passes, it saves
        /// attachments, runs base.Save, records the chosen payment and invoice types as common
        /// parameters, persists the record, refreshes the cached list and switches to the read
        /// view.
        /// </summary>
        public override void Save()
        {
            if (CurrentInfo == null)
            {
                return;
            }
            // CurrentInfo.Records and the Records grid are separate lists, because the
            // ObservableCollection constructor copies the elements it is given. The saved list is
            // therefore rebuilt from the grid on every save.
            if (CurrentInfo.Records == null)
            {
                CurrentInfo.Records = new List<RecordInfoOfPayment>();
            }
            CurrentInfo.Records.Clear();
            if (Records != null)
            {
                // A lone row with no BillNo is the placeholder and is not stored. After this step,
                // a one-element CurrentInfo.Records therefore always has a non-empty BillNo.
                if (!(Records.Count == 1 && string.IsNullOrEmpty(Records.First().BillNo)))
                {
                    Records.Foreach(item => CurrentInfo.Records.Add(item));
                }
            }
            if (CurrentInfo.Invoices == null)
            {
                CurrentInfo.Invoices = new List<InvoiceInfoOfPayment>();
            }
            CurrentInfo.Invoices.Clear();
            if (Invoices != null)
            {
                // Only invoices with at least one filled field are stored. InvoicesIsNull treats a
                // row as blank when every field is empty, null or the default date.
                var list = Invoices.ToList().Where(x => !InvoicesIsNull(x));
                list.Foreach(item => CurrentInfo.Invoices.Add(item));
            }

            if (CurrentInfo.AttachmentInfos == null)
            {
                CurrentInfo.AttachmentInfos = new List<AttachmentInfoOfBill>();
            }
            CurrentInfo.AttachmentInfos.Clear();
            if (AttachmentInfos != null)
            {
                // A single attachment with an empty InfoPath is treated as the placeholder row and
                // is not stored.
                if (!(AttachmentInfos.Count == 1 && string.IsNullOrEmpty(AttachmentInfos.First().InfoPath)))
                {
                    AttachmentInfos.Foreach(item => CurrentInfo.AttachmentInfos.Add(item));
                }
            }

            // Totals are recomputed from the grids right before the comparisons below, so those
            // comparisons never see stale sums.
            SetAggregateAmount();
            // Warns when no order line is attached. Traced: zero stored records gives Count<=1 and
            // Count!=1, so it warns; one record is never blank here, so the BillNo length test is
            // false and it does not warn; two records fail Count<=1. The warning is skipped when
            // the persisted setting says not to warn again.
            if (CurrentInfo.Records == null || CurrentInfo.Records.Count <= 1 && (CurrentInfo.Records.Count != 1 || CurrentInfo.Records.FirstOrDefault().BillNo.Length <= 0))
            {
                AppSetting appSetting = AppSetting.LoadData();
                if (!appSetting.PaymentrecordNotWarnAgain)
                {
                    // SaveSetting is passed as the dialog's callback, so the tick box in the
                    // dialog can store the preference to stop warning.
                    Action<bool> attachAction = new Action<bool>(SaveSetting);
                    // Answering No cancels the save; any other result continues with the checks
                    // below.
                    if (MessageDialogView.ShowMemoryDialog(SelfView, "\u8bb0\u5f55\u4ed8\u6b3e\u4fe1\u606f\u65f6\u586b\u5199\u8ba2\u5355\u4fe1\u606f\uff0c\u540e\u7eed\u5c31\u53ef\u67e5\u8be2\u5230\u5df2\u4ed8\u548c\u672a\u4ed8\u8bb0\u5f55\uff0c\u786e\u8ba4\u4e0d\u586b\u5199\u8ba2\u5355\u4fe1\u606f\u5417\uff1f", "\u4e0d\u518d\u63d0\u9192", attachAction) == MessageDialogResult.No)
                    {
                        return;
                    }
                }
            }
            // Blocks the save when two or more filled invoices together total null or zero.
            if (CurrentInfo.Invoices != null && CurrentInfo.Invoices.Count > 1&& (CurrentInfo.InvoiceAmount == null || CurrentInfo.InvoiceAmount == 0))
            {
                MessageDialogView.ShowDialog(SelfView, "请至少填写1个“发票金额”！", MessageDialogButton.OK, MessageDialogImage.Information);
                return;
            }
            // The paid amount must match the order-line total only when real order lines exist; a
            // grid holding only the placeholder row skips this check.
            if (Records != null)
            {
                if (!(Records.Count == 1 && string.IsNullOrEmpty(Records.First().BillNo)))
                {
                    // Amount is decimal and PreviewAmount is double, so both are rounded to two
                    // places and compared as decimal. For example, an Amount of 100.004 and a
                    // PreviewAmount of 100.0 both become 100.00 and pass. Math.Round without a
                    // mode rounds midpoints to even.
                    if (Math.Round((CurrentInfo.Amount ?? 0), 2) != (decimal)Math.Round(CurrentInfo.PreviewAmount ?? 0, 2))
                    {
                        MessageDialogView.ShowDialog(SelfView, "“付款金额”和“本期单据付款总金额”不一致，请核对一致后提交。", MessageDialogButton.OK, MessageDialogImage.Information);
                        return;
                    }
                }
            }
            // A mismatch against the invoice total is only a warning that the user may accept, and
            // it is raised only when at least one filled invoice was stored.
            if (Math.Round((CurrentInfo.Amount ?? 0), 2) != (decimal)Math.Round(CurrentInfo.InvoiceAmount ?? 0, 2))
            {
                if (CurrentInfo.Invoices.Count > 1 || (CurrentInfo.Invoices.Count == 1 && !InvoicesIsNull(CurrentInfo.Invoices.FirstOrDefault())))
                {
                    if (MessageDialogView.ShowDialog(SelfView, "“付款金额”和“发票总金额”不一致，是否继续提交？", MessageDialogButton.YesNo, MessageDialogImage.Information) == MessageDialogResult.No)
                    {
                        return;
                    }
                }
            }
            // Attachments are written to the document path before the record is saved; if that
            // fails, nothing else is persisted.
            if (!SaveAttachment(UrlHelper.DocumentPath))
            {
                return;
            }
            base.Save();
            // Payment and invoice types that were used are stored as common parameters so they can
            // be offered in later drop-downs.
            if (!string.IsNullOrEmpty(_currentInfo.PaymentType))
            {
                SaveCommonParam(_currentInfo.PaymentType, CommonParamType.PaymentType);
            }
            if (_currentInfo.Invoices != null && _currentInfo.Invoices.Any())
            {
                _currentInfo.Invoices.Foreach(item =>
                {
                    if (!string.IsNullOrEmpty(item.InvoiceType))
                    {
                        SaveCommonParam(item.InvoiceType, CommonParamType.InvoiceType);
                    }
                });
            }
            _paymentrecordInfoService.Save(_currentInfo);
            ListDataFactory.GetInstance().UILoadPaymentBillInfos();
            // The shared list is kept free of duplicates by removing the current record before
            // adding it back. On a modify, this places the updated object at the end of the list.
            if (ListDataFactory.GetInstance().PaymentrecordInfos.Contains(CurrentInfo))
            {
                ListDataFactory.GetInstance().PaymentrecordInfos.Remove(CurrentInfo);
            }
            ListDataFactory.GetInstance().PaymentrecordInfos.Add(CurrentInfo);
            RefreshCollection();
            NavigateReadView();
        }

        /// <summary>
        /// The placeholder purchase-order selection list is created once. Only New and Modify modes
        /// load data here; any other mode gets no extra loading.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            PurchaseOrderAddButtonIsEnabled = false;
            if (SelectedPurchaseOrderBills == null)
            {
                SelectedPurchaseOrderBills = new ObservableCollection<PurchaseOrderBillInfo>();
            }
            switch (DetailViewModelMode)
            {
                case DetailViewModelMode.New:
                    LoadNewInfo();
                    break;
                case DetailViewModelMode.Modify:
                    LoadModifyInfo();
                    break;
            }
        }

        /// <summary>
        /// Builds CurrentInfo for a new record, either blank or copied from _anotherInfo. It then
        /// wraps the lists in the grid collections, fills supplier bank details and the default
        /// payment type, and lets the base class finish.
        /// </summary>
        public override void LoadNewInfo()
        {
            LoadCommonParamList("PaymentTypeParam");
            if (_anotherInfo == null)
            {
                // A blank record gets a bill number of the form FK-yyyyMMdd-serial, with the
                // serial taken from GenerateSerialNo and the service's current maximum count. It
                // also gets one empty order line and one empty invoice, so each grid shows an
                // editable row.
                this.CurrentInfo = PaymentrecordInfo.New();
                long maxCount = _paymentrecordInfoService.GetMaxCount();
                CurrentInfo.BillNo = string.Format("FK-{0}-{1}", DateTime.Now.ToString("yyyyMMdd"), GenerateSerialNo(maxCount, 4, DateTime.Now));
                _currentInfo.Records.Add(new RecordInfoOfPayment());
                _currentInfo.Invoices.Add(new InvoiceInfoOfPayment());
                LoadCommonParamList("InvoiceTypeParam");
            }
            else
            {
                // The source type decides how the record is copied. Only a purchase-order source
                // gets a blank invoice row added here. Whatever the source, the bill number is
                // regenerated and the order lines are rebuilt by CopyOrderRecond.
                if (_anotherInfo is PaymentrecordInfo)
                {
                    this.CurrentInfo = PaymentrecordInfo.Copy(_anotherInfo as PaymentrecordInfo);
                }
                if (_anotherInfo is PurchaseOrderBillInfo)
                {
                    this.CurrentInfo = PaymentrecordInfo.Copy(_anotherInfo as PurchaseOrderBillInfo); 
                    _currentInfo.Invoices.Add(new InvoiceInfoOfPayment());
                }
                if (_anotherInfo is InvoiceBillInfo)
                {
                    this.CurrentInfo = PaymentrecordInfo.Copy(_anotherInfo as InvoiceBillInfo);
                }
                long maxCount = _paymentrecordInfoService.GetMaxCount();
                CurrentInfo.BillNo = string.Format("FK-{0}-{1}", DateTime.Now.ToString("yyyyMMdd"), GenerateSerialNo(maxCount, 4, DateTime.Now));
                CurrentInfo.Records = _paymentrecordInfoService.CopyOrderRecond(CurrentInfo, _anotherInfo);

                // An empty copied list gets a placeholder row. A null list is left null here and
                // becomes an empty grid at the Records assignment below.
                if (CurrentInfo.Records != null && !CurrentInfo.Records.Any())
                {
                    CurrentInfo.Records.Add(new RecordInfoOfPayment());
                }
                // Totals are reset and then summed from the copied rows; Sum over nullable values
                // skips nulls. For example, lines paying 30 and 20.5 give a PreviewAmount of 50.5,
                // and Amount is set to the same value.
                CurrentInfo.PreviewAmount = 0;
                CurrentInfo.Amount = 0;
                CurrentInfo.InvoiceAmount = 0;
                if (CurrentInfo.Invoices != null && CurrentInfo.Invoices.Any())
                {
                    CurrentInfo.InvoiceAmount = (double?)CurrentInfo.Invoices.Sum(item => item.Amount);
                }
                if (CurrentInfo.Records != null && CurrentInfo.Records.Any())
                {
                    CurrentInfo.PreviewAmount = (double?)CurrentInfo.Records.Sum(item => (decimal?)item.PaymentAmount);
                    CurrentInfo.Amount = (decimal?)CurrentInfo.PreviewAmount;
                }
                PurchaseOrderAddButtonIsEnabled = true;
            }
            // Each grid gets its own copy of the record's list, so edits reach CurrentInfo only
            // when Save copies them back.
            Records = new ObservableCollection<RecordInfoOfPayment>(CurrentInfo.Records ?? new List<RecordInfoOfPayment>());
            Invoices = new ObservableCollection<InvoiceInfoOfPayment>(CurrentInfo.Invoices ?? new List<InvoiceInfoOfPayment>());
            AttachmentInfos = new ObservableCollection<AttachmentInfoOfBill>(CurrentInfo.AttachmentInfos ?? new List<AttachmentInfoOfBill>());
            NotifyOfPropertyChange(() => IsSupplierNameNull);
            // Unless the source is another payment record, supplier details and bank fields are
            // refreshed from the supplier service by supplier number. This happens only when a
            // supplier was already attached.
            if (!(_anotherInfo is PaymentrecordInfo))
            {
                if (CurrentInfo.SupplierInfo != null)
                {
                    var supInfo = SupplierInfoService.GetSupplierBySupplierNo(_currentInfo.FK_SUPPLIER_NO);
                    if (supInfo != null)
                    {
                        CurrentInfo.SupplierInfo = supInfo;
                        CurrentInfo.BankAccount = supInfo.BankAccount;
                        CurrentInfo.OpeningBank = supInfo.OpeningBank;
                    }
                }
            }
            // True whenever the source is not a payment record; a copied payment record keeps its
            // own payment type. Otherwise the first loaded payment type becomes the default.
            if (_anotherInfo == null || (_anotherInfo != null && !(_anotherInfo is PaymentrecordInfo)))
            {
                if (PaymentTypeParams != null && PaymentTypeParams.Count > 0)
                {
                    _currentInfo.PaymentType = PaymentTypeParams[0].ParamName;
                }
            }
            base.LoadNewInfo();
        }

        /// <summary>
        /// Fills payment type and remarks from the supplier's most recent record, but only into
        /// fields that are still blank, so user entries are never overwritten.
        /// </summary>
        protected override void LoadLastestInfo(string supplierName)
        {
            var info = _paymentrecordInfoService.GetLastestInfo(supplierName);
            if (info != null)
            {
                if (CurrentInfo.PaymentType.IsNullOrEmpty())
                {
                    CurrentInfo.PaymentType = info.PaymentType;
                }
                if (CurrentInfo.Remarks.IsNullOrEmpty())
                {
                    CurrentInfo.Remarks = info.Remarks;
                }
            }
        }

        /// <summary>
        /// Any change to either grid, whether a row added or removed or a property of an existing
        /// row, sets HasChanged. Per-row subscriptions cover only the rows present when the view
        /// loads, and a grid collection that is replaced later is not subscribed.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            if (Records != null)
            {
                Records.SubscribeCollectionNotify((sender, e) =>
                {
                    // Once HasChanged is set, later events return early and leave it unchanged.
                    if (HasChanged)
                    {
                        return;
                    }
                    HasChanged = true;
                }, this);
                Records.Foreach(item => item.SubscribeNotify((obj, arg) =>
                {
                    if (HasChanged)
                    {
                        return;
                    }
                    HasChanged = true;
                }, this));
            }
            if (Invoices != null)
            {
                Invoices.SubscribeCollectionNotify((sender, e) =>
                {
                    if (HasChanged)
                    {
                        return;
                    }
                    HasChanged = true;
                }, this);
                Invoices.Foreach(item => item.SubscribeNotify((obj, arg) =>
                {
                    if (HasChanged)
                    {
                        return;
                    }
                    HasChanged = true;
                }, this));
            }
        }

        /// <summary>
        /// When a payment type is already set, the drop-down source is replaced by a single entry
        /// holding that value, so the existing value can be shown.
        /// </summary>
        protected override void InitDropdownListData()
        {
            if (!string.IsNullOrEmpty(CurrentInfo.PaymentType))
            {
                PaymentTypeParams = new List<CommonParam>() 
                {
                    new CommonParam()
                    {
                        ParamName = CurrentInfo.PaymentType
                    }
                };
            }
        }

        /// <summary>
        /// Called with the parameter just created in the common-parameter child view. The new
        /// parameter is added to the matching list and selected. Invoice types go onto the row held
        /// in _invoiceInfo, and payment types go onto the record.
        /// </summary>
        protected override void LoadNewestCommonParam(CommonParamType paramType,CommonParam param)
        {
            if (param == null)
            {
                return;
            }
            switch (paramType)
            {
                case CommonParamType.InvoiceType:
                    InvoiceTypeParams.Add(param);
                    _invoiceInfo.InvoiceType = param.ParamName;
                    break;
                case CommonParamType.PaymentType:
                    PaymentTypeParams.Add(param);
                    _currentInfo.PaymentType = param.ParamName;
                    break;
            }
        }

        /// <summary>
        /// Records which invoice row asked for a new invoice type before opening the shared child
        /// view, so that LoadNewestCommonParam can update that row.
        /// </summary>
        public void OpenCommonParamChildView(CommonParamType commonParamType, InvoiceInfoOfPayment invoice)
        {
            _invoiceInfo = invoice;
            OpenCommonParamChildView(commonParamType);
        }

        /// <summary>
        /// Replaces the base-loaded record with a full mirror from the service. It builds the
        /// grids, adds a placeholder row to any empty grid, and recomputes the totals from the
        /// rows.
        /// </summary>
        public override void LoadModifyInfo()
        {
            base.LoadModifyInfo();
            CurrentInfo = GetAllMirror(_currentInfo);
            if (InvoiceTypeParams == null || InvoiceTypeParams.Count <= 0)
            {
                LoadCommonParamList("InvoiceTypeParam");
            }
            Records = new ObservableCollection<RecordInfoOfPayment>(CurrentInfo.Records ?? new List<RecordInfoOfPayment>());
            Invoices = new ObservableCollection<InvoiceInfoOfPayment>(CurrentInfo.Invoices ?? new List<InvoiceInfoOfPayment>());
            AttachmentInfos = new ObservableCollection<AttachmentInfoOfBill>(CurrentInfo.AttachmentInfos ?? new List<AttachmentInfoOfBill>());
            if (Records.Count == 0)
            {
                Records.Add(new RecordInfoOfPayment());
            }
            if (Invoices.Count == 0)
            {
                Invoices.Add(new InvoiceInfoOfPayment());
            }
            SetAggregateAmount();
            PurchaseOrderAddButtonIsEnabled = true;
            NotifyOfPropertyChange(() => IsSupplierNameNull);
        }

        private PaymentrecordInfo GetAllMirror(PaymentrecordInfo info)
        {
            return _paymentrecordInfoService.GetMirror(info, true);
        }

        /// <summary>
        /// Null amounts count as zero. The totals are stored as double on CurrentInfo while row
        /// amounts are summed as decimal. Both grids must be non-null when this runs.
        /// </summary>
        private void SetAggregateAmount()
        {
            CurrentInfo.PreviewAmount = (double?)Records.Sum(item => item.PaymentAmount ?? 0);
            CurrentInfo.InvoiceAmount = (double?)Invoices.Sum(item => item.Amount ?? 0);
        }

        /// <summary>
        /// A row counts as blank only when every listed field is empty; a single filled field, such
        /// as a tax rate, keeps it.
        /// </summary>
        private bool InvoicesIsNull(InvoiceInfoOfPayment invoiceInfoOfPayment)
        {
            if (
                invoiceInfoOfPayment.InvoiceNo.IsNullOrEmpty() &&
                invoiceInfoOfPayment.Remarks.IsNullOrEmpty() &&
                invoiceInfoOfPayment.Amount == null &&
                invoiceInfoOfPayment.InvoiceType.IsNullOrEmpty() &&
                invoiceInfoOfPayment.TaxRate == null &&
                (invoiceInfoOfPayment.ReceiveDate == null || invoiceInfoOfPayment.ReceiveDate == default(DateTime))
                )
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Loads the whole settings object, changes only the warn-again flag and writes it back.
        /// </summary>
        public void SaveSetting(bool nowarnagain)
        {
            AppSetting setting = AppSetting.LoadData();
            setting.PaymentrecordNotWarnAgain = nowarnagain;
            setting.SaveData();
        }

        /// <summary>
        /// Closes this screen first. The read view is shown only when the container is still
        /// active, and the success text shown there depends on whether the record was new or
        /// modified.
        /// </summary>
        private void NavigateReadView()
        {
            SelectedManagerWhenNewSaved();
            TryClose();
            if (!ContainerViewModel.IsActive)
            {
                return;
            }
            var readView = ClassFactory.GetInstance<IReadPaymentrecordDetailViewModel>();
            readView.InitRead(_currentInfo);
            readView.IsNotBackPrev = IsNotBackPrev;
            ContainerViewModel.ShowScreenInMe(readView);
            var prompt = LanguageReader.GetValue(DetailViewModelMode == DetailViewModelMode.New
                                                     ? "Message_NewSuccessfully"
                                                     : "Message_ModifySuccessfully");
            readView.ShowSuccess(prompt);
        }

        /// <summary>
        /// Replaces one order-line row with a line copied from a purchase order picked in a
        /// single-selection child view. A supplier must be chosen first.
        /// </summary>
        public void CopyFromSuperiorBill(RecordInfoOfPayment source)
        {
            if (source == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(CurrentInfo.SupplierName))
            {
                MessageDialogView.ShowDialog(SelfView, "\u8bf7\u5148\u9009\u62e9\u6536\u6b3e\u65b9\uff01", MessageDialogButton.OK, MessageDialogImage.Information);
                return;
            }
            var childView = ClassFactory.GetInstance<IPurchaseOrderBillSelectionListManagerWithPaymentStateViewModel>();
            // Candidates are the cached purchase orders, loaded on demand when the cache is null.
            // They are narrowed to the current supplier, minus orders whose BillNo already appears
            // in the grid, and sorted by BillNo as text in descending order.
            childView.InitInfoCollectionView(
                () => (ListDataFactory.GetInstance().PurchaseOrders ?? ListDataFactory.GetInstance().OtherModelLoadPOInfos())
                    .Where(item => item.SupplierName == CurrentInfo.SupplierName)
                    .Where(item => !Records.Select(tt => tt.BillNo).Contains(item.BillNo))
                    .OrderByDescending(
                        item => item.BillNo).ToObservableCollection(),
                selectedAction: x =>
                                       {
                                           if (x == null)
                                           {
                                               return;
                                           }
                                           PurchaseOrderBillInfo item = x as PurchaseOrderBillInfo;
                                           if (item == null)
                                           {
                                               return;
                                           }
                                           var tempInfo =
                                               _paymentrecordInfoService.CopyOrderRecond(CurrentInfo,
                                                                                         item).FirstOrDefault();
                                           // The new line takes the position of the row it
                                           // replaces. If that row is no longer in the grid,
                                           // IndexOf returns -1 and the line is appended instead.
                                           int index = Records.IndexOf(source);
                                           Records.Remove(source);

                                           if (index == -1)
                                           {
                                               Records.Add(tempInfo);
                                           }
                                           else
                                           {
                                               Records.Insert(index, tempInfo);
                                           }
                                           NotifyOfPropertyChange("IsValidatorEnabled");
                                           CloseChildView();
                                       }, filterFunc: info =>
                                                                 {
                                                                     PurchaseOrderBillInfo bill =
                                                                         info as PurchaseOrderBillInfo;
                                                                     if (bill == null)
                                                                     {
                                                                         return false;
                                                                     }
                                                                     
                                                                     // Only orders with an unpaid balance stay in the
                                                                     // selection list.
                                                                     return _paymentrecordInfoService.HasAllPayed(bill.BillNo);
                                                                 });
            ActivateItem(childView);
            _childView.WindowState = ChildViewState.Min;
        }

        /// <summary>
        /// Adds one order line for each purchase order picked in the multi-selection child view,
        /// using the same candidate list as the single-selection path. No supplier check is made
        /// here.
        /// </summary>
        public void OpenSuperiorBillMultiSelectionChildView()
        {
            var childView = ClassFactory.GetInstance<IPurchaseOrderBillMultiSelectionListManagerViewModel>();
            childView.InitInfoCollectionView(
                () => (ListDataFactory.GetInstance().PurchaseOrders ?? ListDataFactory.GetInstance().OtherModelLoadPOInfos())
                    .Where(item => item.SupplierName == CurrentInfo.SupplierName)
                    .Where(item => !Records.Select(tt => tt.BillNo).Contains(item.BillNo))
                    .OrderByDescending(
                        item => item.BillNo).ToObservableCollection());
            // Only orders with an unpaid balance are offered.
            childView.InfoCollectionViewFilter(info =>
                                       {
                                           PurchaseOrderBillInfo bill =
                                             info as PurchaseOrderBillInfo;
                                           if (bill == null)
                                           {
                                               return false;
                                           }

                                           return _paymentrecordInfoService.HasAllPayed(bill.BillNo);
                                       });
            childView.SelectedAction =
                                       (selectedInfo, x) =>
                                       {
                                           // The child view is closed before the selection is
                                           // examined, so an empty or invalid selection still
                                           // closes it.
                                           CloseChildView();
                                           if (x == null)
                                           {
                                               return;
                                           }
                                           IList<PurchaseOrderBillInfo> bills = x as IList<PurchaseOrderBillInfo>;
                                           if (bills == null || !bills.Any())
                                           {
                                               return;
                                           }
                                           foreach (var item in bills)
                                           {
                                               var tempInfo =
                                                   _paymentrecordInfoService.CopyOrderRecond(CurrentInfo,
                                                                                             item).FirstOrDefault();
                                               // The placeholder row is cleared before a real line
                                               // is added, so a blank row does not stay in the grid
                                               // alongside selected orders.
                                               if (Records != null && Records.Count == 1 && string.IsNullOrEmpty(Records.First().BillNo))
                                               {
                                                   Records.Clear();
                                               }
                                               Records.Add(tempInfo);
                                           }
                                           NotifyOfPropertyChange("IsValidatorEnabled");
                                           NotifyOfPropertyChange(() => CurrentInfo);
                                           NotifyOfPropertyChange(() => CurrentInfo.Records);
                                       };
            ActivateItem(childView);
            _childView.WindowState = ChildViewState.Min;
        }

        /// <summary>
        /// Removes a row from whichever grid it belongs to and recomputes that grid's total. An
        /// emptied grid gets a fresh placeholder row, and an emptied invoice grid also reloads
        /// invoice types when none are loaded.
        /// </summary>
        public void RemoveInfo(object source)
        {
            if (source != null)
            {
                if (source is RecordInfoOfPayment)
                {
                    Records.Remove(source as RecordInfoOfPayment);
                    if (Records.Count == 0)
                    {
                        Records.Add(new RecordInfoOfPayment());
                    }
                    NotifyOfPropertyChange("IsValidatorEnabled");
                    SumRecordAmount();
                }
                else if (source is InvoiceInfoOfPayment)
                {
                    Invoices.Remove(source as InvoiceInfoOfPayment);
                    if (Invoices.Count == 0)
                    {
                        Invoices.Add(new InvoiceInfoOfPayment());
                        if (InvoiceTypeParams == null || InvoiceTypeParams.Count == 0)
                        {
                            LoadCommonParamList("InvoiceTypeParam");
                        }
                    }
                    SumInvoiceAmount();
                }
            }
        }

        /// <summary>
        /// Does nothing until HasChanged is set. Sum over nullable decimals never returns null, so
        /// Value is always present. Rounding here is away from zero: 10.125 becomes 10.13, where
        /// the checks in Save would round to even.
        /// </summary>
        public void SumRecordAmount()
        {
            if (!HasChanged)
            {
                return;
            }
            CurrentInfo.PreviewAmount = Math.Round((double)Records.Sum(item => item.PaymentAmount).Value, 2, MidpointRounding.AwayFromZero);
            // Amount follows the order-line total only until the user has edited it by hand.
            if (!IsEdit)
            {
                CurrentInfo.Amount = Math.Round((decimal)CurrentInfo.PreviewAmount.Value, 2, MidpointRounding.AwayFromZero);
            }
        }

        /// <summary>
        /// Gated on HasChanged like SumRecordAmount. Null invoice amounts are skipped, and the
        /// result is rounded away from zero to two places.
        /// </summary>
        public void SumInvoiceAmount()
        {
            if (!HasChanged)
            {
                return;
            }
            CurrentInfo.InvoiceAmount = Math.Round((double)Invoices.Sum(item => item.Amount).Value, 2, MidpointRounding.AwayFromZero);
        }

        public void AddMultiInvoice()
        {
            Invoices.Add(new InvoiceInfoOfPayment());
        }

        public void ValidateNameNull(object sender)
        {
            TextBoxEx textBox = sender as TextBoxEx;
            if (textBox == null)
            {
                return;
            }
            if (String.IsNullOrEmpty(CurrentInfo.SupplierName))
            {
                MessageDialogView.ShowDialog(SelfView, "\u8bf7\u5148\u9009\u62e9\u6536\u6b3e\u65b9\uff01", MessageDialogButton.OK, MessageDialogImage.Information);
                // While no supplier is chosen, every keystroke in this box is cleared by the
                // two-argument overload. The handler is removed once a supplier exists. It is
                // attached at most once, even if this is called repeatedly.
                textBox.TextChanged -= ValidateNameNull;
                textBox.TextChanged += ValidateNameNull;
            }
            else
            {
                textBox.TextChanged -= ValidateNameNull;
            }
        }

        /// <summary>
        /// The TextChanged handler attached by the one-argument overload. While it stays attached,
        /// any text typed into the box is cleared.
        /// </summary>
        public void ValidateNameNull(object sender, EventArgs e)
        {
            TextBoxEx textBox = sender as TextBoxEx;
            if (textBox == null)
            {
                return;
            }
            if(!string.IsNullOrEmpty(textBox.Text))
            {
                textBox.Text = string.Empty;
            }
        }

        /// <summary>
        /// Marks the amount as hand-edited the first time Amount and PreviewAmount differ. For
        /// example, an Amount of 95 against a PreviewAmount of 100 sets IsEdit. Once IsEdit is set,
        /// later calls return at once.
        /// </summary>
        public void TextChange()
        {
            if (IsEdit)
            {
                return;
            }
            if (CurrentInfo != null)
            {
                if ((CurrentInfo.Amount ?? 0) - (decimal)(CurrentInfo.PreviewAmount ?? 0) != 0)
                {
                    IsEdit = true;
                }
            }
        }

        /// <summary>
        /// IsValidatorEnabled is re-announced first so the base validation sees the current
        /// placeholder state.
        /// </summary>
        public override void Validate(RoutedEventArgs e)
        {
            NotifyOfPropertyChange(() => IsValidatorEnabled);
            base.Validate(e);
        }

        /// <summary>
        /// A supplier change discards all order lines and invoices, resets both totals and leaves
        /// one placeholder row in each grid. The add button is enabled only while the supplier box
        /// has text.
        /// </summary>
        public void ButtonIsEnabledWtihSupplier(object sender)
        {
            if (Records != null)
            {
                Records.Clear();
                Records.Add(new RecordInfoOfPayment());
                CurrentInfo.PreviewAmount = 0;
                Invoices.Clear();
                Invoices.Add(new InvoiceInfoOfPayment());
                CurrentInfo.InvoiceAmount = 0;
            }
            GridAutoCompleteBox textBox = sender as GridAutoCompleteBox;
            if (textBox == null)
            {
                return;
            }
            PurchaseOrderAddButtonIsEnabled = !string.IsNullOrEmpty(textBox.Text);
            NotifyOfPropertyChange(() => PurchaseOrderAddButtonIsEnabled);
            NotifyOfPropertyChange(() => IsSupplierNameNull);
        }

        /// <summary>
        /// Intentionally empty: order lines are copied through the overloads that take a row or
        /// open the selection views.
        /// </summary>
        public override void CopyFromSuperiorBill()
        {

        }

        /// <summary>
        /// Intentionally empty: totals are kept by SetAggregateAmount, SumRecordAmount and
        /// SumInvoiceAmount instead.
        /// </summary>
        protected override void SumAggregateAmount()
        {

        }

        public void ReminderSupplierNull()
        {

        }

        /// <summary>
        /// Replaces one invoice row with a copy of an invoice bill picked in a single-selection
        /// child view. Candidates belong to the current supplier, exclude invoice numbers already
        /// in the grid, and are sorted by newest ReceiveDate first.
        /// </summary>
        public void CopyInvoiceSelectionChildView(InvoiceInfoOfPayment source)
        {
            if (source == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(CurrentInfo.SupplierName))
            {
                MessageDialogView.ShowDialog(SelfView, "\u8bf7\u5148\u9009\u62e9\u6536\u6b3e\u65b9\uff01", MessageDialogButton.OK, MessageDialogImage.Information);
                return;
            }
            var childView = ClassFactory.GetInstance<IInvoiceSelectionListManagerViewModel>();
            childView.InitInfoCollectionView(()=> ListDataFactory.GetInstance().UILoadInvoiceBillInfos().Where(item => item.SupplierName == CurrentInfo.SupplierName)
                  .Where(item => !Invoices.Select(tt => tt.InvoiceNo).Contains(item.InvoiceNo))
                  .OrderByDescending(item => item.ReceiveDate).ToObservableCollection(),
                selectedAction: x =>
                {
                    CloseChildView();
                    if (x == null)
                    {
                        return;
                    }
                    InvoiceBillInfo item = x as InvoiceBillInfo;
                    if (item == null)
                    {
                        return;
                    }
                    var tempInfo = InvoiceInfoOfPayment.Copy(item);
                    // Keeps the replaced row's position. If that row is gone, IndexOf gives -1 and
                    // the copy is appended.
                    int index = Invoices.IndexOf(source);
                    Invoices.Remove(source);
                    if (index == -1)
                    {
                        Invoices.Add(tempInfo);
                    }
                    else
                    {
                        Invoices.Insert(index, tempInfo);
                    }
                    SumInvoiceAmount();
                    NotifyOfPropertyChange("IsValidatorEnabled");
                });
            ActivateItem(childView);
            _childView.WindowState = ChildViewState.Min;
        }

        /// <summary>
        /// Adds a copy of each invoice bill picked in the multi-selection view. A lone row with no
        /// InvoiceNo is cleared first, and the invoice total is then recomputed.
        /// </summary>
        public void CopyInvoiceMultiSelectionChildView()
        {
            var childView = ClassFactory.GetInstance<IInvoiceMultiSelectionListManagerViewModel>();
            childView.InitInfoCollectionView(() => ListDataFactory.GetInstance().UILoadInvoiceBillInfos().Where(item => item.SupplierName == CurrentInfo.SupplierName)
                   .Where(item => !Invoices.Select(tt => tt.InvoiceNo).Contains(item.InvoiceNo))
                   .OrderByDescending(item => item.ReceiveDate).ToObservableCollection(), selectedAction: x =>
                   {
                       CloseChildView();
                       if (x == null)
                       {
                           return;
                       }
                       IList<InvoiceBillInfo> bills = x as IList<InvoiceBillInfo>;
                       if (bills == null || !bills.Any())
                       {
                           return;
                       }
                       foreach (var item in bills)
                       {
                           var tempInfo = InvoiceInfoOfPayment.Copy(item);
                           if (Invoices != null && Invoices.Count == 1 && string.IsNullOrEmpty(Invoices.First().InvoiceNo))
                           {
                               Invoices.Clear();
                           }
                           if (Invoices != null)
                           {
                               Invoices.Add(tempInfo);
                           }
                       }
                       SumInvoiceAmount();
                       NotifyOfPropertyChange("IsValidatorEnabled");
                       NotifyOfPropertyChange(() => CurrentInfo);
                       NotifyOfPropertyChange(() => CurrentInfo.Invoices);
                   });
            ActivateItem(childView);
            _childView.WindowState = ChildViewState.Min;
        }

        /// <summary>
        /// For each purchase order returned by GetPurchaseOrderBillInfos(false, 0, 1000), builds
        /// and saves a new payment record without user editing. It reuses LoadNewInfo and the same
        /// checks that Save runs. A check that blocks or is declined returns from the whole method,
        /// leaving the remaining orders unprocessed and skipping the success message.
        /// </summary>
        public void BatchPayFromPurchaseOrderBill()
        {
            IPurchaseOrderService purchaseOrderService = ClassFactory.GetInstance<IPurchaseOrderService>();
            IList<PurchaseOrderBillInfo> purchaseOrderBillInfos = ClassFactory.GetInstance<IPurchaseOrderService>().GetPurchaseOrderBillInfos(false, 0, 1000);
            List<InvoiceBillInfo> invoiceBillInfos =
                    ListDataFactory.GetInstance().UILoadInvoiceBillInfos();
            foreach (var pp in purchaseOrderBillInfos)
            {
                // LoadNewInfo reads _anotherInfo, so it must be set to the order's mirror before
                // the call, and the mode must be New.
                _anotherInfo = purchaseOrderService.GetMirror(pp, true);
                DetailViewModelMode = DetailViewModelMode.New;
                this.LoadNewInfo();
                // Picks the supplier's invoice with the newest ReceiveDate that is not already in
                // the grid. It then replaces the whole invoice grid with a copy of that one
                // invoice.
                var temp = invoiceBillInfos.Where(item => item.SupplierName == CurrentInfo.SupplierName)
                    .Where(item => !Invoices.Select(tt => tt.InvoiceNo).Contains(item.InvoiceNo))
                    .OrderByDescending(item => item.ReceiveDate).ToList().FirstOrDefault();
                var invoiceInfo = InvoiceInfoOfPayment.Copy(temp);
                Invoices.Clear();
                if (Invoices != null)
                {
                    Invoices.Add(invoiceInfo);
                }
                // HasChanged is forced on because SumInvoiceAmount does nothing while it is false.
                HasChanged = true;
                SumInvoiceAmount();
                foreach (var item in Records)
                {
                    // Each order line is set to pay the invoice total. With a single order line,
                    // Amount, PreviewAmount and InvoiceAmount all end up equal, so the mismatch
                    // checks below pass.
                    item.PaymentAmount = (decimal?) CurrentInfo.InvoiceAmount;
                }
                CurrentInfo.PaymentType = "\u9884\u4ed8\u6b3e"; SetAggregateAmount();
                CurrentInfo.Amount = (decimal?)CurrentInfo.PreviewAmount;
                if (CurrentInfo == null)
                {
                    return;
                }
                // From here the row copying and the checks repeat the steps in Save. Attachments,
                // common parameters, the list refresh and navigation are not part of this path.
                if (CurrentInfo.Records == null)
                {
                    CurrentInfo.Records = new List<RecordInfoOfPayment>();
                }
                CurrentInfo.Records.Clear();
                if (Records != null)
                {
                    if (!(Records.Count == 1 && string.IsNullOrEmpty(Records.First().BillNo)))
                    {
                        Records.Foreach(item => CurrentInfo.Records.Add(item));
                    }
                }
                if (CurrentInfo.Invoices == null)
                {
                    CurrentInfo.Invoices = new List<InvoiceInfoOfPayment>();
                }
                CurrentInfo.Invoices.Clear();
                if (Invoices != null)
                {
                    var list = Invoices.ToList().Where(x => !InvoicesIsNull(x));
                    list.Foreach(item => CurrentInfo.Invoices.Add(item));
                }
                if (CurrentInfo.Records == null || CurrentInfo.Records.Count <= 1 && (CurrentInfo.Records.Count != 1 || CurrentInfo.Records.FirstOrDefault().BillNo.Length <= 0))
                {
                    AppSetting appSetting = AppSetting.LoadData();
                    if (!appSetting.PaymentrecordNotWarnAgain)
                    {
                        Action<bool> attachAction = new Action<bool>(SaveSetting);
                        if (MessageDialogView.ShowMemoryDialog(SelfView, "记录付款信息时填写订单信息，后续就可查询到已付和未付记录，确认不填写订单信息吗？", "不再提醒", attachAction) == MessageDialogResult.No)
                        {
                            return;
                        }
                    }
                }
                if (CurrentInfo.Invoices != null && CurrentInfo.Invoices.Count > 1&& (CurrentInfo.InvoiceAmount == null || CurrentInfo.InvoiceAmount == 0))
                {
                    MessageDialogView.ShowDialog(SelfView, "请至少填写1个“发票金额”！", MessageDialogButton.OK, MessageDialogImage.Information);
                    return;
                }
                if (Records != null)
                {
                    if (!(Records.Count == 1 && string.IsNullOrEmpty(Records.First().BillNo)))
                    {
                        if (Math.Round((CurrentInfo.Amount ?? 0), 2) != (decimal)Math.Round(CurrentInfo.PreviewAmount ?? 0, 2))
                        {
                            MessageDialogView.ShowDialog(SelfView, "“付款金额”和“本期单据付款总金额”不一致，请核对一致后提交。", MessageDialogButton.OK, MessageDialogImage.Information);
                            return;
                        }
                    }
                }
                if (Math.Round((CurrentInfo.Amount ?? 0), 2) != (decimal)Math.Round(CurrentInfo.InvoiceAmount ?? 0, 2))
                {
                    if (CurrentInfo.Invoices.Count > 1 || (CurrentInfo.Invoices.Count == 1 && !InvoicesIsNull(CurrentInfo.Invoices.FirstOrDefault())))
                    {
                        if (MessageDialogView.ShowDialog(SelfView, "“付款金额”和“发票总金额”不一致，是否继续提交？", MessageDialogButton.YesNo, MessageDialogImage.Information) == MessageDialogResult.No)
                        {
                            return;
                        }
                    }
                }
                base.Save();
                _paymentrecordInfoService.Save(_currentInfo);
            }
            MessageDialogView.ShowSuccess(SelfView, "批量从采购订单生成付款单成功！", null);
        }

        /// <summary>
        /// Copies the chosen supplier's identity and bank fields onto the record and fills blank
        /// fields from that supplier's latest record. It then loads the supplier's contacts,
        /// selects the main contact or, failing that, the first contact whose name differs from the
        /// literal in the code, and applies the supplier defaults and that contact's properties.
        /// </summary>
        public override void ReplaceSupInfo(object sender, SelectionCompletedEventArgs e)
        {
            OriginAutoCompleteBox textBox = sender as OriginAutoCompleteBox;
            if (textBox == null)
            {
                return;
            }
            SupplierInfo supInfo = e.SelectedItem as SupplierInfo;
            if (supInfo == null)
            {
                return;
            }
            _currentInfo.SupplierInfo = supInfo;
            _currentInfo.SupplierName = supInfo.SupplierName;
            _currentInfo.BankAccount = supInfo.BankAccount;
            _currentInfo.OpeningBank = supInfo.OpeningBank;
            _currentInfo.FK_SUPPLIER_NO = supInfo.SupplierNo;
            _currentInfo.SupplierCustomNo = supInfo.SupplierCustomNo;
            this.LoadLastestInfo(supInfo.SupplierName);
            var theSupplierInfoService = ClassFactory.GetInstance<ISupplierInfoService>();
            this.ContactersDataSource = new ObservableCollection<ContacterInfo>(theSupplierInfoService.getMainContacterInfos(_currentInfo.SupplierInfo.Id, true));
            var defaultOrFisrtInfo = (ContactersDataSource.FirstOrDefault(c => c.IsMain)) ?? (ContactersDataSource.FirstOrDefault(x => x.ContacterName != "无"));
            this.ContactersSelected = defaultOrFisrtInfo;
            this.LoadSupplierDefault(supInfo);
            this.LoadContacterProperties(defaultOrFisrtInfo);
        }

    }
}
