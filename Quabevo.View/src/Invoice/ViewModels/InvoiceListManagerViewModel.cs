/*
 * Drives the invoice list screen: invoice records from the shared ListDataFactory are held in
 * _infos and shown through the base class's collection view, where they are filtered, sorted,
 * counted and totalled. OnInitialize subscribes to the factory's invoice data event and loads the
 * first batch. It then compares the loaded count with InvoiceService's total row count to decide
 * whether ListCount can be set yet. Later LoadData events reload on the UI thread. FilterInfos
 * takes a snapshot of the search fields and validates the amount range; FilterItem is the
 * per-invoice test against that snapshot. The remaining methods open read, modify, supplier and
 * purchase-order dialogs, and delete with a confirmation that depends on whether payment records
 * reference the invoice.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.Data.Service.Interface;
using Quabevo.Module.Bill.Base;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Interface;
using Quabevo.View.Interface.Invoice;
using Quabevo.View.Interface.Paymentrecord;
using Quabevo.View.Interface.PurchaseOrderBill;
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Invoice.ViewModels
{
    /// <summary>
    /// 发票记录管理界面viewmodel
    /// </summary>
    internal class InvoiceListManagerViewModel : BillListManagerViewModel<Data.Entity.InvoiceBillInfo, IInvoiceDetailViewModel>, IInvoiceListManagerViewModel
    {
        #region constructor and properties
        /// <summary>
        /// 公共service
        /// </summary>
        private readonly ICommonParamService CommonParamService;
        /// <summary>
        /// 发票记录Service
        /// </summary>
        private readonly IInvoiceService InvoiceService;

        /// <summary>
        /// 付款记录Service
        /// </summary>
        private readonly IPaymentrecordInfoService PaymentrecordInfoService;

        /// <summary>
        /// 订货单service
        /// </summary>
        private readonly IPurchaseOrderService PurchaseOrderService;

        /// <summary>
        /// 供应商
        /// </summary>
        private readonly ISupplierInfoService SupplierInfoService;

        /// <summary>
        /// 发票信息列表
        /// </summary>
        private List<BillRecordInfoOfInvoice> _invoiceBillInfos;

        /// <summary>
        /// 发票类型
        /// </summary>
        private Dictionary<string, string> _invoiceTypes;

        /// <summary>
        /// 发票信息集合
        /// </summary>
        private ICollectionView _invoicesCollectionView;

        /// <summary>
        /// The _child view.
        /// </summary>
        protected ChildWindow _childView;

        /// <summary>
        /// Initializes a new instance of the <see cref="InvoiceListManagerViewModel"/> class.
        /// </summary>
        public InvoiceListManagerViewModel(IInvoiceService _invoiceService, ISupplierInfoService _supplierInfoService,
            IPurchaseOrderService _purchaseOrderService, ICommonParamService _commonParamService, IPaymentrecordInfoService _paymentrecordInfoService)
        {
            InvoiceService = _invoiceService;
            SupplierInfoService = _supplierInfoService;
            PurchaseOrderService = _purchaseOrderService;
            CommonParamService = _commonParamService;
            PaymentrecordInfoService = _paymentrecordInfoService;
            this.DisplayName = "发票管理";
        }



        /// <summary>
        /// Gets or sets the invoice info collection view.
        /// </summary>
        public virtual ICollectionView InvoicesCollectionView
        {
            get
            {
                return _invoicesCollectionView;
            }

            set
            {
                _invoicesCollectionView = value;
                // Raising the change notification lets bound controls rebind when the whole view
                // is replaced, as Delete does.
                this.NotifyOfPropertyChange(() => this.InvoicesCollectionView);
            }
        }
        /// <summary>
        /// Gets or sets the invoice types.
        /// </summary>
        public Dictionary<string, string> InvoiceTypes
        {
            get
            {
                return _invoiceTypes;
            }
            set
            {
                _invoiceTypes = value;
                this.NotifyOfPropertyChange(() => this.InvoiceTypes);
            }
        }
        #endregion
        /// <summary>
        /// 重载容器viewmodel接口
        /// </summary>
        public override IContainerManagerViewModel ContainerViewModel
        {
            get
            {
                // Resolved through ClassFactory on every read; nothing is cached in this class.
                return ClassFactory.GetInstance<IContainerPaymentrecordManagerViewModel>();
            }
        }
        /// <summary>
        /// 刷新数据
        /// </summary>
        public override void RefreshData()
        {
            // The view is refreshed first. The type list is then cut to the single "全部" entry, and
            // the InvoiceType search value is cleared to the empty key, so the selection still
            // names an existing entry before the base refresh runs.
            this.RefreshInfoCollectionView();
            this.IsClearFilter = true;
            InvoiceTypes = new Dictionary<string, string> {{"", "全部"}};
            SetSearchValue("InvoiceType", string.Empty);
            base.RefreshData();
        }

        /// <summary>
        /// Gets TotalAmount.
        /// </summary>
        public decimal? TotalAmount
        {
            // Sums every loaded invoice, not only the filtered ones. Sum over decimal? skips
            // nulls, so amounts 100, null and 50 give 150. An empty list gives 0, and a null
            // _infos gives null.
            get { return _infos == null ? default(decimal?) : _infos.Sum(r => r.Amount); }
        }

        #region override common methods
        /// <summary>
        /// overrides notifyAll
        /// </summary>
        public override void NotifyAll()
        {
            // The total row count is re-read from the service on each call. ListCount only follows
            // it when loading has finished; during paged loading SetListCount updates it instead.
            InfosCount = InvoiceService.GetRowCount(false);
            if (!isloading)
                ListCount = InfosCount;
            this.NotifyOfPropertyChange(() => TotalAmount);
            base.NotifyAll();
        }
        #endregion

        /// <summary>
        /// Initializes the invoice types.保证查询条件的所有条件都在管理界面显示,同时不会出现相同的比方全部
        /// </summary>
        public void InitInvoiceTypes()
        {
            // The current selection is read before the dictionary is rebuilt, so it can be handed
            // back to ResetSearchCondition together with the new keys.
            string currentSearchInvoiceType = GetUsingSearchValue("InvoiceType");
            _invoiceTypes = new Dictionary<string, string>();
            var types = CommonParamService.GetList().Where(x => x.ParamType == CommonParamType.InvoiceType.ToString()).OrderBy(x => x.OrderNo).ToList();
            // The empty key stands for "全部". Dictionary.Add throws on a duplicate key, so two
            // InvoiceType rows with the same ParamName, or one named with an empty string,
            // make this method throw.
            _invoiceTypes.Add("", "全部");
            foreach (var commonParam in types)
            {
                // Each parameter's ParamName is both the key and the display text, and FilterItem
                // matches invoices against that key.
                _invoiceTypes.Add(commonParam.ParamName, commonParam.ParamName);
            }
            NotifyOfPropertyChange(() => InvoiceTypes);
            // ResetSearchCondition gets the previously selected type and the rebuilt dictionary
            // under the "InvoiceType" search key.
            ResetSearchCondition(currentSearchInvoiceType, _invoiceTypes, "InvoiceType");
        }

        /// <summary>
        /// Items the select changaged.
        /// </summary>
        public void ItemSelectChanaged()
        {
            // Runs on each selection change and reloads the selected invoice's bill lines and
            // attachments from the service every time, so the detail pane reflects current data.
            // With no current item, nothing is loaded.
            if (_infoCollectionView.CurrentItem == null)
                return;
            var billInfo = _infoCollectionView.CurrentItem as Data.Entity.InvoiceBillInfo;
            // Bill lines are ordered by BillNo descending. FilterItem uses the same ordering when
            // it loads them for the CustomBillNo filter.
            billInfo.BillInfoOfInvoices = InvoiceService.GetBillRecordInfoOfInvoicesByBillNo(billInfo.BillNo).OrderByDescending(x => x.BillNo).ToList();
            billInfo.AttachmentInfos = InvoiceService.GetAttachmentInfoByBillNo(billInfo.BillNo);
            NotifyOfPropertyChange(()=>billInfo.BillInfoOfInvoices);
            NotifyOfPropertyChange(() => billInfo.AttachmentInfos);

        }

        /// <summary>
        /// 刷新发票记录.
        /// </summary>
        public void RefreshInfoCollectionView()
        {
            // After this line _infos is never null, because a missing factory list is replaced by
            // an empty one.
            _infos = ListDataFactory.GetInstance().InvoiceBillInfos ?? new List<Data.Entity.InvoiceBillInfo>();

            if (InfoCollectionView == null)
            {
                // The view is created only once, sorted by BillNo descending. On later calls only
                // Refresh runs, which re-applies filter and sort to the source the view was first
                // built on.
                InitInfoCollectionView(_infos, "BillNo", ListSortDirection.Descending);
            }
            if (InfoCollectionView != null)
            {
                InfoCollectionView.Refresh();
            }
        }

        /// <summary>
        /// ReceiveDate, not any other date on the invoice, is what this override returns for the
        /// base list's date comparison.
        /// </summary>
        protected override DateTime FilterCompareDate(InvoiceBillInfo info)
        {
            return info.ReceiveDate;
        }

        /// <summary>
        /// overrides initialize
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            var handler = ListDataFactory.GetInstance();
            // The handler handles the factory's RefreshData and LoadData notifications.
            handler.InvoiceBillInfoDataLoaded += InvoiceListManagerViewModel_InvoiceDataLoaded;

            _infos = ListDataFactory.GetInstance().UILoadInvoiceBillInfos(LoadType.Me);
            // No sort property is given here; the InvoiceNo ascending sort is added at the end of
            // this method.
            InitInfoCollectionView(_infos, null, ListSortDirection.Descending);
            
            InfosCount = InvoiceService.GetRowCount(false);

            // Loading counts as finished when the total fits in the first batch or every row is
            // already loaded. With InvoiceFirstLoadCount 200: 150 rows finishes here, while 500
            // rows with 200 loaded leaves isloading and ListCount untouched. NotifyAll then keeps
            // ListCount unchanged until SetListCount updates it.
            if (InfosCount <= AppSetting.LoadData().InvoiceFirstLoadCount || _infos.Count == InfosCount)
            {
                ListCount = InfosCount;
                isloading = false;
            }
            base.OnInitialize();

            InfoCollectionView.SortDescriptions.Add(new SortDescription("InvoiceNo", ListSortDirection.Ascending));
        }

        public void InvoiceListManagerViewModel_InvoiceDataLoaded(object sender, DataRoutedEventArgs e)
        {
            if (e.DataRoutedType == DataRoutedType.RefreshData)
            {
                // A RefreshData event only re-applies filter and sort to the items already loaded.
                InfoCollectionView.Refresh();
            }

            if (e.DataRoutedType == DataRoutedType.LoadData)
            {
                // A LoadData event is marshalled to the UI thread because it changes the cursor
                // and the bound collection. The wait cursor is always cleared in finally, and any
                // exception from the reload is swallowed.
                UIThread.Invoke(() =>
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    try
                    {
                        // The returned list is discarded. RefreshInfoCollectionView then takes the
                        // list from the factory's InvoiceBillInfos.
                        ListDataFactory.GetInstance().UILoadInvoiceBillInfos(LoadType.Me);
                        RefreshInfoCollectionView();
                        SetListCount();
                    }
                    catch
                    {
                        //ignore it
                    }
                    finally
                    {
                        Mouse.OverrideCursor = null;
                    }
                });
            }
        }

        #region public methods
        /// <summary>
        /// overrides read(go to detail)
        /// </summary>
        public override void Read()
        {
            // Read, Modify and Delete all act on GetCurrentInfo and do nothing when no invoice is
            // current.
            var invoiceInfo = GetCurrentInfo();

            if (invoiceInfo == null)
                return;

            ViewManager.ShowDetail<IReadInvoiceDetailViewModel>(
                DetailViewModelMode.ReadOnly,
                invoiceInfo);
        }

        /// <summary>
        /// 查看采购合同详情
        /// </summary>
        /// <param name="info">发票信息</param>
        public void ShowOrderInfo(BillRecordInfoOfInvoice info)
        {
            // The line's BillNo is the key used to look up the purchase order, so a null line or
            // an empty BillNo opens nothing.
            if (info == null)
                return;
            if (string.IsNullOrEmpty(info.BillNo))
                return;
            var orderInfo = PurchaseOrderService.GetPurchaseOrderBillInfo(info.BillNo);

            ViewManager.ShowDetailDialog<IOnlyReadPurchaseOrderBillDetailViewModel>(
                DetailViewModelMode.ReadOnly, orderInfo);
        }

        /// <summary>
        /// overrides modify(go to detail)
        /// </summary>
        public override void Modify()
        {
            var billinfo = GetCurrentInfo();
            if (billinfo == null)
            {
                return;
            }

            // The warning appears only when payment records reference this invoice. Cancel aborts,
            // and OK opens the editable detail view.
            if (PaymentrecordInfoService.HasInvoice(billinfo.BillNo))
            {
                if (MessageDialogView.ShowWarning(SelfView, "该发票已被付款记录关联，修改后付款记录不会同步更新。",
                       MessageDialogButton.OKCancel) == MessageDialogResult.Cancel) return;
            }
            ViewManager.ShowDetail<IInvoiceDetailViewModel>(
                DetailViewModelMode.Modify,
                billinfo);
        }

        /// <summary>
        /// overrides delete
        /// </summary>
        public override void Delete()
        {
            var invoice = GetCurrentInfo();
            if (invoice == null)
            {
                return;
            }

            // One of two confirmations is shown, depending on whether payment records reference
            // the invoice. Cancel on either leaves everything unchanged.
            if (PaymentrecordInfoService.HasInvoice(invoice.BillNo))
            {
                if (MessageDialogView.ShowWarning(SelfView, "该发票已被付款记录关联，删除会同步清空付款记录中的该发票信息。确定要删除吗？",
                        MessageDialogButton.OKCancel) == MessageDialogResult.Cancel) return;
            }
            else
                if (MessageDialogView.ShowWarning(SelfView, "确定要删除吗？删除之后不能再恢复！", MessageDialogButton.OKCancel) ==
                    MessageDialogResult.Cancel) return;
            // After the base delete, the invoice is saved through InvoiceService. The factory's
            // payment record list is then refreshed, InvoicesCollectionView is rebuilt from all
            // invoice bill lines, and NotifyAll re-reads the row count and total. Only after all
            // that does the success popup appear.
            base.Delete();
            InvoiceService.Save(invoice);
            ListDataFactory.GetInstance().Refreshpaymentrecords(true);
            InvoicesCollectionView = CollectionViewSource.GetDefaultView(InvoiceService.GetBillRecordInfoOfInvoices());
            NotifyAll();
            MessagePopUpPanel.Show("Message_DeleteSuccessfully");

        }

        /// <summary>
        /// overrides new (go to detail)
        /// </summary>
        public override void New()
        {
        }

        /// <summary>
        /// overrides readsupplier (go to supplier detail)
        /// </summary>
        /// <param name="currentInfo">The current info.</param>
        public override void ReadSupplier(InvoiceBillInfo currentInfo)
        {
            if (currentInfo == null)
            {
                return;
            }
            // The supplier is looked up by FK_SUPPLIER_NO on every call and overwrites any
            // SupplierInfo already attached to the invoice.
            currentInfo.SupplierInfo = SupplierInfoService.GetSupplierBySupplierNo(currentInfo.FK_SUPPLIER_NO);
            // Nothing is shown when the supplier lookup finds no match.
            if (currentInfo.SupplierInfo == null)
                return;
            // The main contacts are attached to the supplier before the read-only supplier dialog
            // opens, so the dialog receives them with the supplier.
            currentInfo.SupplierInfo.ContacterInfos = SupplierInfoService.getMainContacterInfos(currentInfo.SupplierInfo.Id, false).ToList();
            ViewManager.ShowDetailDialog<IOnlyReadSupplierDetailViewModel>(DetailViewModelMode.ReadOnly,
                currentInfo.SupplierInfo);
        }

        /// <summary>
        /// 按条件过滤列表
        /// </summary>
        public override void FilterInfos(KeyEventArgs e = null)
        {
            // FilterItem reads UsingSearchList, not SearchList, so the values it uses are the ones
            // copied at this point.
            UsingSearchList = SearchList.ToDictionary(
                searchItem => searchItem.Key,
                searchItem => searchItem.Value);

            if (GetUsingSearchValue("AmountStart").IsNotNullOrEmpty() && GetUsingSearchValue("AmountEnd").IsNotNullOrEmpty())
            {
                // Invalid text in either amount box shows a warning.
                double AmountStart, AmountEnd;
                // The non-short-circuit & makes both TryParse calls run. For example, "10" and "5"
                // parse, but the start is greater than the end, so the warning is shown. When only
                // one bound is filled in, no check is made here.
                bool parsed = Double.TryParse(SearchList["AmountStart"], out AmountStart) & Double.TryParse(SearchList["AmountEnd"], out AmountEnd);
                // An invalid or reversed range stops before filtering, so the list keeps its previous filter.
                if (!parsed || AmountStart > AmountEnd)
                {
                    MessageDialogView.ShowWarning(SelfView, "请输入正确的金额查询范围！", MessageDialogButton.OK);
                    return;
                }
            }
            base.FilterInfos(e);
        }
        /// <summary>
        /// 过滤列表项
        /// </summary>
        /// <param name="info">Bill info</param>
        /// <returns>是否通过</returns>
        public override bool FilterItem(BillInfo info)
        {
            // Items that are not InvoiceBillInfo never pass the filter.
            var invoiceInfo = info as InvoiceBillInfo;
            if (invoiceInfo == null)
                return false;
            // An invoice passes the keyword test when the keyword equals InvoiceNo exactly
            // (case-sensitive), or appears case-insensitively in SupplierName or in the supplier's
            // SupplierCustomNo. For example, "abc" passes "ABC Trading".
            if (GetUsingSearchValue("KeyWords").IsNotNullOrEmpty() && (GetUsingSearchValue("KeyWords") != invoiceInfo.InvoiceNo && !invoiceInfo.SupplierName.ToLower().Contains(GetUsingSearchValue("KeyWords").ToLower())))
            {
                if (invoiceInfo.SupplierInfo == null || invoiceInfo.SupplierInfo.SupplierCustomNo == null || !invoiceInfo.SupplierInfo.SupplierCustomNo.ToLower().Contains(GetUsingSearchValue("KeyWords").ToLower()))
                    return false;
            }
            // Only the date parts are compared, so both ends are inclusive. DateStart 2024-01-05
            // still keeps an invoice received at 23:00 on that day.
            if (GetUsingSearchValue("DateStart").IsNotNullOrEmpty() &&
                (invoiceInfo.ReceiveDate.Date < DateTime.Parse(GetUsingSearchValue("DateStart")).Date))
                return false;
            if (GetUsingSearchValue("DateEnd").IsNotNullOrEmpty() &&
                (invoiceInfo.ReceiveDate.Date > DateTime.Parse(GetUsingSearchValue("DateEnd")).Date))
                return false;
            // Invoices with no Amount pass both amount bounds. With bounds 100 and 200, an amount
            // of 150 passes and 250 fails.
            if (invoiceInfo.Amount.HasValue)
            {
                if (GetUsingSearchValue("AmountStart").IsNotNullOrEmpty())
                {
                    double tempAmount;
                    // If TryParse fails, tempAmount is 0, so the bound is treated as 0.
                    Double.TryParse(GetUsingSearchValue("AmountStart"), out tempAmount);
                    if (invoiceInfo.Amount.GetValueOrDefault() < (decimal)tempAmount)
                        return false;
                }
                if (GetUsingSearchValue("AmountEnd").IsNotNullOrEmpty())
                {
                    double tempAmount;
                    Double.TryParse(GetUsingSearchValue("AmountEnd"), out tempAmount);
                    if (invoiceInfo.Amount.GetValueOrDefault() > (decimal)tempAmount)
                        return false;
                }
            }
            if (GetUsingSearchValue("CustomBillNo").IsNotNullOrEmpty())
            {
                // BillInfoOfInvoices is loaded here for invoices not yet selected; a line with a
                // null CustomBillNo never matches.
                if (invoiceInfo.BillInfoOfInvoices == null)
                    invoiceInfo.BillInfoOfInvoices = InvoiceService.GetBillRecordInfoOfInvoicesByBillNo(invoiceInfo.BillNo).OrderByDescending(x => x.BillNo).ToList();
                // Matching is a case-insensitive substring test against any bill line. For
                // example, "po1" matches a line "PO123".
                IEnumerable<BillRecordInfoOfInvoice> result =
                    invoiceInfo.BillInfoOfInvoices.Where(item => item.CustomBillNo != null && item.CustomBillNo.ToLower().Contains(GetUsingSearchValue("CustomBillNo").ToLower()));
                if (!result.Any())
                    return false;
            }

            if (GetUsingSearchValue("InvoiceType").IsNotNullOrEmpty())
            {
                // The type test is a case-insensitive substring test, not equality, so "vat"
                // matches "VAT special". Invoices with an empty type fail whenever a type is
                // selected.
                if (invoiceInfo.InvoiceType.IsNullOrEmpty() || !invoiceInfo.InvoiceType.ToLower().Contains(GetUsingSearchValue("InvoiceType").ToLower()))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Holds the window that CloseChildView closes, so ChildViewLoaded must run before
        /// CloseChildView.
        /// </summary>
        public virtual void ChildViewLoaded(ChildWindow childWindow)
        {
            _childView = childWindow;
        }

        public virtual void CloseChildView()
        {
            _childView.WindowState = ChildViewState.Closed;
        }

        /// <summary>
        /// Explicit interface implementation; reads and writes go to the base class's InfosCount.
        /// </summary>
        int IInvoiceListManagerViewModel.InfosCount
        {
            get
            {
                return InfosCount;
            }
            set
            {
                InfosCount = value;
            }
        }
        #endregion
    }
}
