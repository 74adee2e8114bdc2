using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.NH;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Module.Interface.Home.ViewModels;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Module.Interface.BaseBill.Repositories;
using Quabevo.Module.Interface.PurchaseOrder.ViewModels;
using Quabevo.Module.Interface.QuoteBill.Repositories;
using Quabevo.Module.Interface.PurchaseOrder.Repositories;
using Quabevo.Module.Interface.QuoteBill.ViewModels;
using Quabevo.Module.Interface.ReceiverInfo.ViewModels;
using Quabevo.Module.Interface.WarehouseBill.Repositories;
using Quabevo.Module.Interface.WarehouseBill.ViewModels;
using Quabevo.Module.Interface.Home.Constants;
using Quabevo.Domain.Modules.Products;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Module.Repository.Interface;
using Quabevo.Module.Interface.Product.Repositories;
using Quabevo.Module.Interface.Product.ViewModels;
namespace Quabevo.Module.Home.ViewModels
{
    internal class MessageCenterListManagerViewModel : ScreenViewModel, IMessageCenterListManagerViewModel
    {
        protected ICollectionView _unReadQuoteInfosView;
        protected int _unReadQuoteInfosCount;
        protected bool _unReadQuoteIsNew = false;
        private int _selectedTabIndex;
        public IList<UnReadQuoteInfo> UnReadQuoteInfos { get; set; }

        public ICollectionView UnReadQuoteInfosView
        {
            get { return _unReadQuoteInfosView; }
            set { _unReadQuoteInfosView = value; }
        }

        public int UnReadQuoteInfosCount
        {
            get { return _unReadQuoteInfosCount; }
            set { _unReadQuoteInfosCount = value; }
        }

        public void RefreshUnReadQuoteData()
        {
            var selectedBillNo = UnReadQuoteInfosView.CurrentItem.SaftyGetProperty<string, UnReadQuoteInfo>(x => x.BillNo);
            UnReadQuoteInfo selectedInfo = null;
            UnReadQuoteInfos.Clear();

            IList<QuoteBillInfo> listInfos;


            listInfos = IocApp.Get<IQuoteBillRepository>().Query<QuoteBillInfo>(x => x.HasRead == false).List();
            foreach (var item in listInfos)
            {
                var info = UnReadQuoteInfo.New(
                    item.BillNo,
                    item.SuperiorInfo.BillTitle,
                    item.SupplierName,
                    item.ProdAbstract,
                    item.QuoteDate,
                    item.AggregateAmount,
                    item.UIProdInfos.Count);

                UnReadQuoteInfos.Add(info);


                if (info.BillNo == selectedBillNo)
                {
                    selectedInfo = info;
                }
            }




            UnReadQuoteInfosView.Refresh();



            if (selectedInfo == null)
            {
                UnReadQuoteInfosView.MoveCurrentToFirst();
            }
            else
            {
                UnReadQuoteInfosView.MoveCurrentTo(selectedInfo);
            }

            _unReadQuoteIsNew = true;
        }

        public void ReadQuoteBillDetail()
        {
            if (UnReadQuoteInfosView.CurrentItem == null) return;

            var billNo = UnReadQuoteInfosView.CurrentItem.SaftyGetProperty<string, UnReadQuoteInfo>(x => x.BillNo);

            var detailViewModel = IocApp.Get<IReadQuoteBillDetailViewModel>();


            var info = IocApp.Get<IQuoteBillRepository>().GetByNo<QuoteBillInfo>(billNo);
            ViewManager.ShowDetail(detailViewModel, DetailViewModelMode.Read, info);
        }

        public void ReadQuoteBillDetail(IMessageCenterInfo info)
        {
            var detailViewModel = IocApp.Get<IReadQuoteBillDetailViewModel>();

            var billInfo = IocApp.Get<IQuoteBillRepository>().GetByNo<QuoteBillInfo>(info.BillNo);
            ViewManager.ShowDetail(detailViewModel, DetailViewModelMode.Read, billInfo);
        }


        public int SelectedTabIndex
        {
            get { return _selectedTabIndex; }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            InitMessageList();
        }

        protected override void OnActivate()
        {
            base.OnActivate();

            _orderDelayIsNew = false;
            _orderDeliveryIsNew = false;
            _unReadQuoteIsNew = false;
            _negativeStockIsNew = false;
            InitMessageList();

            IList<WarehouseInfo> warehouseInfos;
            warehouseInfos = IocApp.Get<IWarehouseBillRepository>().Query<WarehouseInfo>(null).List();
            NegativeStockInfosCount = warehouseInfos.Count(x => x.NowQuantity < 0 && x.NowQuantity != null && x.IsIgnoreRemind == false);



            IList<PurchaseOrderBillInfo> purchaseOrderInfos;
            purchaseOrderInfos = IocApp.Get<IPurchaseOrderBillRepository>().Query<PurchaseOrderBillInfo>(null).List();

            OrderDelayInfosCount = purchaseOrderInfos.Count(x => (x.DeliveryDeadlineDate.Value.AddDays(1) - DateTime.Now).TotalDays >= 0 &&
            (x.DeliveryDeadlineDate.Value.AddDays(1) - DateTime.Now).TotalDays < 4
            && x.ProdStatus != "全部交付");
            OrderDeliveryInfosCount = purchaseOrderInfos.Count(x => (int)(x.DeliveryDeadlineDate.Value - DateTime.Now).TotalDays < 0 && !x.IsIgnoreRemind && x.ProdStatus != "全部交付");



            IList<QuoteBillInfo> listInfos;

            listInfos = IocApp.Get<IQuoteBillRepository>().Query<QuoteBillInfo>(x => x.HasRead == false).List();
            UnReadQuoteInfosCount = listInfos.Count;
        }

        private void InitMessageList()
        {
            if (OrderDelayInfos == null)
            {
                UnReadQuoteInfos = new List<UnReadQuoteInfo>();
                UnReadQuoteInfosView = CollectionViewSource.GetDefaultView(UnReadQuoteInfos);

                OrderDelayInfos = new List<OrderDelayInfo>();
                OrderDelayInfosView = CollectionViewSource.GetDefaultView(OrderDelayInfos);

                OrderDeliveryInfos = new List<OrderDeliveryInfo>();
                OrderDeliveryInfosIgnore = new List<OrderDeliveryInfo>();
                OrderDeliveryInfosView = CollectionViewSource.GetDefaultView(OrderDeliveryInfos);
                OrderDeliveryInfosIgnoreView = CollectionViewSource.GetDefaultView(OrderDeliveryInfosIgnore);

                NegativeStockInfos = new List<WarehouseInfo>();
                NegativeStockInfosIgnore = new List<WarehouseInfo>();
                NegativeStockInfosView = CollectionViewSource.GetDefaultView(NegativeStockInfos);
                NegativeStockInfosIgnoreView = CollectionViewSource.GetDefaultView(NegativeStockInfosIgnore);
            }

            switch (_selectedTabIndex)
            {
                case 0: if (!_unReadQuoteIsNew)RefreshUnReadQuoteData();break;
                case 1: if (!_orderDelayIsNew)RefreshOrderDelayData();break;
                case 2: if (!_orderDeliveryIsNew)RefreshOrderDeliveryData();break;
                case 3: if (!_negativeStockIsNew)RefreshNegativeStockData();break;
                default: break;
            }
        }

        public override string DisplayName
        {
            get { return "消息中心"; }
        }

        #region 缺货提醒

        protected ICollectionView _negativeStockInfosView;
        protected ICollectionView _negativeStockInfosIgnoreView;
        public IList<WarehouseInfo> NegativeStockInfos { get; set; }
        public IList<WarehouseInfo> NegativeStockInfosIgnore { get; set; }
        public ICollectionView NegativeStockInfosView
        {
            get { return _negativeStockInfosView; }
            set { _negativeStockInfosView = value; }
        }

        public ICollectionView NegativeStockInfosIgnoreView
        {
            get { return _negativeStockInfosIgnoreView; }
            set { _negativeStockInfosIgnoreView = value; }
        }

        private int _negativeStockInfosCount;
        private bool _negativeStockIsNew = false;

        public int NegativeStockInfosCount
        {
            get { return _negativeStockInfosCount; }
            set { _negativeStockInfosCount = value; }
        }

        public void RefreshNegativeStockData()
        {
            var selectedNo = NegativeStockInfosView.CurrentItem.SaftyGetProperty<string, WarehouseInfo>(x => x.ProdNo);
            WarehouseInfo selectedInfo = null;
            var selectedIgnoreNo = NegativeStockInfosIgnoreView.CurrentItem.SaftyGetProperty<string, WarehouseInfo>(x => x.ProdNo);
            WarehouseInfo selectedIgnoreInfo = null;
            NegativeStockInfos.Clear();
            NegativeStockInfosIgnore.Clear();


            var repository = IocApp.Get<IWarehouseBillRepository>();
            IList<WarehouseInfo> warehouseInfos;
            warehouseInfos = repository.Query<WarehouseInfo>(x => x.NowQuantity < 0).List();
            warehouseInfos = warehouseInfos.OrderByDescending(x => x.NowQuantity).ToList();
            var prodInfos = IocApp.Get<IProductRepository>().Query<ProdInfo>(null).List();
            foreach (var info in warehouseInfos)
            {
                info.ProdInfo = prodInfos.SingleOrDefault(prod => prod.ProdNo == info.ProdNo);
                if (!info.IsIgnoreRemind)
                {
                    NegativeStockInfos.Add(info);

                    if (info.ProdNo == selectedNo)
                        selectedInfo = info;
                }
                else
                {
                    NegativeStockInfosIgnore.Add(info);

                    if (info.ProdNo == selectedIgnoreNo)
                    {
                        selectedIgnoreInfo = info;
                    }
                }

            }

            NegativeStockInfosView.Refresh();
            if (selectedInfo == null)
            {
                NegativeStockInfosView.MoveCurrentToFirst();
            }
            else
            {
                NegativeStockInfosView.MoveCurrentTo(selectedInfo);
            }


            NegativeStockInfosIgnoreView.Refresh();
            if (selectedIgnoreInfo == null)
            {
                NegativeStockInfosIgnoreView.MoveCurrentToFirst();
            }
            else
            {
                NegativeStockInfosIgnoreView.MoveCurrentTo(selectedIgnoreInfo);
            }

            _negativeStockIsNew = true;
        }

        public void NegativeStockOrderBill()
        {
            if (NegativeStockInfosView.CurrentItem == null) return;
            var info = (WarehouseInfo)NegativeStockInfosView.CurrentItem;

            var purchaseOrderInfo = PurchaseOrderBillInfo.New();
            var prodInfo = info.ProdInfo;
            purchaseOrderInfo.ProdInfos.Add(ProdInfoOfPurchaseOrder.Copy(prodInfo));
            foreach (var prod in purchaseOrderInfo.ProdInfos)
            {
                prod.UnitPrice = prodInfo.ReferencePrice;
            }

            ViewManager.ShowDetail<IPurchaseOrderBillDetailViewModel>(DetailViewModelMode.New, purchaseOrderInfo);
        }

        public void NegativeStockIgnoreOrderBill()
        {
            if (NegativeStockInfosIgnoreView.CurrentItem == null) return;
            var info = (WarehouseInfo)NegativeStockInfosIgnoreView.CurrentItem;

            var purchaseOrderInfo = PurchaseOrderBillInfo.New();
            var prodInfo = info.ProdInfo;
            purchaseOrderInfo.ProdInfos.Add(ProdInfoOfPurchaseOrder.Copy(prodInfo));
            foreach (var prod in purchaseOrderInfo.ProdInfos)
            {
                prod.UnitPrice = prodInfo.ReferencePrice;
            }

            ViewManager.ShowDetail<IPurchaseOrderBillDetailViewModel>(DetailViewModelMode.New, purchaseOrderInfo);
        }

        public void NegativeStockReceiveProd()
        {
            if (NegativeStockInfosView.CurrentItem == null) return;
            var info = (WarehouseInfo)NegativeStockInfosView.CurrentItem;

            var receiverInfo = ReceiverBillInfo.New();
            var prodInfo = info.ProdInfo;
            receiverInfo.ProdInfos.Add(ProdInfoOfReceiverBillInfo.Copy(prodInfo));
            foreach (var prod in receiverInfo.ProdInfos)
            {
                prod.UnitPrice = prodInfo.ReferencePrice;
            }

            ViewManager.ShowDetail<IReceiverBillDetailViewModel>(DetailViewModelMode.New, receiverInfo);
        }

        public void NegativeStockIgnoreReceiveProd()
        {
            if (NegativeStockInfosIgnoreView.CurrentItem == null) return;
            var info = (WarehouseInfo)NegativeStockInfosIgnoreView.CurrentItem;

            var receiverInfo = ReceiverBillInfo.New();
            var prodInfo = info.ProdInfo;
            receiverInfo.ProdInfos.Add(ProdInfoOfReceiverBillInfo.Copy(prodInfo));
            foreach (var prod in receiverInfo.ProdInfos)
            {
                prod.UnitPrice = prodInfo.ReferencePrice;
            }

            ViewManager.ShowDetail<IReceiverBillDetailViewModel>(DetailViewModelMode.New, receiverInfo);
        }

        public void ReadProdDetail(WarehouseInfo info)
        {
            var detailViewModel = IocApp.Get<IReadProductDetailViewModel>();
            var prod = IocApp.Get<IProductRepository>().Query<ProdInfo>(p => p.ProdNo == info.ProdNo).List()[0];
            ViewManager.ShowDetail(detailViewModel, DetailViewModelMode.Read, prod);
        }

        public void OpenWarehouseList()
        {
            if (NegativeStockInfosView.CurrentItem == null) return;
            var info = (WarehouseInfo)NegativeStockInfosView.CurrentItem;

            ViewManager.ShowDetail<IEnterWarehouseBillDetailViewModel>(DetailViewModelMode.New, info);
        }

        public void OpenIgnoreWarehouseList()
        {
            if (NegativeStockInfosIgnoreView.CurrentItem == null) return;
            var info = (WarehouseInfo)NegativeStockInfosIgnoreView.CurrentItem;

            ViewManager.ShowDetail<IEnterWarehouseBillDetailViewModel>(DetailViewModelMode.New, info);
        }
        public void OpenWarehouseList(WarehouseInfo info)
        {
            ViewManager.ShowDetail<IEnterWarehouseBillDetailViewModel>(DetailViewModelMode.New, info);
        }

        public void IgnoreProd()
        {
            if (NegativeStockInfosView.CurrentItem == null) return;
            var info = (WarehouseInfo)NegativeStockInfosView.CurrentItem;

            var result = IocApp.Get<IWarehouseBillRepository>().Query<WarehouseInfo>(p => p.ProdNo == info.ProdNo).List();
            var warehouseInfo = result[0];
            warehouseInfo.IsIgnoreRemind = true;

            IocApp.Get<IWarehouseBillRepository>().Save(warehouseInfo);

            RefreshNegativeStockData();
            NegativeStockInfosCount -= 1;
        }

        public void IgnoreProd(WarehouseInfo info)
        {
            var result = IocApp.Get<IWarehouseBillRepository>().Query<WarehouseInfo>(p => p.ProdNo == info.ProdNo).List();
            var warehouseInfo = result[0];
            warehouseInfo.IsIgnoreRemind = true;

            IocApp.Get<IWarehouseBillRepository>().Save(warehouseInfo);

            RefreshNegativeStockData();
            NegativeStockInfosCount -= 1;
        }


        #endregion

        #region 订单逾期发货

        public IList<OrderDeliveryInfo> OrderDeliveryInfos { get; set; }
        public IList<OrderDeliveryInfo> OrderDeliveryInfosIgnore { get; set; }
        protected ICollectionView _orderDeliveryInfosView;
        protected ICollectionView _orderDeliveryInfosIgnoreView;

        public ICollectionView OrderDeliveryInfosView
        {
            get { return _orderDeliveryInfosView; }
            set { _orderDeliveryInfosView = value; }
        }

        public ICollectionView OrderDeliveryInfosIgnoreView
        {
            get { return _orderDeliveryInfosIgnoreView; }
            set { _orderDeliveryInfosIgnoreView = value; }
        }

        private int _orderDeliveryInfosCount;
        private bool _orderDeliveryIsNew = false;

        public int OrderDeliveryInfosCount
        {
            get { return _orderDeliveryInfosCount; }
            set { _orderDeliveryInfosCount = value; }
        }

        public void RefreshOrderDeliveryData()
        {
            var selectedNo = OrderDeliveryInfosView.CurrentItem.SaftyGetProperty<string, OrderDeliveryInfo>(x => x.BillNo);
            OrderDeliveryInfo selectedInfo = null;
            var selectedIgnoreNo = OrderDeliveryInfosIgnoreView.CurrentItem.SaftyGetProperty<string, OrderDeliveryInfo>(x => x.BillNo);
            OrderDeliveryInfo selectedIgnoreInfo = null;
            OrderDeliveryInfos.Clear();
            OrderDeliveryInfosIgnore.Clear();

            IList<PurchaseOrderBillInfo> listInfos;
            listInfos = IocApp.Get<IPurchaseOrderBillRepository>().Query<PurchaseOrderBillInfo>(null).List();
            listInfos = listInfos.OrderBy(x => (int)(x.DeliveryDeadlineDate.Value - DateTime.Now).TotalDays).ToList();
            foreach (var item in listInfos)
            {
                //交货日期
                var daysToDeadline = (int)(item.DeliveryDeadlineDate.Value - DateTime.Now).TotalDays;
                if (daysToDeadline >= 0 || item.ProdStatus == "全部交付") continue;
                else if (!item.IsIgnoreRemind)
                {
                    var info = OrderDeliveryInfo.New(
                    item.BillNo,
                    item.CustomBillNo,
                    item.PurchaseOrderDate.Value,
                    item.ProdAbstract,
                    item.ProdStatus,
                     item.DeliveryDeadlineDate.Value,
                    -daysToDeadline,
                    item.IsDemo,
                    item.UIProdInfos.Count);

                    OrderDeliveryInfos.Add(info);


                    if (info.BillNo == selectedNo)
                    {
                        selectedInfo = info;
                    }
                }
                else
                {
                    var info = OrderDeliveryInfo.New(
                   item.BillNo,
                   item.CustomBillNo,
                   item.PurchaseOrderDate.Value,
                   item.ProdAbstract,
                   item.ProdStatus,
                    item.DeliveryDeadlineDate.Value,
                   -daysToDeadline,
                   item.IsDemo,
                   item.UIProdInfos.Count);

                    OrderDeliveryInfosIgnore.Add(info);


                    if (info.BillNo == selectedIgnoreNo)
                    {
                        selectedIgnoreInfo = info;
                    }
                }
            }




            OrderDeliveryInfosView.Refresh();
            if (selectedInfo == null)
            {
                OrderDeliveryInfosView.MoveCurrentToFirst();
            }
            else
            {
                OrderDeliveryInfosView.MoveCurrentTo(selectedInfo);
            }

            OrderDeliveryInfosIgnoreView.Refresh();
            if (selectedIgnoreInfo == null)
            {
                OrderDeliveryInfosIgnoreView.MoveCurrentToFirst();
            }
            else
            {
                OrderDeliveryInfosIgnoreView.MoveCurrentTo(selectedIgnoreInfo);
            }

            _orderDeliveryIsNew = true;
        }

        protected bool _isStartedOrderDeliverySearchInfos;
        private string _orderDeliverySearchString;

        public string OrderDeliverySearchString
        {
            get { return _orderDeliverySearchString; }
        }

        public void OrderDeliveryFilterInfos(KeyEventArgs e = null)
        {
            if (e != null && e.Key != Key.Enter || OrderDeliveryInfos == null) return;
            if (_isStartedOrderDeliverySearchInfos) return;

            _isStartedOrderDeliverySearchInfos = true;

            if (string.IsNullOrEmpty(OrderDeliverySearchString)) OrderDeliveryInfosView.Filter = null;
            else
            {
                OrderDeliveryInfosView.Filter = p => p.SaftyGetProperty<bool, OrderDeliveryInfo>(info => info.BillNo.CompareContains(OrderDeliverySearchString));
                OrderDeliveryInfosView.MoveCurrentToFirst();
                OrderDeliveryInfosView.Refresh();
            }
            //当过滤执行完毕时再过滤重置状态
            _isStartedOrderDeliverySearchInfos = false;
        }

        protected bool _isStartedOrderDeliveryIgnoreSearchInfos;
        private string _orderDeliveryIgnoreSearchString;

        public string OrderDeliveryIgnoreSearchString
        {
            get { return _orderDeliveryIgnoreSearchString; }
        }

        public void OrderDeliveryFilterInfosIgnore(KeyEventArgs e = null)
        {
            if (e != null && e.Key != Key.Enter || OrderDeliveryInfos == null) return;
            if (_isStartedOrderDeliveryIgnoreSearchInfos) return;

            _isStartedOrderDeliveryIgnoreSearchInfos = true;

            if (string.IsNullOrEmpty(OrderDeliveryIgnoreSearchString)) OrderDeliveryInfosIgnoreView.Filter = null;
            else
            {
                OrderDeliveryInfosIgnoreView.Filter = p => p.SaftyGetProperty<bool, OrderDeliveryInfo>(info => info.BillNo.CompareContains(OrderDeliveryIgnoreSearchString));
                OrderDeliveryInfosIgnoreView.MoveCurrentToFirst();
                OrderDeliveryInfosIgnoreView.Refresh();
            }
            //当过滤执行完毕时再过滤重置状态
            _isStartedOrderDeliveryIgnoreSearchInfos = false;
        }

        public void IgnoreBill()
        {
            if (OrderDeliveryInfosView.CurrentItem == null) return;
            var billNo = OrderDeliveryInfosView.CurrentItem.SaftyGetProperty<string, OrderDeliveryInfo>(x => x.BillNo);

            var info = IocApp.Get<IPurchaseOrderBillRepository>().GetByNo<PurchaseOrderBillInfo>(billNo);
            info.IsIgnoreRemind = true;
            IocApp.Get<IPurchaseOrderBillRepository>().Save(info);

            RefreshOrderDeliveryData();
            OrderDeliveryInfosCount -= 1;
        }

        public void IgnoreBill(OrderDeliveryInfo info)
        {
            var billInfo = IocApp.Get<IPurchaseOrderBillRepository>().GetByNo<PurchaseOrderBillInfo>(info.BillNo);
            billInfo.IsIgnoreRemind = true;
            IocApp.Get<IPurchaseOrderBillRepository>().Save(billInfo);

            RefreshOrderDeliveryData();
            OrderDeliveryInfosCount -= 1;
        }

        #endregion

        #region 订单发货延误

        public IList<OrderDelayInfo> OrderDelayInfos { get; set; }

        protected ICollectionView _orderDelayInfosView;


        public ICollectionView OrderDelayInfosView
        {
            get { return _orderDelayInfosView; }
            set { _orderDelayInfosView = value; }
        }

        private int _orderDelayInfosCount;
        private bool _orderDelayIsNew = false;

        public int OrderDelayInfosCount
        {
            get { return _orderDelayInfosCount; }
            set { _orderDelayInfosCount = value; }
        }

        public void RefreshOrderDelayData()
        {
            var selectedNo = OrderDelayInfosView.CurrentItem.SaftyGetProperty<string, OrderDelayInfo>(x => x.BillNo);
            OrderDelayInfo selectedInfo = null;
            OrderDelayInfos.Clear();

            IList<PurchaseOrderBillInfo> listInfos;
            listInfos = IocApp.Get<IPurchaseOrderBillRepository>().Query<PurchaseOrderBillInfo>(null).List();
            listInfos = listInfos.OrderBy(x => (int)(x.DeliveryDeadlineDate.Value.AddDays(1) - DateTime.Now).TotalDays).ToList();
            foreach (var item in listInfos)
            {
                //交货日期
                var daysToDeadline = (item.DeliveryDeadlineDate.Value.AddDays(1) - DateTime.Now).TotalDays;
                if (daysToDeadline < 4 && daysToDeadline >= 0 && item.ProdStatus != "全部交付")
                {

                    var info = OrderDelayInfo.New(
                    item.BillNo,
                    item.CustomBillNo,
                     item.PurchaseOrderDate.Value,
                    item.ProdAbstract,
                    item.ProdStatus,
                         item.DeliveryDeadlineDate.Value,
                    (int)daysToDeadline,
                    item.IsDemo,
                    item.UIProdInfos.Count);

                    OrderDelayInfos.Add(info);


                    if (info.BillNo == selectedNo) selectedInfo = info;
                }

            }


            OrderDelayInfosView.Refresh();
            if (selectedInfo == null)
            {
                OrderDelayInfosView.MoveCurrentToFirst();
            }
            else
            {
                OrderDelayInfosView.MoveCurrentTo(selectedInfo);
            }

            _orderDelayIsNew = true;
        }

        public void ReadBillDetail(IMessageCenterInfo info)
        {
            var detailViewModel = IocApp.Get<IReadPurchaseOrderBillDetailViewModel>();
            var billInfo = IocApp.Get<IPurchaseOrderBillRepository>().GetByNo<PurchaseOrderBillInfo>(info.BillNo);
            ViewManager.ShowDetail(detailViewModel, DetailViewModelMode.Read, billInfo);
        }

        public void ReceiveProd()
        {
            if (OrderDelayInfosView.CurrentItem == null) return;
            var info = (IMessageCenterInfo)OrderDelayInfosView.CurrentItem;
            ReceiveProd(info);
        }

        public void OrderDeliveryInfoReceiveProd()
        {
            if (OrderDeliveryInfosView.CurrentItem == null) return;
            var info = (IMessageCenterInfo)OrderDeliveryInfosView.CurrentItem;
            ReceiveProd(info);
        }

        public void OrderDeliveryIgnoreInfoReceiveProd()
        {
            if (OrderDeliveryInfosIgnoreView.CurrentItem == null) return;
            var info = (IMessageCenterInfo)OrderDeliveryInfosIgnoreView.CurrentItem;
            ReceiveProd(info);
        }

        public void ReceiveProd(IMessageCenterInfo info)
        {
            var detailViewModel = IocApp.Get<IReadPurchaseOrderBillDetailViewModel>();
            var billInfo = IocApp.Get<IPurchaseOrderBillRepository>().GetByNo<PurchaseOrderBillInfo>(info.BillNo);
            ViewManager.ShowDetail<IReceiverBillDetailViewModel>(DetailViewModelMode.New, billInfo);
        }

        public void OrderDelayEnterWarehouse()
        {
            if (OrderDelayInfosView.CurrentItem == null) return;
            var info = (IMessageCenterInfo)OrderDelayInfosView.CurrentItem;
            EnterWarehouse(info);
        }

        public void OrderDeliveryEnterWarehouse()
        {
            if (OrderDeliveryInfosView.CurrentItem == null) return;
            var info = (IMessageCenterInfo)OrderDeliveryInfosView.CurrentItem;
            EnterWarehouse(info);
        }

        public void OrderDeliveryIgnoreEnterWarehouse()
        {
            if (OrderDeliveryInfosIgnoreView.CurrentItem == null) return;
            var info = (IMessageCenterInfo)OrderDeliveryInfosIgnoreView.CurrentItem;
            EnterWarehouse(info);
        }

        public void EnterWarehouse(IMessageCenterInfo info)
        {
            var billInfo = IocApp.Get<IPurchaseOrderBillRepository>().GetByNo<PurchaseOrderBillInfo>(info.BillNo);
            ViewManager.ShowDetail<IEnterWarehouseBillDetailViewModel>(DetailViewModelMode.New, billInfo);
        }

        protected bool _isStartedOrderDelaySearchInfos;
        private string _orderDelaySearchString;

        public string OrderDelaySearchString
        {
            get { return _orderDelaySearchString; }
        }

        public void OrderDelayFilterInfos(KeyEventArgs e = null)
        {
            if (e != null && e.Key != Key.Enter || OrderDelayInfos == null) return;
            if (_isStartedOrderDelaySearchInfos) return;

            _isStartedOrderDelaySearchInfos = true;

            if (string.IsNullOrEmpty(OrderDelaySearchString)) OrderDelayInfosView.Filter = null;
            else
            {
                OrderDelayInfosView.Filter = p => p.SaftyGetProperty<bool, OrderDelayInfo>(info => info.BillNo.CompareContains(OrderDelaySearchString));
                OrderDelayInfosView.MoveCurrentToFirst();
                OrderDelayInfosView.Refresh();
            }
            //当过滤执行完毕时再过滤重置状态
            _isStartedOrderDelaySearchInfos = false;
        }

        #endregion
    }
}
