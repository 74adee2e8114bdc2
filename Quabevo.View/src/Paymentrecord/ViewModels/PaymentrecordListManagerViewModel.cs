/*
 * Runs the payment-record list screen: it loads this user's payment bills from the shared
 * ListDataFactory, shows them in a collection view, and narrows that view with search values for
 * supplier, amount range, date range, invoice status and supplier invoice number. OnInitialize
 * subscribes to the factory's PaymentrecordDataLoaded event, so later reloads come back through
 * the callback and RefreshInfoCollectionView, which rereads the factory's list. FilterInfos copies
 * the screen's SearchList into UsingSearchList before the base filter runs, and FilterItem reads
 * only that copy. Selecting a row fetches its payment lines, invoices and attachments on demand,
 * and the command methods open detail views or dialogs through ViewManager.
 */
using System;
using System.Windows;
using Quabevo.Module.Bill.Base;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Service;
using Quabevo.Data.Entity;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Core.WPF.Infrastructure;
using System.ComponentModel;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface;
using Quabevo.View.Interface.Paymentrecord;
using Quabevo.View.Interface.PurchaseOrderBill;
using System.Windows.Input;
using Quabevo.Core.WPF.Common.Threads;
using System.Linq;
using System.Collections.Generic;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Core.WPF.Common;
using Quabevo.Special.Theme.Views;

namespace Quabevo.View.Paymentrecord.ViewModels
{
    public class PaymentrecordListManagerViewModel: BillListManagerViewModel<PaymentrecordInfo, IPaymentrecordDetailViewModel>
                                                                                            , IPaymentrecordListManagerViewModel
    {
        #region 成员变量
        //发票状态
        private Dictionary<string, string> _invoiceStatus;
        //付款单
        protected IPaymentrecordInfoService _paymentrecordInfoService;
        //采购单
        protected IPurchaseOrderService _purchaseOrderService;
        //订单数据合集表
        private ICollectionView _recordsCollectionView;
        //供应商
        protected ISupplierInfoService _supplierInfoService;
        //详情childview
        protected ChildWindow _childView;
        #endregion

        #region 属性

        public Dictionary<string, string> InvoiceStatus
        {
            get { return _invoiceStatus; }
            set
            {
                _invoiceStatus = value;
                NotifyOfPropertyChange(() => InvoiceStatus);
            }
        }

        /// <summary>
        /// Virtual so a derived list screen can supply its own view; this class itself filters and
        /// refreshes through the base InfoCollectionView.
        /// </summary>
        public virtual ICollectionView RecordsCollectionView
        {
            get { return _recordsCollectionView; }
            set
            {
                _recordsCollectionView = value;
                NotifyOfPropertyChange(() => RecordsCollectionView);
            }
        }
        /// <summary>
        /// 父视图
        /// </summary>
        public override IContainerManagerViewModel ContainerViewModel
        {
            // Resolved from ClassFactory on every get, so the container is not stored on this view
            // model.
            get 
            {
                return ClassFactory.GetInstance<IContainerPaymentrecordManagerViewModel>();
            }
        }
        #endregion

        #region 构造方法
        /// <summary>
        /// The three services are kept for on-demand lookups: payment lines and attachments on
        /// selection, suppliers in ReadSupplier and FilterItem, and purchase orders in ReadOrder
        /// and ShowOrderInfo.
        /// </summary>
        public PaymentrecordListManagerViewModel(
            IPaymentrecordInfoService paymentrecordInfoService,
            ISupplierInfoService supplierInfoService,
            IPurchaseOrderService purchaseOrderService)
        {
            this._paymentrecordInfoService = paymentrecordInfoService;
            this._supplierInfoService = supplierInfoService;
            this._purchaseOrderService = purchaseOrderService;
            this.DisplayName = "付款管理";
        }
        #endregion

        #region 方法
        protected override void OnInitialize()
        {
            // The handler is attached before the first load, so a LoadData or RefreshData event
            // raised by the factory after this point reaches this screen.
            base.OnInitialize();
            //加载单据列表
            ListDataFactory listdataFactory = ListDataFactory.GetInstance();
            //注册订单数据加载完成事件
            listdataFactory.PaymentrecordDataLoaded += new DataRoutedEventHandler(PaymentrecordListManagerViewModel_PaymentrecordDataLoaded);
            //获取付款单数据
            _infos = ListDataFactory.GetInstance().UILoadPaymentBillInfos(LoadType.Me);
            //显示付款单列表
            this.InitInfoCollectionView(_infos, null, ListSortDirection.Descending);

            // InfosCount becomes the total row count from the service, while _infos may hold only
            // a first batch. Loading counts as finished when the total fits in the configured
            // first-load count or every row is already here; for example, 50 rows with a
            // first-load count of 100 sets ListCount to 50 and clears isloading.
            this.InfosCount = _paymentrecordInfoService.GetRowCount();
            if (this.InfosCount <= AppSetting.LoadData().PaymentFirstLoadCount || _infos.Count == this.InfosCount)
            {
                this.ListCount = this.InfosCount;
                this.isloading = false;
            }
            //查询条件 发票状态
            InvoiceStatus = new Dictionary<string, string>
            {
                { "全部", "" },
                { "发票金额>付款金额","发票金额>付款金额"},
                { "发票金额=付款金额","发票金额=付款金额"},
                { "发票金额<付款金额","发票金额<付款金额"},
            };
            // Starts the invoice-status search value out empty, matching the first entry.
            SetSearchValue("InvoiceStatus", "");
        }



        /// <summary>
        /// The getter always returns the fixed title, whatever was passed to the setter; the setter
        /// still forwards the value to the base.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return "付款管理";
            }
            set
            {
                base.DisplayName = value;
            }
        }

        /// <summary>
        /// 选中当前项变化事件
        /// </summary>
        public void ItemSelectChanaged()
        {
            // With no row selected there is nothing to load.
            if (_infoCollectionView.CurrentItem == null) return;
            //设置当前行的Records
            PaymentrecordInfo BillInfo = _infoCollectionView.CurrentItem as PaymentrecordInfo;
            // Payment lines, invoices and attachments are fetched by BillNo every time the
            // selection changes and replace whatever the row held before, so the selected row
            // always shows the service's current data.
            BillInfo.Records = _paymentrecordInfoService.GetRecordInfoOfPaymentsByBillNo(BillInfo.BillNo);
            BillInfo.Invoices = _paymentrecordInfoService.GetInvoiceInfoOfPaymentByBillNo(BillInfo.BillNo);
            BillInfo.AttachmentInfos = _paymentrecordInfoService.GetAttachmentInfoByBillNo(BillInfo.BillNo);
            NotifyOfPropertyChange(() => BillInfo.Records);
            NotifyOfPropertyChange(() => BillInfo.AttachmentInfos);
            NotifyOfPropertyChange(() => BillInfo.Invoices);
        }

        /// <summary>
        /// 点击刷新按钮时，刷新单据列表
        /// </summary>
        public override void RefreshData()
        {
            // The collection view is rebuilt from the factory before the base refresh runs, and
            // IsClearFilter is set on the way.
            RefreshInfoCollectionView();
            this.IsClearFilter = true;
            base.RefreshData();
        }

        //合计
        public decimal? TotalAmount
        {
            // Returns null before any data is loaded. Otherwise it sums Amount over every loaded
            // row, not only the rows that pass the filter; null amounts are skipped, and an empty
            // list gives 0.
            get
            {
                if (_infos == null)
                {
                    return null;
                }
                return _infos.Sum(r => r.Amount);
            }
        }

        public override void NotifyAll()
        {
            if (_infos == null)
            {
                return;
            }
            // InfosCount follows the loaded row count. ListCount follows it only once loading is
            // finished, so while batches are still arriving the list keeps the total set in
            // OnInitialize.
            this.InfosCount = _infos.Count;
            if (!isloading)
            {
                this.ListCount = InfosCount;
            }
            // TotalAmount has no backing field, so the view only picks up a new sum through this
            // notification.
            NotifyOfPropertyChange(() => TotalAmount);
            base.NotifyAll();
        }
        #endregion

        #region 事件回调
        public void PaymentrecordListManagerViewModel_PaymentrecordDataLoaded(object sender, DataRoutedEventArgs e)
        {
            // RefreshData only re-runs the current filter and sort over the rows already loaded.
            if (e.DataRoutedType == DataRoutedType.RefreshData)
            {
                //移除后刷新界面
                InfoCollectionView.Refresh();
            }
            // LoadData reloads from the factory on the UI thread. The wait cursor is cleared in
            // finally, so it is reset even when the reload throws.
            if (e.DataRoutedType == DataRoutedType.LoadData)
            {
                //新增后刷新界面
                UIThread.Invoke(() =>
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    try
                    {
                        // The returned list is not used here; RefreshInfoCollectionView rereads
                        // the factory's PaymentrecordInfos on the next line.
                        ListDataFactory.GetInstance().UILoadPaymentBillInfos(LoadType.Me);
                        RefreshInfoCollectionView();
                        SetListCount();
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        Mouse.OverrideCursor = null;
                    }
                });
            }
        }
        #endregion

        #region 公用方法
        public void RefreshInfoCollectionView()
        {
            //重新绑定数据源
            _infos = ListDataFactory.GetInstance().PaymentrecordInfos ?? new List<PaymentrecordInfo>();
            if (InfoCollectionView == null)
            {
                // Only on first use is a view built, sorted by BillNo descending; it is refreshed
                // straight afterwards in the same call.
                this.InitInfoCollectionView(_infos, "BillNo", ListSortDirection.Descending);
            }
            if (InfoCollectionView != null)
            {
                InfoCollectionView.Refresh();
            }
        }

        /// <summary>
        /// 修改记录集
        /// </summary>
        /// <param name="paymentrecordInfos">要更改的记录集</param>
        public void ModifyInfos(IList<PaymentrecordInfo> paymentrecordInfos)
        {
            //验证更改记录集
            if (paymentrecordInfos == null || !paymentrecordInfos.Any())
            {
                return;
            }

            UnitTransactionScope.BeginRequiredScope(() =>
            {
                foreach (PaymentrecordInfo info in paymentrecordInfos)
                {
                }
            });
        }
        #endregion

        #region 操作
        /// <summary>
        /// 修改
        /// </summary>
        public override void Modify()
        {
            // Every command that acts on one row first returns quietly when no row is current.
            PaymentrecordInfo currentInfo = GetCurrentInfo();
            if (currentInfo == null)
            {
                return;
            }
            //根据所需要传递的值类型，返回对象类型来显示不同的界面，通过多态实现界面动态化。
            ViewManager.ShowDetail<IPaymentrecordDetailViewModel>(DetailViewModelMode.Modify, currentInfo); //默认弹出第一个视图
        }
        /// <summary>
        /// 新增
        /// </summary>
        public override void New()
        {
            //通过多态实现界面动态化。
            ViewManager.ShowDetail<IPaymentrecordDetailViewModel>(DetailViewModelMode.New, null); //默认弹出第一个视图
        }
        /// <summary>
        /// 删除
        /// </summary>
        public override void Delete()
        {

            PaymentrecordInfo currentInfo = GetCurrentInfo();
            if (currentInfo == null)
            {
                return;
            }
            // Only Cancel stops the delete; OK goes on to the base delete.
            var dialogResult = MessageDialogView.ShowWarning(SelfView, "确定要删除吗？删除之后不能再恢复！", MessageDialogButton.OKCancel);
            if (dialogResult == MessageDialogResult.Cancel)
            {
                return;
            }
            base.Delete();

            // After the base delete, the same record is passed to the service's Save, and the
            // success message shows once Save returns.
            _paymentrecordInfoService.Save(currentInfo);
            //删除成功，弹出提示窗口
            this.MessagePopUpPanel.Show("Message_DeleteSuccessfully");
        }

        /// <summary>
        /// 只读打开
        /// </summary>
        public override void Read()
        {
            PaymentrecordInfo currentInfo = GetCurrentInfo();
            if (currentInfo == null)
            {
                return;
            }
            // Uses a separate read-only interface rather than the editable detail view model.
            ViewManager.ShowDetail<IReadPaymentrecordDetailViewModel>(DetailViewModelMode.ReadOnly, currentInfo);
        }
        /// <summary>
        /// 加载供应商只读视图
        /// </summary>
        /// <param name="currentInfo"></param>
        public override void ReadSupplier(PaymentrecordInfo currentInfo)
        {
            if (currentInfo == null)
            {
                return;
            }
            // The supplier is looked up by the row's FK_SUPPLIER_NO and stored on the row,
            // replacing any supplier it held before.
            currentInfo.SupplierInfo = _supplierInfoService.GetSupplierBySupplierNo(currentInfo.FK_SUPPLIER_NO);
            // Nothing is shown when the supplier lookup finds no match.
            if (currentInfo.SupplierInfo == null)
                return;
            //获取供应商主联系人
            currentInfo.SupplierInfo.ContacterInfos = _supplierInfoService.getMainContacterInfos(currentInfo.SupplierInfo.Id).ToList();
            // Opened with ShowDetailDialog rather than ShowDetail, unlike the bill's own detail
            // views.
            ViewManager.ShowDetailDialog<IOnlyReadSupplierDetailViewModel>(DetailViewModelMode.ReadOnly, currentInfo.SupplierInfo);
        }

        /// <summary>
        /// 只读详情页面
        /// </summary>
        /// <param name="currentInfo"></param>
        public void ReadOrder(RecordInfoOfPayment currentInfo)
        {
            if (currentInfo == null)
            {
                return;
            }
            
            // The payment line's BillNo is used as the purchase order number for the lookup.
            PurchaseOrderBillInfo purchaseOrderBillInfo = _purchaseOrderService.GetPurchaseOrderBillInfo(currentInfo.BillNo);
            ViewManager.ShowDetailDialog<IOnlyReadPurchaseOrderBillDetailViewModel>(DetailViewModelMode.ReadOnly, purchaseOrderBillInfo);
        }

        public void ShowOrderInfo(RecordInfoOfPayment payment)
        {
            // Does the same as ReadOrder, but also returns when the line has no BillNo.
            if (payment == null || String.IsNullOrEmpty(payment.BillNo))
            {
                return;
            }
            var order = _purchaseOrderService.GetPurchaseOrderBillInfo(payment.BillNo);
            ViewManager.ShowDetailDialog<IOnlyReadPurchaseOrderBillDetailViewModel>(DetailViewModelMode.ReadOnly, order);
        }
        #endregion

        #region 过滤
        protected override DateTime FilterCompareDate(PaymentrecordInfo info)
        {
            // The base date filtering compares rows by their payment date.
            return info.PaymentDate;
        }
        /// <summary>
        /// 筛选
        /// </summary>
        /// <param name="info">数据</param>
        /// <returns></returns>
        public override bool FilterItem(BillInfo info)
        {
            var bill = info as PaymentrecordInfo;
            //供应商模糊搜索
            if (GetUsingSearchValue("Supplier").IsNotNullOrEmpty() && !bill.SupplierName.ToLower().Contains(GetUsingSearchValue("Supplier").ToLower()))
            {
                //没填供应商名称，判断是否填入供应商编号
                if (bill.SupplierInfo.SupplierCustomNo == null || !bill.SupplierInfo.SupplierCustomNo.ToLower().Contains(GetUsingSearchValue("Supplier").ToLower()))
                {
                    return false;
                }
            }

            //付款金额
            if (bill.Amount.HasValue)
            {
                decimal number;
                if (GetUsingSearchValue("AmountStart").IsNotNullOrEmpty())
                {
                    // A bound that is not a number leaves 0, so AmountStart "x" keeps every
                    // non-negative amount. The bounds are inclusive: with AmountStart "100", an
                    // amount of 100 stays and 99.99 is dropped.
                    decimal.TryParse(GetUsingSearchValue("AmountStart"), out number);
                    if (bill.Amount.Value < number)
                    {
                        return false;
                    }
                }
                if (GetUsingSearchValue("AmountEnd").IsNotNullOrEmpty())
                {
                    decimal.TryParse(GetUsingSearchValue("AmountEnd"), out number);
                    if (bill.Amount.Value > number)
                    {
                        return false;
                    }
                }
            }
            //付款日期
            if (GetUsingSearchValue("DateStart").IsNotNullOrEmpty())
            {
                // Only the date parts are compared, so both ends are inclusive; a payment at 23:59
                // on the DateEnd day still passes.
                if (bill.PaymentDate.Date < DateTime.Parse(GetUsingSearchValue("DateStart")).Date)
                {
                    return false;
                }
            }
            if (GetUsingSearchValue("DateEnd").IsNotNullOrEmpty())
            {
                if (bill.PaymentDate.Date > DateTime.Parse(GetUsingSearchValue("DateEnd")).Date)
                {
                    return false;
                }
            }
            //发票状态
            if (GetUsingSearchValue("InvoiceStatus").IsNotNullOrEmpty())
            {
                if ("发票金额>付款金额" == GetUsingSearchValue("InvoiceStatus"))
                {
                    // A row that fails the chosen invoice status is dropped here, and a row that
                    // passes still goes on to the supplier bill number check below. A null invoice
                    // amount or payment amount counts as 0, and the decimal payment is cast to
                    // double before comparing.
                    if (!((bill.InvoiceAmount ?? 0) > (double)(bill.Amount ?? 0))) return false;
                }
                else if ("发票金额=付款金额" == GetUsingSearchValue("InvoiceStatus"))
                {
                    if (!((bill.InvoiceAmount ?? 0) == (double)(bill.Amount ?? 0))) return false;
                }
                else if ("发票金额<付款金额" == GetUsingSearchValue("InvoiceStatus"))
                {
                    if (!((bill.InvoiceAmount ?? 0) < (double)(bill.Amount ?? 0))) return false;
                }
            }
            //供应商发票号
            if (GetUsingSearchValue("CustomBillNo").IsNotNullOrEmpty())
            {
                // A line with a null CustomBillNo never matches. The row passes if any one line
                // matches.
                var bills = bill.Records.Where(item => item.CustomBillNo != null && item.CustomBillNo.ToLower().Contains(GetUsingSearchValue("CustomBillNo").ToLower()));
                if (bills == null || !bills.Any())
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 筛选发票列表 父类方法获取传过来搜索条件
        /// </summary>
        /// <param name="e"></param>
        public override void FilterInfos(KeyEventArgs e = null)
        {
            // The snapshot taken here is what FilterItem reads through GetUsingSearchValue.
            UsingSearchList = SearchList.ToDictionary(searchItem => searchItem.Key,
                                                      searchItem => searchItem.Value);

            if (GetUsingSearchValue("AmountStart").IsNotNullOrEmpty() && GetUsingSearchValue("AmountEnd").IsNotNullOrEmpty())
            {
                // These parse with double.TryParse, which leaves 0 for text that is not a number,
                // much as FilterItem uses decimal.TryParse on the same values. The check only runs when
                // both bounds are filled in.
                double dbamountbegin;
                double.TryParse(SearchList["AmountStart"], out dbamountbegin);
                double dbamountend;
                double.TryParse(SearchList["AmountEnd"], out dbamountend);
                // For example, AmountStart 500 with AmountEnd 100 shows the warning and returns
                // before the base filter, so the list keeps its previous filtering.
                if (dbamountbegin > dbamountend)
                {
                    MessageDialogView.ShowWarning(SelfView, "请输入正确的金额查询范围！", MessageDialogButton.OK);
                    return;
                }
            }
            base.FilterInfos(e);
        }
        #endregion
        #region 子界面加载事件
        public virtual void ChildViewLoaded(ChildWindow childWindow)
        {
            // Stores the window so that CloseChildView can reset its state later.
            _childView = childWindow;
        }
        #endregion 子界面加载事件
        public virtual void CloseChildView()
        {
            // Requires that ChildViewLoaded has already run, since _childView is only assigned
            // there.
            this._childView.WindowState = ChildViewState.Default;
        }

        #region IPaymentrecordListManagerViewModel 成员

        /// <summary>
        /// The interface member reads and writes the base InfosCount directly.
        /// </summary>
        int IPaymentrecordListManagerViewModel.InfosCount
        {
            get
            {
                return base.InfosCount;
            }
            set
            {
                base.InfosCount = value;
            }
        }

        #endregion
    }
}
