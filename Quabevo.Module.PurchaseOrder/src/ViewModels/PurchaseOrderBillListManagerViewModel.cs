/*
 * Drives the purchase-order list screen. It loads non-deleted orders newest bill number first and
 * narrows them in memory through FilterItem and the left-menu keys: all orders, undelivered,
 * unpaid, or a month mark. Delete and Modify first look for payments, receipts and warehouse
 * entries that reference the order, and refuse when any exist. Other actions open receive,
 * warehouse-entry, payment and read-only dialogs seeded with the current order. Payment status is
 * not stored; PayStatus derives it by scanning every payment record for entries carrying the
 * order's bill number. Excel import validates and converts a header row at index 4 plus one
 * product row per line, and export writes list rows into a template sheet.
 */
using Quabevo.Core.Common;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.NH;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common;
using Quabevo.Core.WPF.Extensions;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Domain.Infrastructure;
using Quabevo.Module.Bill.Base;
using Quabevo.Domain.Infrastructure.ParamsManagement;
using Quabevo.Module.Interface.BaseBill.Repositories;
using Quabevo.Module.Interface.Infrastructure.Repositories;
using Quabevo.Module.Interface.PurchaseOrder.Repositories;
using Quabevo.Module.Interface.PurchaseOrder.ViewModels;
using Quabevo.Module.Interface.Paymentrecord.Repositories;
using Quabevo.Module.Interface.Paymentrecord.ViewModels;
using Quabevo.Module.Interface.ReceiverInfo.Repositories;
using Quabevo.Module.Interface.ReceiverInfo.ViewModels;
using Quabevo.Module.Interface.ReturnedInfo.Repositories;
using Quabevo.Module.Interface.ReturnedInfo.ViewModels;
using Quabevo.Module.Interface.WarehouseBill.Repositories;
using Quabevo.Module.Interface.WarehouseBill.ViewModels;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using NHibernate;
using NHibernate.Criterion;
using NPOI.SS.UserModel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Quabevo.Core.ViewModelComponent.Common;
using System.Windows;
using System.Windows.Controls;
using System.Reflection;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Domain.Infrastructure.CustomProperty;
using Quabevo.Module.Interface.Supplier.Repositories;
using Quabevo.Domain.Modules.Suppliers;
using Quabevo.Module.Interface.Product.Repositories;
using Quabevo.Domain.Modules.Products;
using Quabevo.Module.Interface.Supplier.ViewModels;

namespace Quabevo.Module.PurchaseOrder.ViewModels
{
    /// <summary>
    /// 采购订单视图数据
    /// </summary>
    internal partial class PurchaseOrderBillListManagerViewModel : BillListManagerViewModel<PurchaseOrderBillInfo, IPurchaseOrderBillDetailViewModel>, IPurchaseOrderBillListManagerViewModel
    {
        #region 字段

        /// <summary>
        /// Search-list keys for the custom-property filter. SelectCustomProp reads the chosen
        /// property name under the first key, and FilterItem matches the typed value stored under
        /// the second.
        /// </summary>
        const string FilterCustomPropName = "CustomPropName";
        const string FilterCustomProp = "CustomProp";
        /// <summary>
        /// Left-menu key for the unfiltered list. RefreshData and FilterInfos reset the menu to it,
        /// and FilterSelectedItemChanged handles it as its own case.
        /// </summary>
        const string MenuAllManager = "AllManager";
        /// <summary>
        /// Backs PayStatuses, which maps a display label to a search value. The "全部" entry maps to
        /// an empty string, so FilterItem applies no payment filter for it.
        /// </summary>
        Dictionary<string, string> _payStatuses;
        Dictionary<string, string> _customPropNames;
        /// <summary>
        /// Index into OrderBillCustomPropInfos chosen by SelectCustomProp. In FilterItem, 0, 1 and
        /// 2 select PropValue1, PropValue2 and PropValue3; any other value makes the
        /// custom-property filter reject every bill.
        /// </summary>
        int _selectedPropIndex;
        #endregion

        #region 属性
        /// <summary>
        /// 获取所属容器视图数据
        /// </summary>
        public override IContainerManagerViewModel ContainerViewModel
        {
            // Resolved from the IoC container on every access rather than cached.
            get { return IocApp.Get<IContainerPurchaseOrderBillManagerViewModel>(); }
        }
        /// <summary>
        /// 显示收货指南（采购订单管理界面的收货引导）
        /// </summary>
        public bool IsShowReceiveInOrderListGuideKnown
        {
            get
            {
                // Settings are reloaded from the settings file on every read. The guide shows only
                // when the shell's IsShowDemoDeleteBt flag is true and the user has not yet
                // acknowledged this guide.
                var appSetting = AppSetting.LoadData(UnitOfWork.AppSettingPath);
                if (!IocApp.Get<IShellViewModel>().IsShowDemoDeleteBt) return false;
                return !appSetting.ReceiveInOrderListGuideKnown;
            }
        }

        /// <summary>
        /// 显示产品引导（采购订单界面内的采购产品引导）
        /// </summary>
        public bool IsShowProductsInOrderGuideKnown
        {
            get
            {
                // Same rule as the receive guide, but reads the ProductsInOrderGuideKnown flag.
                var appSetting = AppSetting.LoadData(UnitOfWork.AppSettingPath);
                if (!IocApp.Get<IShellViewModel>().IsShowDemoDeleteBt) return false;
                return !appSetting.ProductsInOrderGuideKnown;
            }
        }

        /// <summary>
        /// 实例化
        /// </summary>
        /// <param name="repository"></param>
        public PurchaseOrderBillListManagerViewModel(IPurchaseOrderBillRepository repository)
        {
            // Stores the repository that the base list class and the methods here use for queries,
            // mirrors and saves. The two file names are the default names for the downloaded
            // import template and for exported sheets.
            _repository = repository;
            DisplayName = "采购订单管理";
            DownloadTemplateFileNameEn = "订购单导入模板.xls";
            ExportExcelDefaultFileName = "订购单信息导出模板.xls";
            // Import product rows read cells 0 through 13, which is fourteen columns.
            this.ImportColCount = 14;
        }
        #endregion      

        #region 方法
        /// <summary>
        /// Rebuilds the list from scratch. It resets the menu to "all", queries every bill whose
        /// IsDeleted is false, and sorts by BillNo descending. It then rewires the payment
        /// sub-list, refreshes bindings, and resets both status dropdowns to "全部" with empty search
        /// values, so no status filter remains active.
        /// </summary>
        public override void RefreshData()
        {
            LeftFilterKey = MenuAllManager;
            base.RefreshData();
            InitInfoCollectionView(() => _repository.Query<PurchaseOrderBillInfo>(bill => bill.IsDeleted == false).List(), "BillNo", ListSortDirection.Descending);
            // Each call attaches a CurrentChanged handler to the current collection view and loads
            // payment history for the current order.
            InitSublist();
            NotifyAll();
            InfoCollectionView.Refresh();
            IsClearFilter = true;
            // An empty value means no filter. FilterItem skips the BillStatus check when the
            // search value is empty.
            BillStatuses = new Dictionary<string, string>() { { "全部", "" }, { "未完成交付", "未完成交付" }, { "已完成交付", "已完成交付" } };
            SetSearchValue("BillStatus", "");
            PayStatuses = new Dictionary<string, string>() { { "全部", "" }, { "未完成付款", "未完成付款" }, { "已完成付款", "已完成付款" } };
            SetSearchValue("PayStatus", "");
        }

        /// <summary>
        /// 显示本地详细
        /// </summary>
        /// <param name="currentInfo"></param>
        public void ReadSupplier(object currentInfo)
        {
            // Anything that is not a BillInfo is ignored. The supplier opens in NoChangeInfo mode,
            // so the dialog cannot edit it.
            if (!(currentInfo is BillInfo)) return;
            var info = currentInfo as BillInfo;
            ViewManager.ShowDetailDialog<IOnlyReadSupplierDetailViewModel>(DetailViewModelMode.NoChangeInfo, info.SupplierInfo);
        }
        /// <summary>
        /// 初始化
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Registers CreateInfosGetter as the source for the collection view, keyed by BillNo.
            InitForViewCollection(CreateInfosGetter, "BillNo");
        }
        /// <summary>
        /// 新建
        /// </summary>
        public override void New()
        {
            // Opens an empty order detail. The order is created there, not in this list.
            ViewManager.ShowDetail<IPurchaseOrderBillDetailViewModel>(DetailViewModelMode.New);
        }
        protected override DateTime FilterCompareDate(PurchaseOrderBillInfo info)
        {
            // A missing order date becomes new DateTime(), which equals DateTime.MinValue. Such
            // bills therefore compare as earlier than any real date in the base class's date
            // comparison.
            return info.PurchaseOrderDate == null ? new DateTime() : info.PurchaseOrderDate.Value;
        }

        /// <summary>
        /// 删除订单
        /// </summary>
        public override void Delete()
        {
            // Works on a mirror of the selected bill from the repository. Checks run in this
            // order: payments, then receipts, then warehouse entries. The first hit shows its
            // warning and stops, and confirmation is asked only when all three are clear.
            var currentInfo = _repository.GetMirror(GetCurrentInfo());
            if (currentInfo == null) return;

            var repository = IocApp.Get<IPaymentrecordRepository>();
            // Loads every payment record and filters in memory. A record counts when any of its
            // entries carries this order's BillNo.
            var payment = repository.Query<PaymentrecordInfo>().List().Where(x => x.Records.Any(c => c.BillNo == currentInfo.BillNo)).ToList();
            // ToList never returns null, so the Count test is the check that decides.
            if (payment != null && payment.Count > 0)
            {
                MessageDialogView.ShowWarning(SelfView, "该采购订单已有付款记录，不能删除！若需删除，请先删除对应的付款记录。", MessageDialogButton.OK);
                return;
            }

            if (currentInfo.ReceiverBillInfos != null && currentInfo.ReceiverBillInfos.Count > 0)
            {
                MessageDialogView.ShowWarning(SelfView, "该采购订单已经发生了收货业务，不能删除！您可以查看相关单据，先删除对应的收货单。", MessageDialogButton.OK);
                return;
            }

            if (currentInfo.EnterWarehouseBillInfos != null && currentInfo.EnterWarehouseBillInfos.Count > 0)
            {
                MessageDialogView.ShowWarning(SelfView, "该采购订单已发生了入库业务，不能删除！您可以查看相关单据，先删除对应的采购入库单。", MessageDialogButton.OK);
                return;
            }

            // Only an explicit Yes deletes. base.Delete removes the current item, and the popup
            // shows the message for the key "Message_DeleteSuccessfully".
            if (MessageDialogView.ShowWarning(SelfView, "确定要删除吗？删除之后不能再恢复！", MessageDialogButton.YesNo) == MessageDialogResult.Yes)
            {
                base.Delete();
                MessagePopUpPanel.Show("Message_DeleteSuccessfully");
            }
        }

        /// <summary>
        /// 收货
        /// </summary>
        public void Receive()
        {
            var currentInfo = GetCurrentInfo();
            if (currentInfo == null) return;
            // Receiving is delegated to the read-only order detail. InitRead must run first so
            // that Receive acts on this order.
            var detailViewModel = IocApp.Get<IReadPurchaseOrderBillDetailViewModel>();
            detailViewModel.InitRead(currentInfo);
            detailViewModel.Receive();
        }

        /// <summary>
        /// 入库
        /// </summary>
        public void EnterWarehouse()
        {
            var currentInfo = GetCurrentInfo();
            if (currentInfo == null) return;
            // Opens a new warehouse-entry detail with the order passed as its source.
            ViewManager.ShowDetail<IEnterWarehouseBillDetailViewModel>(DetailViewModelMode.New, currentInfo);

        }
        /// <summary>
        /// 付款
        /// </summary>
        public void Pay()
        {

            var currentInfo = GetCurrentInfo();
            if (currentInfo == null) return;
            // Opens a new payment-record detail with the order passed as its source.
            ViewManager.ShowDetail<IPaymentrecordDetailViewModel>(DetailViewModelMode.New, currentInfo);
        }
        /// <summary>
        /// 重新计算应收数量
        /// </summary>
        /// <param name="cacheInfo">需要项目单据</param>
        public void CalculateReceiverQuantity(LightBillInfo cacheInfo)
        {
            if (cacheInfo == null) return;
            var repository = _repository;
            var currentOrderBillInfo = repository.Get<PurchaseOrderBillInfo>(cacheInfo);
            repository.Refresh(currentOrderBillInfo);
            if (currentOrderBillInfo != null)
            {
                // Refreshes every receipt and each of its returns so the sums below read persisted
                // values and not stale session copies.
                foreach (var receiverBillInfo in currentOrderBillInfo.ReceiverBillInfos)
                {
                    repository.Refresh(receiverBillInfo);
                    foreach (var returnedInfo in receiverBillInfo.ReturnedBillInfos)
                    {
                        repository.Refresh(returnedInfo);
                    }
                }

                for (int i = 0; i < currentOrderBillInfo.ProdInfos.Count; i++)
                {
                    // Reset to zero because the loop below accumulates into this value.
                    currentOrderBillInfo.ProdInfos[i].ReceiverQuantity = 0;
                    foreach (var receiverBillInfo in currentOrderBillInfo.ReceiverBillInfos)
                    {
                        double sumQuantity = 0;
                        // A receipt with no returns collection contributes its full received
                        // quantity.
                        if (receiverBillInfo.ReturnedBillInfos != null)
                        {
                            foreach (var returnedBillInfo in receiverBillInfo.ReturnedBillInfos)
                            {
                                sumQuantity += returnedBillInfo.ProdInfos[i].Quantity.Value;
                            }
                        }
                        currentOrderBillInfo.ProdInfos[i].ReceiverQuantity += (receiverBillInfo.ProdInfos[i].ActualReceivedQuantity - sumQuantity);
                    }
                }

                // If any line now shows more delivery-completed quantity than was received,
                // DeliveryCompletedQuantity is cleared on every line, not just the offending one.
                // Example: completed 12 against a new received total of 10 clears all lines.
                if (currentOrderBillInfo.ProdInfos.Any(info => info.DeliveryCompletedQuantity > info.ReceiverQuantity))
                {
                    foreach (var orderProd in currentOrderBillInfo.ProdInfos)
                    {
                        orderProd.DeliveryCompletedQuantity = null;
                    }
                }
            }
            repository.Save(currentOrderBillInfo);
        }
        /// <summary>
        /// 初始化子列表
        /// </summary>
        private void InitSublist()
        {
            // Payment history follows the selection, reloading whenever the current item changes.
            // It loads immediately only when the screen is already active.
            _infoCollectionView.CurrentChanged += (sender, args) => InitPayHis();
            if (IsActive)
            {
                InitPayHis();
            }
            OnActivate();
        }
        /// <summary>
        /// 订单支付状态
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public virtual string PayStatus(BillInfo info)
        {
            // Derives payment status from payment records instead of a stored field. It scans all
            // payment records, keeps those with an entry for this bill number, and totals the paid
            // amounts across them. The result is "已完成付款" only when something has been paid and the
            // paid total is not below the bill amount. Example with one entry: Amount 100 and
            // PaymentAmount 60 gives "未完成付款"; PaymentAmount 100 gives "已完成付款". Missing amounts
            // count as 0.
            var billInfo = info as PurchaseOrderBillInfo;

            // Queries the whole payment table on every call. FilterItem and the NonPayment menu
            // call this once per bill.
            var paymentList = IocApp.Get<IPaymentrecordRepository>().Query<PaymentrecordInfo>().List().Where(
                x => x.Records.Any(c => c.BillNo == billInfo.BillNo)).ToList();
            if (paymentList == null)
            {
                return "未完成付款";
            }
            double sumPrice = 0, sumPayAmount = 0;
            bool isShowUnPaid = false;
            foreach (var paymentrecordInfo in paymentList)
            {
                // Only records that have a matching entry reach this loop, so FirstOrDefault finds
                // one.
                var payment = paymentrecordInfo.Records.FirstOrDefault(x => x.BillNo == billInfo.BillNo);
                sumPrice = payment.Amount.HasValue ? payment.Amount.Value : 0;
                sumPayAmount += payment.PaymentAmount.HasValue ? payment.PaymentAmount.Value : 0;
            }
            if (sumPrice > sumPayAmount)
            {
                isShowUnPaid = true;
            }
            // With no payment at all, the result is unpaid even when the amount is 0.
            if (sumPayAmount == 0)
            {
                return "未完成付款";
            }
            else if (isShowUnPaid == true)
            {
                return "未完成付款";
            }
            else
            {
                return "已完成付款";
            }
        }
        /// <summary>
        /// 内存过滤
        /// </summary>
        /// <param name="info">当前数据</param>
        /// <returns>是否通过</returns>
        public override bool FilterItem(BillInfo info)
        {
            // All criteria are ANDed. Each returns false as soon as it fails, and a criterion
            // whose search value is empty is skipped. The custom-property test comes last because
            // it can return true directly.
            var c = info as PurchaseOrderBillInfo;
            if (GetUsingSearchValue("SupplierName").IsNotNullOrEmpty())
            {
                // Matches the text against either the supplier name or the supplier's custom
                // number.
                if (!c.SupplierName.CompareContains(SearchList["SupplierName"]) && !c.SupplierInfo.SupplierCustomNo.CompareContains(SearchList["SupplierName"]))
                    return false;
            }
            if (GetUsingSearchValue("CustomBillNo").IsNotNullOrEmpty())
            {
                if (!c.CustomBillNo.CompareContains(SearchList["CustomBillNo"]) && !c.CustomBillNo.CompareContains(SearchList["CustomBillNo"]))
                    return false;
            }
            // Order status maps to the filter: "未交付" and "部分交付" pass only under "未完成交付", and
            // "全部交付" passes only under "已完成交付". Any other ProdStatus value passes.
            if (GetUsingSearchValue("BillStatus").IsNotNullOrEmpty() && SearchList["BillStatus"] != "全部")
            {
                switch (c.ProdStatus)
                {
                    case "未交付":
                    case "部分交付":
                        if (SearchList["BillStatus"] != "未完成交付")
                            return false;
                        break;
                    case "全部交付":
                        if (SearchList["BillStatus"] != "已完成交付")
                            return false;
                        break;
                }
            }
            // A ProjectNames search value of "0" means no project filter. Otherwise the value is a
            // key into ProjectNames, and the bill's ProjectName must equal the entry found there.
            if (GetUsingSearchValue("ProjectNames").IsNotNullOrEmpty() && "0" != GetUsingSearchValue("ProjectNames"))
            {
                if (c.ProjectName != ProjectNames[GetUsingSearchValue("ProjectNames")])
                {
                    return false;
                }
            }
            // PayStatus is evaluated only when a payment filter is active, because each call scans
            // the payment records.
            if (GetUsingSearchValue("PayStatus").IsNotNullOrEmpty() && SearchList["PayStatus"] != "全部" && PayStatus(info) != SearchList["PayStatus"])
            {
                return false;
            }
            // Bills without an order date skip both date bounds and pass. Comparing .Date values
            // makes both bounds inclusive by whole day.
            if (c.PurchaseOrderDate != null)
            {
                if (GetUsingSearchValue("DateStart").IsNotNullOrEmpty())
                {
                    if (c.PurchaseOrderDate.Value.Date < DateTime.Parse(GetUsingSearchValue("DateStart")).Date) return false;
                }
                if (GetUsingSearchValue("DateEnd").IsNotNullOrEmpty())
                {
                    if (c.PurchaseOrderDate.Value.Date > DateTime.Parse(GetUsingSearchValue("DateEnd")).Date)
                        return false;
                }
            }
            // Same rule for the delivery deadline: a null deadline passes, and the bounds are
            // inclusive by day.
            if (c.DeliveryDeadlineDate != null)
            {
                if (GetUsingSearchValue("DeadlineDateStart").IsNotNullOrEmpty())
                {
                    if (c.DeliveryDeadlineDate.Value.Date < DateTime.Parse(GetUsingSearchValue("DeadlineDateStart")).Date) return false;
                }
                if (GetUsingSearchValue("DeadlineDateEnd").IsNotNullOrEmpty())
                {
                    if (c.DeliveryDeadlineDate.Value.Date > DateTime.Parse(GetUsingSearchValue("DeadlineDateEnd")).Date)
                        return false;
                }
            }
            if (GetUsingSearchValue("ProdName").IsNotNullOrEmpty())
            {
                // Passes when any order line's name, or any line's custom number, contains the
                // text.
                if (!c.ProdInfos.Any(x => x.ProdName.CompareContains(GetUsingSearchValue("ProdName"))) &&
                    !c.ProdInfos.Any(x => x.ProdCustomNo.CompareContains(GetUsingSearchValue("ProdName"))))
                    return false;
            }
            // Runs only when custom properties exist and a value was typed. The bill passes when
            // the property selected by SelectedPropIndex contains the text. A null property value,
            // or an index outside 0 to 2, rejects the bill.
            if (!HaveNoCustomProp && GetUsingSearchValue(FilterCustomProp).IsNotNullOrEmpty())
            {
                switch (SelectedPropIndex)
                {
                    case 0:
                        if (c.PropValue1 != null && c.PropValue1.CompareContains(SearchList[FilterCustomProp]))
                            return true;
                        break;
                    case 1:
                        if (c.PropValue2 != null && c.PropValue2.CompareContains(SearchList[FilterCustomProp]))
                            return true;
                        break;
                    case 2:
                        if (c.PropValue3 != null && c.PropValue3.CompareContains(SearchList[FilterCustomProp]))
                            return true;
                        break;
                }
                return false;
            }
            return true;
        }
        /// <summary>
        /// 过滤排序
        /// </summary>
        public override void FilterInfos(KeyEventArgs e = null)
        {
            // After the base filtering, the left menu is forced back to "all", so the menu
            // highlight matches a list no longer narrowed by a menu key.
            base.FilterInfos(e);
            ContainerViewModel.SelectMarkName = MenuAllManager;
            SetLeftFilterKey(MenuAllManager);
        }

        /// <summary>
        /// 查看
        /// </summary>
        public override void Read()
        {
            // Opens the read-only detail of the current order.
            ViewManager.ShowReadDetail<IReadPurchaseOrderBillDetailViewModel>();
        }
        /// <summary>
        /// 查看相关单据
        /// </summary>
        /// <param name="info"></param>
        public void ReadBill(object info)
        {
            // The passed object only supplies the type and BillNo. The bill is fetched again by
            // number from the repository for its type, so the dialog shows the persisted bill.
            // Unsupported types, and numbers that are not found, open nothing.
            var billInfo = info as BillInfo;
            if (billInfo == null) return;
            IReadDetailViewModel viewModel;
            if (billInfo is PaymentrecordInfo)
            {
                viewModel = IocApp.Get<IOnlyReadPaymentrecordDetailViewModel>();
                billInfo = IocApp.Get<IPaymentrecordRepository>().GetByNo<PaymentrecordInfo>(billInfo.BillNo);
            }
            else if (billInfo is ReceiverBillInfo)
            {
                viewModel = IocApp.Get<IOnlyReadReceiverBillDetailViewModel>();
                billInfo = IocApp.Get<IReceiverBillRepository>().GetByNo<ReceiverBillInfo>(billInfo.BillNo);
            }
            else if (billInfo is ReturnedBillInfo)
            {
                viewModel = IocApp.Get<IOnlyReadReturnedBillDetailViewModel>();
                billInfo = IocApp.Get<IReturnedBillRepository>().GetByNo<ReturnedBillInfo>(billInfo.BillNo);
            }
            else if (billInfo is EnterWarehouseBillInfo)
            {
                viewModel = IocApp.Get<IOnlyReadEnterWarehouseBillDetailViewModel>();
                billInfo = IocApp.Get<IWarehouseBillRepository>().GetByNo<EnterWarehouseBillInfo>(billInfo.BillNo);
            }
            else return;
            if (billInfo == null || viewModel == null) return;
            // NoChangeInfo keeps the related bill read-only inside this dialog.
            viewModel.DetailViewModelMode = DetailViewModelMode.NoChangeInfo;
            viewModel.InitRead(billInfo);
            ViewManager.ShowDialog(viewModel);
        }
        /// <summary>
        /// 修改
        /// </summary>
        public override void Modify()
        {
            // Modification is allowed only for an order with no receipts, no warehouse entries and
            // no payments. These are checked in this order, which differs from Delete; each block
            // shows its own warning. The detail then opens in Modify mode on the mirror copy.
            var currentInfo = _repository.GetMirror(GetCurrentInfo());
            if (currentInfo == null) return;
            if (currentInfo.ReceiverBillInfos != null && currentInfo.ReceiverBillInfos.Count > 0)
            {
                MessageDialogView.ShowWarning(SelfView, "该采购订单已发生了收货业务，不能进行修改！", MessageDialogButton.OK);
                return;
            }

            if (currentInfo.EnterWarehouseBillInfos != null && currentInfo.EnterWarehouseBillInfos.Count > 0)
            {
                MessageDialogView.ShowWarning(SelfView, "该采购订单已发生了入库业务，不能进行修改！", MessageDialogButton.OK);
                return;
            }

            var repository = IocApp.Get<IPaymentrecordRepository>();
            var payment = repository.Query<PaymentrecordInfo>().List().Where(x => x.Records.Any(c => c.BillNo == currentInfo.BillNo)).ToList();
            if (payment != null && payment.Count > 0)
            {
                MessageDialogView.ShowWarning(SelfView, "该采购订单已发生了付款业务，不能进行修改！", MessageDialogButton.OK);
                return;
            }
            ViewManager.ShowDetail<IPurchaseOrderBillDetailViewModel>(DetailViewModelMode.Modify, currentInfo);
        }
        /// <summary>
        /// Status dropdown entries, replaced on each RefreshData. Values are matched against
        /// PayStatus results in FilterItem.
        /// </summary>
        public Dictionary<string, string> PayStatuses
        {
            get { return _payStatuses; }
            set { _payStatuses = value; }
        }

        /// <summary>
        /// 自定义属性
        /// </summary>
        public IList<OrderBillCustomPropInfo> OrderBillCustomPropInfos { get; set; }
        /// <summary>
        /// 获取没有自定义属性
        /// </summary>
        public bool HaveNoCustomProp
        {
            // True only when the list exists and no entry has a non-empty PropName. A null list
            // returns false, so FilterItem still applies the custom-property test.
            get
            {
                if (OrderBillCustomPropInfos != null)
                {
                    return !OrderBillCustomPropInfos.Any(x => x.PropName.IsNotNullOrEmpty());
                }
                return false;
            }

        }
        public Dictionary<string, string> CustomPropNames
        {
            get { return _customPropNames; }
        }

        public int SelectedPropIndex
        {
            get { return _selectedPropIndex; }
            set { _selectedPropIndex = value; }
        }

        /// <summary>
        /// 选择自定义属性
        /// </summary>
        public void SelectCustomProp()
        {
            // Finds the property whose name is in the search list. An unknown name leaves the
            // current index unchanged. A match sets the index to that property's position and
            // clears the typed value, so an old value is not applied to the newly chosen property.
            var customProp = OrderBillCustomPropInfos.FirstOrDefault(x => x.PropName == GetSearchValue(FilterCustomPropName));
            if (customProp == null) return;
            SelectedPropIndex = OrderBillCustomPropInfos.IndexOf(customProp);
            SetSearchValue(FilterCustomProp, null);
        }

        /// <summary>
        /// Handles a click in the left menu tree, using the item's SelectMark as the key. It
        /// ignores clicking New while a New detail is already open. It also ignores re-clicking the
        /// current key unless the active screen is a New detail. Leaving a detail that refuses
        /// CanLeave cancels the selection.
        /// </summary>
        public void FilterSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e = null)
        {
            var key = string.Empty;
            if (e == null || e.NewValue == null)
            {
                key = null;
            }
            else if (e.NewValue is TreeViewItem)
            {
                // The cast assumes every tree item here is a TreeViewItemEx; the SelectMark value
                // becomes the menu key.
                key = (e.NewValue as TreeViewEx.TreeViewItemEx).SelectMark;
            }
            var vm = ContainerViewModel.GetActiveItem();
            if (key == "New" && vm is IDetailViewModel && (vm as IDetailViewModel).DetailViewModelMode == DetailViewModelMode.New)
            {
                return;
            }
            if (key == LeftFilterKey)
            {
                // Re-clicking the same key is a no-op, except when a New detail is showing, so the
                // list can be shown again.
                if (!(vm is IDetailViewModel) || (vm is IDetailViewModel && (vm as IDetailViewModel).DetailViewModelMode != DetailViewModelMode.New))
                {
                    return;
                }
            }

            if (key.IsNotNullOrEmpty() && vm != null && vm is IDetailViewModel)
            {
                if (!vm.SaftyGetProperty<bool, IDetailViewModel>(containerViewModel => { return containerViewModel.CanLeave(); }))
                {
                    // e is non-null here, because a non-empty key can only come from e.NewValue.
                    // Marking the event handled keeps the tree from moving the selection.
                    e.Handled = true;
                    return;
                }
            }

            if (key.IsNullOrEmpty())
            {
                // With no key from SelectMark, the item's text is used instead. With no event at
                // all, nothing happens.
                if (e == null || e.NewValue == null) return;
                key = e.NewValue.ToString();
            }
            switch (key)
            {
                case "New":
                    New();
                    break;

                case MenuAllManager:
                    ContainerViewModel.ShowScreenInMe(this);
                    LeftFilterKey = key;
                    // Called with no predicate for the "all orders" view.
                    InfoCollectionViewFilter();
                    SearchString = null;
                    break;

                case "NonDelivery":
                    ContainerViewModel.ShowScreenInMe(this);
                    LeftFilterKey = key;
                    // Undelivered means any status other than "全部交付". The BillStatus search value
                    // is set to match, so the search panel reflects the menu filter.
                    InfoCollectionViewFilter(p => p.SaftyGetProperty<bool, PurchaseOrderBillInfo>(x => x.ProdStatus != "全部交付"));
                    SetSearchValue("BillStatus", "未完成交付");
                    SearchString = null;
                    break;

                case "NonPayment":
                    ContainerViewModel.ShowScreenInMe(this);
                    LeftFilterKey = key;
                    // Computes PayStatus for every bill, with one full payment-table query each.
                    InfoCollectionViewFilter(p => p.SaftyGetProperty<bool, PurchaseOrderBillInfo>(x =>
                        PayStatus(x) != "已完成付款"
                        )
                        );
                    SetSearchValue("PayStatus", "未完成付款");
                    SearchString = null;
                    break;

                default:
                    ContainerViewModel.ShowScreenInMe(this);
                    LeftFilterKey = key;
                    SearchString = null;
                    // Any other key is passed to CompareMonth to select bills by month.
                    InfoCollectionViewFilter(p => p.SaftyGetProperty<bool, PurchaseOrderBillInfo>(x => CompareMonth(x, key)));
                    break;
            }
            ContainerViewModel.SelectMarkName = key;
            OnActivate();
        }
        /// <summary>
        /// 未完成交付订单总数量
        /// </summary>
        public long NonDeliveryCount
        {
            get
            {
                // Counts through the repository's CountNonDelivery, wrapped in SaftyGetProperty.
                return _repository.SaftyGetProperty<long, IPurchaseOrderBillRepository>(r => r.CountNonDelivery());
            }
        }
        /// <summary>
        /// 未完成付款订单总数量
        /// </summary>
        public long NonPaymentCount
        {
            get
            {
                // Returns the total order row count minus whatever CountNonPayment returns.
                // Example: 50 orders and a result of 20 give 30.
                var allCount = _repository.Query<PurchaseOrderBillInfo>().RowCount();
                var paymengtCount = _repository.SaftyGetProperty<long,IPurchaseOrderBillRepository>(r => r.CountNonPayment());
                return allCount - paymengtCount;
            }
        }
        #region 导出Excel相关
        protected override void ExportToExcel(IWorkbook template)
        {
            // Writes into the first template sheet starting at row index 4. When a target row is
            // missing, the row above it is copied first, so each new row takes the previous row's
            // cells and format. The template must therefore contain row 4 with at least seven
            // cells. Each list item is cast to ProdInfo by the foreach.
            var sheet = template.GetSheetAt(0);
            int i = 0;
            foreach (ProdInfo currentOrderProductInfo in InfoCollectionView)
            {
                if (sheet.GetRow(i + 4) == null)
                {
                    sheet.CopyRow(i + 3, i + 4);
                }
                sheet.GetRow(i + 4).Cells[0].SetCellValue(currentOrderProductInfo.CategoryInfo.CategoryFullName);
                sheet.GetRow(i + 4).Cells[1].SetCellValue(currentOrderProductInfo.ProdCustomNo);
                sheet.GetRow(i + 4).Cells[2].SetCellValue(currentOrderProductInfo.ProdName);
                sheet.GetRow(i + 4).Cells[3].SetCellValue(currentOrderProductInfo.Unit);
                sheet.GetRow(i + 4).Cells[4].SetCellValue(currentOrderProductInfo.DescItem);
                if (currentOrderProductInfo.ReferencePrice != null)
                {
                    // A null reference price leaves the cell with whatever the template or copied
                    // row held.
                    sheet.GetRow(i + 4).Cells[5].SetCellValue((double)currentOrderProductInfo.ReferencePrice.Value);
                }
                sheet.GetRow(i + 4).Cells[6].SetCellValue(currentOrderProductInfo.Remarks);
                i++;
            }
        }
        #endregion
        /// <summary>
        /// Set by ChildViewLoaded. CloseChildView needs it, so the window must have loaded first.
        /// </summary>
        protected ChildWindow _childView;

        /// <summary>
        /// 窗体加载
        /// </summary>
        /// <param name="childWindow"></param>
        public virtual void ChildViewLoaded(ChildWindow childWindow)
        {
            _childView = childWindow;
        }

        /// <summary>
        /// 关闭子窗体
        /// </summary>
        public virtual void CloseChildView()
        {
            // Closes the window by setting its state instead of calling a close method.
            _childView.WindowState = ChildViewState.Close;
        }

        /// <summary>
        /// 打开导入文件过滤窗
        /// </summary>
        public void OpenImportFileFilterDialog()
        {
            // Opens the dialog for choosing an import file.
            ViewManager.ShowDialog<IImportPurchaseOrderListExcelFilterDialogViewModel>();
        }
        #region 导入Excel

        /// <summary>
        /// 验证Excel导入的坡顶表信息
        /// </summary>
        /// <param name="currentRow"></param>
        /// <param name="provinceList"></param>
        /// <param name="firstRows"></param>
        /// <returns></returns>
        string CheckImportOrderInfo(IRow currentRow, IList<SysAdminParam> provinceList, IList<IRow> firstRows)
        {
            // Validates one imported row. It returns null when the row is valid, or the
            // concatenated messages, each ending in "；", and marks every offending cell with
            // SetCellFore. Row index 4 (zero-based, the fifth sheet row) holds order-wide
            // delivery, invoice and payment data. Every other row is a product line keyed by an
            // order identifier in column 0, and its order-level columns 1 to 5 must equal those of
            // the first row in firstRows with the same identifier. Any exception yields a single
            // damaged-row message instead.
            try
            {
                SetRowForeDefault(currentRow);
                var sb = new StringBuilder();
                if (currentRow.RowNum == 4)
                {
                    if (string.IsNullOrEmpty(GetCellvalue(currentRow.GetCell(0))))
                    {
                        sb.Append("“交货方式”为必填项；");
                        SetCellFore(currentRow.GetCell(0), 10);
                    }
                    // The required and length checks are independent, so both messages can appear
                    // for one cell.
                    if (GetCellvalue(currentRow.GetCell(0)).Length > 10)
                    {
                        sb.Append("“交货方式”最长为10字符；");
                        SetCellFore(currentRow.GetCell(0), 10);
                    }
                    var provinceText = GetCellvalue(currentRow.GetCell(1));
                    // provinceList holds provinces whose Children are their cities. The city is
                    // checked only after the province is found.
                    var province = provinceList.FirstOrDefault(x => x.ParameterValue == provinceText);
                    if (string.IsNullOrEmpty(provinceText))
                    {
                        sb.Append("“省份”为必填项；");
                        SetCellFore(currentRow.GetCell(1), 10);
                        SetCellFore(currentRow.GetCell(2), 10);
                    }
                    else if (province == null)
                    {
                        sb.Append("系统里不存在该“省份”，请在下拉菜单里面选择；");
                        SetCellFore(currentRow.GetCell(1), 10);
                        SetCellFore(currentRow.GetCell(2), 10);
                    }
                    else
                    {
                        var cityText = GetCellvalue(currentRow.GetCell(2));
                        if (string.IsNullOrEmpty(cityText))
                        {
                            sb.Append("“城市”为必填项；");
                            SetCellFore(currentRow.GetCell(2), 10);
                        }
                        else
                        {
                            if (province.Children.All(x => x.ParameterValue != cityText))
                            {
                                sb.Append("“省份”和“城市”不对应，请在下拉选项里面核对；");
                                SetCellFore(currentRow.GetCell(1), 10);
                                SetCellFore(currentRow.GetCell(2), 10);
                            }
                        }
                    }

                    if (string.IsNullOrEmpty(GetCellvalue(currentRow.GetCell(3))))
                    {
                        sb.Append("“交货地址”为必填项；");
                        SetCellFore(currentRow.GetCell(3), 10);
                    }
                    if (GetCellvalue(currentRow.GetCell(3)).Length > 120)
                    {
                        sb.Append("“交货地址”最长为120字符；");
                        SetCellFore(currentRow.GetCell(3), 10);
                    }

                    var IsInvoced = GetCellvalue(currentRow.GetCell(7));
                    string[] invoceStatus = new string[] { "是", "否" };
                    // The invoice flag may be blank. When filled it must be exactly "是" or "否",
                    // and only "是" triggers the invoice-type and tax-rate checks.
                    if (IsInvoced.IsNotNullOrEmpty() && !invoceStatus.Contains(IsInvoced))
                    {
                        sb.Append("“是否开票”只能选“是”或“否”；");
                        SetCellFore(currentRow.GetCell(7), 10);
                    }
                    if (IsInvoced == "是")
                    {

                        if (string.IsNullOrEmpty(GetCellvalue(currentRow.GetCell(8))))
                        {
                            sb.Append("您已选开票，但未输入“发票类别”；");
                            SetCellFore(currentRow.GetCell(8), 10);
                        }
                        if (GetCellvalue(currentRow.GetCell(8)).Length > 10)
                        {
                            sb.Append("“发票类别”最长为10字符；");
                            SetCellFore(currentRow.GetCell(8), 10);
                        }
                        if (string.IsNullOrEmpty(GetCellvalue(currentRow.GetCell(9))))
                        {
                            sb.Append("您已选开票，但未输入“税率”；");
                            SetCellFore(currentRow.GetCell(9), 10);
                        }
                        else if (!Regex.IsMatch(GetCellvalue(currentRow.GetCell(9)), @"^\d{1,2}$"))
                        {
                            sb.Append("“税率”只能输入0-99内的2位正整数；");
                            SetCellFore(currentRow.GetCell(9), 10);
                        }
                    }

                    if (currentRow.GetCell(10) != null && GetCellvalue(currentRow.GetCell(10)).Length > 10)
                    {
                        sb.Append("“支付方式”最长为10字符；");
                        SetCellFore(currentRow.GetCell(10), 10);
                    }
                    if (currentRow.GetCell(11) != null && GetCellvalue(currentRow.GetCell(11)).Length > 10)
                    {
                        sb.Append("“付款约定”最长为10字符；");
                        SetCellFore(currentRow.GetCell(11), 10);
                    }
                }
                else
                {
                    // x is the first earlier row with the same order identifier. It is used below
                    // to reject rows whose order-level fields disagree with that row.
                    var x = firstRows.FirstOrDefault(z => GetCellvalue(z.GetCell(0)) == GetCellvalue(currentRow.GetCell(0)));
                    if (string.IsNullOrEmpty(GetCellvalue(currentRow.GetCell(0))))
                    {
                        sb.Append("“订单识别号”为必填项；");
                        SetCellFore(currentRow.GetCell(0), 10);
                    }
                    if (GetCellvalue(currentRow.GetCell(0)).Length > 30)
                    {
                        sb.Append("“订单识别号”最长为30字符；");
                        SetCellFore(currentRow.GetCell(0), 10);
                    }

                    var purchaseOrderDate = GetCellvalue(currentRow.GetCell(1));
                    var DeliveryDeadlineDate = GetCellvalue(currentRow.GetCell(2));
                    if (string.IsNullOrEmpty(purchaseOrderDate))
                    {
                        sb.Append("“订购日期”为必填项；");
                        SetCellFore(currentRow.GetCell(1), 10);
                    }
                    else
                    {
                        try
                        {
                            // Parse only validates the text, and a failure lands in the catch with
                            // the format message. The consistency check compares raw cell text, so
                            // two spellings of the same date count as different.
                            DateTime.Parse(purchaseOrderDate);
                            if (x != null && GetCellvalue(x.GetCell(1)) != purchaseOrderDate)
                            {
                                sb.Append("同一订单识别号的“订购日期”不一致；");
                                SetCellFore(currentRow.GetCell(1), 10);
                            }
                        }
                        catch (Exception)
                        {
                            sb.Append("“订购日期”应为时间格式，如2014年3月18日或2013-3-18等；");
                            SetCellFore(currentRow.GetCell(1), 10);
                        }
                    }

                    if (string.IsNullOrEmpty(DeliveryDeadlineDate))
                    {
                        sb.Append("“交货期限”为必填项；");
                        SetCellFore(currentRow.GetCell(2), 10);
                    }
                    else
                    {
                        try
                        {
                            
                            // A deadline earlier than the order date is rejected; an equal date is
                            // allowed.
                            if (purchaseOrderDate.IsNotNullOrEmpty() && DateTime.Parse(purchaseOrderDate) > DateTime.Parse(DeliveryDeadlineDate))
                            {
                                sb.Append("“交货期限”应晚于“订购日期”；");
                                SetCellFore(currentRow.GetCell(2), 10);
                            }
                            if (x != null && GetCellvalue(x.GetCell(2)) != DeliveryDeadlineDate)
                            {
                                sb.Append("同一订单识别号的“交货期限”不一致；");
                                SetCellFore(currentRow.GetCell(2), 10);
                            }
                        }
                        catch (Exception)
                        {
                            sb.Append("“交货期限”应为时间格式，如2014年3月18日或2013-3-18等；");
                            SetCellFore(currentRow.GetCell(2), 10);
                        }
                    }

                    if (currentRow.GetCell(3) != null && GetCellvalue(currentRow.GetCell(3)).Length > 25)
                    {
                        sb.Append("“合同编号”最长为25字符；");
                        SetCellFore(currentRow.GetCell(3), 10);
                    }
                    if (x != null && GetCellvalue(x.GetCell(3)) != GetCellvalue(currentRow.GetCell(3)))
                    {
                        sb.Append("同一订单识别号的“合同编号”不一致；");
                        SetCellFore(currentRow.GetCell(3), 10);
                    }
                    if (currentRow.GetCell(4) != null && GetCellvalue(currentRow.GetCell(4)).Length > 10)
                    {
                        sb.Append("“所属项目”最长为10字符；");
                        SetCellFore(currentRow.GetCell(4), 10);
                    }
                    if (x != null && GetCellvalue(x.GetCell(4)) != GetCellvalue(currentRow.GetCell(4)))
                    {
                        sb.Append("同一订单识别号的“所属项目”不一致；");
                        SetCellFore(currentRow.GetCell(4), 10);
                    }
                    if (currentRow.GetCell(5) != null && GetCellvalue(currentRow.GetCell(5)).Length > 2000)
                    {
                        sb.Append("“其他约定”最长为2000字符；");
                        SetCellFore(currentRow.GetCell(5), 10);
                    }
                    if (x != null && GetCellvalue(x.GetCell(5)) != GetCellvalue(currentRow.GetCell(5)))
                    {
                        sb.Append("同一订单识别号的“其他约定”不一致；");
                        SetCellFore(currentRow.GetCell(5), 10);
                    }


                    var prodName = GetCellvalue(currentRow.GetCell(6));
                    if (string.IsNullOrEmpty(prodName))
                    {
                        sb.Append("“物品名称”为必填项；");
                        SetCellFore(currentRow.GetCell(6), 10);
                    }
                    if (prodName.Length > 30)
                    {
                        sb.Append("“物品名称”最长为30字符；");
                        SetCellFore(currentRow.GetCell(6), 10);
                    }

                    var unit = GetCellvalue(currentRow.GetCell(7));
                    if (string.IsNullOrEmpty(unit))
                    {
                        sb.Append("“单位”为必填项；");
                        SetCellFore(currentRow.GetCell(7), 10);
                    }
                    if (unit.Length > 10)
                    {
                        sb.Append("“单位”最长为10字符；");
                        SetCellFore(currentRow.GetCell(7), 10);
                    }

                    var DescItem = GetCellvalue(currentRow.GetCell(8));
                    if (DescItem != null && DescItem.Length > 1000)
                    {
                        sb.Append("“规格型号”最长为1000字符；");
                        SetCellFore(currentRow.GetCell(8), 10);
                    }

                    var Quantity = GetCellvalue(currentRow.GetCell(9));
                    if (string.IsNullOrEmpty(Quantity))
                    {
                        sb.Append("“数量”为必填项；");
                        SetCellFore(currentRow.GetCell(9), 10);
                    }
                    else if (!Regex.IsMatch(Quantity, @"^\d{1,10}(\.\d{1,3})?$"))
                    {
                        sb.Append("“数量”应为数值，且小数点前最多10位，小数点后最多3位；");
                        SetCellFore(currentRow.GetCell(9), 10);
                    }

                    var UnitPrice = GetCellvalue(currentRow.GetCell(10));
                    if (string.IsNullOrEmpty(UnitPrice))
                    {
                        sb.Append("“单价”为必填项；");
                        SetCellFore(currentRow.GetCell(10), 10);
                    }
                    else
                    {
                        try
                        {
                            // The value must parse as a decimal and be at most 14 characters long,
                            // counting any sign and decimal point.
                            decimal.Parse(UnitPrice);
                            if (UnitPrice.Length > 14)
                            {
                                sb.Append("“单价”只能是数字且最多14个字符；");
                                SetCellFore(currentRow.GetCell(10), 10);
                            }
                        }
                        catch
                        {
                            sb.Append("“单价”只能是数字且最多14个字符；");
                            SetCellFore(currentRow.GetCell(10), 10);
                        }
                    }

                    if (!string.IsNullOrEmpty(GetCellvalue(currentRow.GetCell(11))))
                    {
                        // The discount is optional. When present it needs up to ten integer digits
                        // and at most two decimals, and the exact text "0" is rejected.
                        if (!Regex.IsMatch(GetCellvalue(currentRow.GetCell(11)), @"^\d{1,10}(\.\d{1,2})?$") || GetCellvalue(currentRow.GetCell(11)) == "0")
                        {
                            sb.Append("“优惠金额”应为正数，且小数点前最多10位，小数点后最多2位；");
                            SetCellFore(currentRow.GetCell(11), 10);
                        }
                    }

                    var amount = GetCellvalue(currentRow.GetCell(12));
                    if (string.IsNullOrEmpty(amount))
                    {
                        sb.Append("“金额”为必填项；");
                        SetCellFore(currentRow.GetCell(12), 10);
                    }
                    else if (!Regex.IsMatch(amount, @"^\d{1,10}(\.\d{1,2})?$"))
                    {
                        sb.Append("“金额”应为数值，小数点前10位，小数点后2位；");
                        SetCellFore(currentRow.GetCell(12), 10);
                    }

                    if (currentRow.GetCell(13) != null && GetCellvalue(currentRow.GetCell(13)).Length > 2000)
                    {
                        sb.Append("“备注”最长为2000字符；");
                        SetCellFore(currentRow.GetCell(13), 10);
                    }
                }

                // A null result means the row passed every check.
                return sb.Length == 0 ? null : sb.ToString();
            }
            catch (Exception)
            {
                return "该行单元格受损，建议您请重新下载订单导入模板；";
            }
        }

        /// <summary>
        /// 拼接产品信息
        /// </summary>
        /// <param name="prodName">产品名称</param>
        /// <param name="descItem">规格</param>
        /// <param name="unit">单位</param>
        /// <returns>拼接后的产品信息</returns>
        string MargeProdInfo(string prodName, string descItem, string unit)
        {
            // Joins the three parts with no separator. "Bolt", "M8" and "pcs" give "BoltM8pcs".
            return prodName + descItem + unit;
        }

        /// <summary>
        /// 通过供应商信息设置订单的供应商信息
        /// </summary>
        /// <param name="supplierInfo">供应商信息</param>
        /// <param name="orderBillInfo">采购订单实体</param>
        protected void GetSupplierInfo(SupplierInfo supplierInfo, PurchaseOrderBillInfo orderBillInfo)
        {
            // The supplier entity is fetched again by SupplierNo, and SingleOrDefault throws if
            // more than one matches. Name and contact fields come from the passed supplierInfo,
            // using its first contact.
            orderBillInfo.SupplierInfo = IocApp.Get<ISupplierRepository>().Query<SupplierInfo>(x => x.SupplierNo == supplierInfo.SupplierNo).SingleOrDefault();
            orderBillInfo.SupplierName = supplierInfo.SupplierName;
            if (supplierInfo.ContacterInfos != null && supplierInfo.ContacterInfos.Any())
            {
                var contacterInfo = supplierInfo.ContacterInfos.FirstOrDefault();
                // A null first contact returns early, which also skips the demo-flag step below.
                if (contacterInfo == null) return;
                orderBillInfo.SupplierContacterName = contacterInfo.ContacterName;
                orderBillInfo.SupplierTelCountryNo = contacterInfo.TelCountryNo;
                orderBillInfo.SupplierTelNo = contacterInfo.TelNo;
                orderBillInfo.SupplierMobie = contacterInfo.Mobie;
                orderBillInfo.SupplierFaxCountryNo = contacterInfo.FaxCountryNo;
                orderBillInfo.SupplierFaxNo = contacterInfo.FaxNo;
                orderBillInfo.SupplierEmail = contacterInfo.Email;
            }
            if (orderBillInfo.SupplierInfo != null)
            {
                // An order for a demo supplier is itself marked demo.
                if (orderBillInfo.SupplierInfo.IsDemo.GetValueOrDefault(false))
                {
                    orderBillInfo.IsDemo = true;
                }
            }
        }

        /// <summary>
        /// 生成编号
        /// </summary>
        /// <returns></returns>
        public virtual string GenerateSerialNo(int minLength, DateTime dateTime)
        {
            // Both branches compute the same count, so dateTime does not affect the result. The
            // number is the repository's max count plus one, left-padded with zeros to minLength.
            // Example: a max of 41 with minLength 6 gives "000042". Longer numbers are not
            // truncated.
            string serialNo;
            Int64 count;
            if (dateTime == default(DateTime))
            {
                count = _repository.GetMaxCount<PurchaseOrderBillInfo>() + 1;
            }
            else
            {
                count = _repository.GetMaxCount<PurchaseOrderBillInfo>() + 1;
            }

            serialNo = count.ToString(string.Format("D{0}", minLength));
            return serialNo;
        }

        /// <summary>
        /// 保存基础参数
        /// </summary>
        /// <param name="commonParamName">基础参数名称</param>
        /// <param name="commonParamType">基础参数类型</param>
        /// <param name="_commonParamRepository">基础参数接口IOC</param>
        public void SaveCommonParam(string commonParamName, CommonParamType commonParamType, ICommonParamRepository _commonParamRepository)
        {
            // A blank name is ignored.
            if (string.IsNullOrEmpty(commonParamName)) return;

            var commonParam = new CommonParam();
            // Each known type gets its concrete parameter and the next OrderNo for that type. An
            // unmatched type keeps the plain CommonParam.
            switch (commonParamType)
            {
                case CommonParamType.DeliveryMode:
                    commonParam = DeliveryModeParam.New();
                    commonParam.OrderNo = _commonParamRepository.GenerateOrderNo<DeliveryModeParam>();
                    break;
                case CommonParamType.Department:
                    commonParam = DempartmentParam.New();
                    commonParam.OrderNo = _commonParamRepository.GenerateOrderNo<DempartmentParam>();
                    break;
                case CommonParamType.InvoiceType:
                    commonParam = InvoiceTypeParam.New();
                    commonParam.OrderNo = _commonParamRepository.GenerateOrderNo<InvoiceTypeParam>();
                    break;
                case CommonParamType.PaymentConvention:
                    commonParam = PaymentConventionParam.New();
                    commonParam.OrderNo = _commonParamRepository.GenerateOrderNo<PaymentConventionParam>();
                    break;
                case CommonParamType.PaymentMode:
                    commonParam = PaymentModeParam.New();
                    commonParam.OrderNo = _commonParamRepository.GenerateOrderNo<PaymentModeParam>();
                    break;
                case CommonParamType.ReturnedMode:
                    commonParam = ReturnedModeParam.New();
                    commonParam.OrderNo = _commonParamRepository.GenerateOrderNo<ReturnedModeParam>();
                    break;
                case CommonParamType.ReturnedReason:
                    commonParam = ReturnedReasonParam.New();
                    commonParam.OrderNo = _commonParamRepository.GenerateOrderNo<ReturnedReasonParam>();
                    break;
                case CommonParamType.Unit:
                    commonParam = UnitParam.New();
                    commonParam.OrderNo = _commonParamRepository.GenerateOrderNo<UnitParam>();
                    break;
                case CommonParamType.Project:
                    commonParam = ProjectParam.New();
                    commonParam.OrderNo = _commonParamRepository.GenerateOrderNo<ProjectParam>();
                    break;
                default:
                    break;
            }

            commonParam.ParamName = commonParamName;
            // Queries by the parameter's runtime type and exact ParamName. If one already exists,
            // nothing is saved, so a name is stored at most once per type.
            var list = _commonParamRepository.Query(commonParam.GetType()).Add(Restrictions.Eq("ParamName", commonParam.ParamName)).List();
            if (list.Count > 0)
            {
                return;
            }
            _commonParamRepository.Save(commonParam);
        }


        /// <summary>
        /// Fills the order from one row. It parses dates, numbers and the tax rate without guards,
        /// so it relies on the row having passed CheckImportOrderInfo; otherwise Parse throws. Row
        /// 4 fills header fields. Every other row rewrites the order-level fields, which validation
        /// keeps consistent within one identifier, and appends one product line.
        /// </summary>
        private void ConvertExeclRowToOrderInfo(IRow currentRow, IList<SysAdminParam> provinceList, PurchaseOrderBillInfo orderBillInfo)
        {
            if (currentRow.RowNum == 4)
            {
                orderBillInfo.DeliveryMode = GetCellvalue(currentRow.GetCell(0));
                orderBillInfo.DeliveryProvinceText = GetCellvalue(currentRow.GetCell(1));
                // The codes are set only when the names match an entry exactly. The city is looked
                // up only under the matched province, so an unmatched province leaves both codes
                // unset.
                var province = provinceList.SingleOrDefault(p => p.ParameterValue == GetCellvalue(currentRow.GetCell(1)));
                if (province != null)
                {
                    orderBillInfo.DeliveryProvinceCode = province.ParameterKey;
                }
                orderBillInfo.DeliveryCityText = GetCellvalue(currentRow.GetCell(2));
                if (province != null)
                {
                    var city = province.Children.SingleOrDefault(p => p.ParameterValue == GetCellvalue(currentRow.GetCell(2)));
                    if (city != null)
                    {
                        orderBillInfo.DeliveryCityCode = city.ParameterKey;
                    }
                }
                orderBillInfo.DeliveryAddress = GetCellvalue(currentRow.GetCell(3));
                orderBillInfo.IsInvoced = GetCellvalue(currentRow.GetCell(7)) == "是";
                if (orderBillInfo.IsInvoced == true)
                {
                    orderBillInfo.InvoiceType = GetCellvalue(currentRow.GetCell(8));
                    // The tax rate is read only when the invoice flag is "是".
                    orderBillInfo.TaxRate = int.Parse(GetCellvalue(currentRow.GetCell(9)));
                }
                orderBillInfo.PaymentMode = GetCellvalue(currentRow.GetCell(10));
                orderBillInfo.PaymentConvention = GetCellvalue(currentRow.GetCell(11));
            }
            else
            {
                orderBillInfo.BillNo = GetCellvalue(currentRow.GetCell(0));
                orderBillInfo.PurchaseOrderDate = DateTime.Parse(GetCellvalue(currentRow.GetCell(1)));
                orderBillInfo.DeliveryDeadlineDate = DateTime.Parse(GetCellvalue(currentRow.GetCell(2)));
                orderBillInfo.ContractNo = GetCellvalue(currentRow.GetCell(3));
                orderBillInfo.ProjectName = GetCellvalue(currentRow.GetCell(4));
                // Each imported project name is also registered as a project parameter;
                // SaveCommonParam skips names that already exist.
                SaveCommonParam(orderBillInfo.ProjectName, CommonParamType.Project, IocApp.Get<ICommonParamRepository>());
                orderBillInfo.ContractTerms = GetCellvalue(currentRow.GetCell(5));
                var prodInfo = ProdInfoOfPurchaseOrder.New();
                prodInfo.ProdName = GetCellvalue(currentRow.GetCell(6));
                prodInfo.Unit = GetCellvalue(currentRow.GetCell(7));
                var descItem = GetCellvalue(currentRow.GetCell(8));
                if (descItem.IsNotNullOrEmpty())
                {
                    prodInfo.DescItem = descItem;
                }
                prodInfo.Quantity = double.Parse(GetCellvalue(currentRow.GetCell(9)));
                if (!string.IsNullOrEmpty(GetCellvalue(currentRow.GetCell(10))))
                {
                    prodInfo.UnitPrice = decimal.Parse(GetCellvalue(currentRow.GetCell(10)));
                }
                if (!string.IsNullOrEmpty(GetCellvalue(currentRow.GetCell(11))))
                {
                    prodInfo.DeductAmount = decimal.Parse(GetCellvalue(currentRow.GetCell(11)));
                }
                if (!string.IsNullOrEmpty(GetCellvalue(currentRow.GetCell(12))))
                {
                    prodInfo.Amount = decimal.Parse(GetCellvalue(currentRow.GetCell(12)));
                }
                prodInfo.Remarks = GetCellvalue(currentRow.GetCell(13));
                orderBillInfo.ProdInfos.Add(prodInfo);

                // 判断该产品是不是demo
                var produts = IocApp.Get<IProductRepository>().Query<ProdInfo>(x => x.IsDemo != null && x.IsDemo.Value).List();
                foreach (var order in orderBillInfo.ProdInfos)
                {
                    var target = produts.SingleOrDefault(x => (int)x.Status == -1 && CompareProd(x, order));
                    if (target != null)
                    {
                        orderBillInfo.IsDemo = true;
                    }
                }
            }
        }

        private bool CompareProd(ProdInfo prod, ProdInfoOfPurchaseOrder toProd)
        {
            if (prod == null || toProd == null) return false;
            // Name, spec and unit are joined with commas. Example: "ab"+"c" gives "ab,c", which
            // differs from "a,bc", whereas MargeProdInfo would make both "abc". A null part
            // formats as empty.
            var p1 = string.Format("{0},{1},{2}", prod.ProdName, prod.DescItem, prod.Unit);
            var p2 = string.Format("{0},{1},{2}", toProd.ProdName, toProd.DescItem, toProd.Unit);
            return p1 == p2;
        }

        /// <summary>
        /// Prepares the related-bill lists for the current order. Existing list instances are
        /// cleared rather than replaced, and InitBillInfo then fills them. With no current order
        /// the lists are left untouched.
        /// </summary>
        private void InitChildList()
        {
            var currentInfo = GetCurrentInfo();
            if (currentInfo == null) return;
            if (ReceiverBillInfos == null)
                ReceiverBillInfos = new List<ReceiverBillInfo>();
            if (ReturnedBillInfos == null)
                ReturnedBillInfos = new List<ReturnedBillInfo>();
            if (EnterWarehouseBillInfos == null)
                EnterWarehouseBillInfos = new List<EnterWarehouseBillInfo>();
            ReceiverBillInfos.Clear();
            ReturnedBillInfos.Clear();
            EnterWarehouseBillInfos.Clear();
            InitBillInfo(currentInfo);
        }

        public double? SumReturnedPrice
        {
            get
            {
                // Returns 0 for a missing or empty list; otherwise it sums AggregateAmount and
                // converts the sum to double.
                if (ReturnedBillInfos == null || !ReturnedBillInfos.Any()) return 0;
                return (double)ReturnedBillInfos.Sum(item => item.AggregateAmount);
            }
        }
        public double? SumEnterWarehousePrice
        {
            get
            {
                // Same rule as SumReturnedPrice, applied to warehouse entries.
                if (EnterWarehouseBillInfos == null || !EnterWarehouseBillInfos.Any()) return 0;
                return (double)EnterWarehouseBillInfos.Sum(item => item.AggregateAmount);
            }
        }
        public IList<ReceiverBillInfo> ReceiverBillInfos { get; set; }
        public double? SumReceiverPrice
        {
            get
            {
                // Same rule as SumReturnedPrice, applied to receipts.
                if (ReceiverBillInfos == null || !ReceiverBillInfos.Any()) return 0;
                return (double)ReceiverBillInfos.Sum(item => item.AggregateAmount);
            }
        }

        /// <summary>
        /// 获取收货单集合视图数据
        /// </summary>
        public ICollectionView ReceiverBillCollectionView { get; set; }
        /// <summary>
        /// 退货单
        /// </summary>
        public IList<ReturnedBillInfo> ReturnedBillInfos { get; set; }

        /// <summary>
        /// 获取退货单集合视图数据
        /// </summary>
        public ICollectionView ReturnedBillCollectionView { get; set; }
        /// <summary>
        /// 入库单
        /// </summary>
        public List<EnterWarehouseBillInfo> EnterWarehouseBillInfos { get; set; }
        /// <summary>
        /// 获取入库单集合视图数据
        /// </summary>
        public ICollectionView EnterWarehouseCollectionView { get; set; }
        /// <summary>
        /// Payment-history rows for the current order. SumMyInPayHis totals them, and ReadPayBill
        /// opens one of them.
        /// </summary>
        public List<PayHis> PayHises { get; set; }
        /// <summary>
        /// 获取收付款单集合视图数据
        /// </summary>
        public ICollectionView PayHisesCollectionView { get; set; }
        /// <summary>
        /// 我方付款合计
        /// </summary>
        public double? SumMyInPayHis
        {
            get
            {
                // A missing or empty list returns 0 before summing.
                if (PayHises == null)
                {
                    return 0;
                }
                int count = PayHises.Count;
                if (count == 0)
                {
                    return 0;
                }
                // Sums the PayMy values of all history rows.
                return PayHises.Select(x => x.PayMy).Sum().Value;
            }
        }

        /// <summary>
        /// 查看付款单
        /// </summary>
        /// <param name="info"></param>
        public void ReadPayBill(PayHis info)
        {
            // Fetches the payment record again by the row's BillNo and shows it read-only in a
            // dialog.
            var viewModel = IocApp.Get<IOnlyReadPaymentrecordDetailViewModel>();
            var billInfo = IocApp.Get<IPaymentrecordRepository>().GetByNo<PaymentrecordInfo>(info.BillNo);
            viewModel.DetailViewModelMode = DetailViewModelMode.NoChangeInfo;
            viewModel.InitRead(billInfo);
            ViewManager.ShowDialog(viewModel);
        }
        #endregion

        #endregion
    }
}
