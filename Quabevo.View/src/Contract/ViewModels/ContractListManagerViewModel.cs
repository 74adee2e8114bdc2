/*
 * Backs the contract list screen: it loads contracts from the shared ListDataFactory cache,
 * filters them in the UI by search text, ordering status and a left navigation tree, and shows the
 * purchase-order history of the selected contract. Selecting a row runs ItemSelectChanaged, which
 * calls InitPurchaseOrderHis to refill one history list that is reused across selections, then
 * raises change notices for its count and amount total. Tree clicks pass through
 * FilterSelectedItemChanged into Navigate, which swaps the collection filter. Modify and Delete
 * first ask HasRelatedorder whether purchase orders reference the contract, and stop when that
 * lookup yields no list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.WPF.Infrastructure;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Core.WPF.Infrastructure.Controls.TreeViewEx;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Data.Service;
using Quabevo.Data.Entity;
using Quabevo.Module.Bill.Base;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Interface;
using Quabevo.View.Interface.Contract;
using Quabevo.View.Interface.PurchaseOrderBill;
using Quabevo.Shell.Interface.ViewModels;
using Microsoft.Win32;
using System.Windows.Controls.Primitives;
using System.IO;
using System.Linq.Expressions;


namespace Quabevo.View.Contract.ViewModels
{
    /// <summary>
    /// Adds contract-specific filtering, navigation, order history and status upkeep on top of
    /// BillListManagerViewModel.
    /// </summary>
    public class ContractListManagerViewModel : BillListManagerViewModel<ContractInfo, IContractDetailViewModel>, IContractListManagerViewModel
    {
        public override IContainerManagerViewModel ContainerViewModel
        {
            get
            {
                
                // Resolved through ClassFactory on every read, so FilterInfos, Navigate and
                // FilterSelectedItemChanged each query the factory rather than holding a field.
                return ClassFactory.GetInstance<IContainerContractManagerViewModel>();
            }
        }

        protected const string FilterProd = "Prod";
        protected const string FilterSupplier = "Supplier";
        /// <summary>
        /// Key of the free-text search value that FilterItem matches against contract number,
        /// supplier name, supplier number, product names and product numbers.
        /// </summary>
        protected const string FilterContractNo = "ContractNo";


        protected IProdInfoService prodInfoService;
        private IContractService contractService;
        private IPurchaseOrderService purchaseOrderService;
        private ProdInfoService _ProdInfoService;
        protected ISupplierInfoService supplierInfoService;

        public ContractListManagerViewModel(IContractService _contractService,
            ISupplierInfoService _supplierInfoService,
            IPurchaseOrderService _purchaseOrderService,
            ProdInfoService _prodInfoService)
        {
            // The concrete ProdInfoService argument is kept through the IProdInfoService field,
            // which ReadContractProdInfo uses to load products.
            prodInfoService = _prodInfoService;
            supplierInfoService = _supplierInfoService;
            contractService = _contractService;
            purchaseOrderService = _purchaseOrderService;
            DisplayName = "合约管理";
        }

        #region 交易记录


        /// <summary>
        /// Set by ChildViewLoaded and read by CloseChildView, so ChildViewLoaded must run before
        /// CloseChildView.
        /// </summary>
        protected ChildWindow _childView;
        protected ICollectionView _purchaseOrderHissCollectionView;

        public ICollectionView PurchaseOrderHissCollectionView
        {
            get { return _purchaseOrderHissCollectionView; }
            set
            {
                _purchaseOrderHissCollectionView = value;
                NotifyOfPropertyChange(() => PurchaseOrderHissCollectionView);
            }
        }

        /// <summary>
        /// Reports 0 until InitPurchaseOrderHis has created the history list.
        /// </summary>
        public int PurchaseOrderHisCount
        {
            get
            {
                if (PurchaseOrderHiss == null)
                {
                    return 0;
                }

                return PurchaseOrderHiss.Count;
            }
        }

        public List<PurchaseOrderHis> PurchaseOrderHiss { get; set; }

        /// <summary>
        /// Rebuilds the order history of the current contract in place: the list is cleared and
        /// refilled rather than replaced, so the bound collection view and its sort stay attached.
        /// </summary>
        private void InitPurchaseOrderHis()
        {
            var currentInfo = GetCurrentInfo();

            // Created once on first use; the view sorts newest PurchaseOrderDate first, and later
            // calls reuse both objects.
            if (PurchaseOrderHiss == null)
            {
                PurchaseOrderHiss = new List<PurchaseOrderHis>();
                PurchaseOrderHissCollectionView = CollectionViewSource.GetDefaultView(PurchaseOrderHiss);
                PurchaseOrderHissCollectionView.SortDescriptions.Add(new SortDescription("PurchaseOrderDate", ListSortDirection.Descending));
            }
            // With no current contract the history is emptied, so the count and total fall to 0.
            if (currentInfo == null)
            {
                PurchaseOrderHiss.Clear();
            }
            else
            {
                var purchaseOrders = purchaseOrderService.GetPurchaseOrderByCustomContractNo(currentInfo.CustomNo);
                // Keeps only orders whose CustomContractNo exactly equals the contract's CustomNo,
                // whatever the service query matched.
                purchaseOrders = purchaseOrders.Where(x => x.CustomContractNo == currentInfo.CustomNo).ToList();
                PurchaseOrderHiss.Clear();
                foreach (var p in purchaseOrders)
                {
                    // Loads the full bill with its product lines, which the summary loop below
                    // needs.
                    var purchaseOrder = purchaseOrderService.GetRelativeEntity(p) as PurchaseOrderBillInfo;

                    // The summary uses the first line's product name and sums every line's Amount;
                    // e.g. lines "A" at 100 and "B" at 50 give "A等 2项" and 150, while a bill with
                    // no lines gives "--等 0项" and 0.
                    decimal totalAount = 0;
                    string lastProdName = "--";
                    for (int i = 0; i < purchaseOrder.ProdInfos.Count; i++)
                    {
                        if (i == 0)
                        {
                            lastProdName = purchaseOrder.ProdInfos[i].ProdName;
                        }
                        totalAount += purchaseOrder.ProdInfos[i].Amount;
                    }
                    
                    var purchaseOrderHis = PurchaseOrderHis.New(
                       purchaseOrder.PurchaseOrderDate,
                       purchaseOrder.BillNo,
                       purchaseOrder.CustomBillNo,
                       purchaseOrder.DeliveryDeadlineDate,
                       string.Format("{0}等 {1}项", lastProdName, purchaseOrder.ProdInfos.Count),
                       totalAount);

                    PurchaseOrderHiss.Add(purchaseOrderHis);
                }
            }
            // A plain List raises no change events, so the view must be refreshed by hand after
            // the refill.
            PurchaseOrderHissCollectionView.Refresh();

            NotifyOfPropertyChange(() => PurchaseOrderHiss);
            NotifyOfPropertyChange(() => PurchaseOrderHissCollectionView);
            NotifyOfPropertyChange(() => PurchaseOrderHisCount);
            // The total depends on the history rows, so it is re-announced with them.
            NotifyOfPropertyChange(() => ValidContractTotalAmount);
        }

        /// <summary>
        /// Fetches the full bill by BillNo and shows it in a modal read-only detail dialog.
        /// </summary>
        public void ReadPurchaseOrderBill(PurchaseOrderHis info)
        {
            var vm = ClassFactory.GetInstance<IOnlyReadPurchaseOrderBillDetailViewModel>();
            var purchaseOrderBillInfo = purchaseOrderService.GetPurchaseOrderBillInfo(info.BillNo);
            vm.DetailViewModelMode = DetailViewModelMode.ReadOnly;
            vm.InitRead(purchaseOrderBillInfo);
            ViewManager.ShowDialog(vm);
        }

        /// <summary>
        /// Reloads the supplier and its main contacts into the contract's SupplierInfo before
        /// showing the read-only supplier dialog, so the passed contract is changed as a side
        /// effect.
        /// </summary>
        public void ReadSupplier(ContractInfo info)
        {
            if (info == null)
            {
                return;
            }

            var i = ClassFactory.GetInstance<ISupplierInfoService>();
            info.SupplierInfo = i.GetSupplierBySupplierNo(info.FK_SUPPLIER_NO);
            info.SupplierInfo.ContacterInfos = i.getMainContacterInfos(info.SupplierInfo.Id).ToList();
            ViewManager.ShowDetailDialog<IOnlyReadSupplierDetailViewModel>(DetailViewModelMode.ReadOnly, info.SupplierInfo);
        }
        #endregion 交易记录

        /// <summary>
        /// OnInitialize
        /// </summary>
        protected override void OnInitialize()
        {
            // Subscribes to the cache's load events before the first load so later reloads reach
            // this view model.
            base.OnInitialize();

            ListDataFactory.GetInstance().ContractDataLoaded += ContractListManagerViewModel_ContractDataLoaded;
            InitializeData();
            InitInfoCollectionView(_infos);
            // InfosCount is the service's total row count, which may exceed the contracts loaded
            // into _infos.
            InfosCount = contractService.GetRowCount();

            //若合同记录数不够 设置为一页 直接显示完
            if (InfosCount <= (AppSetting.LoadData()).ContractFirstLoadCount || _infos.Count == InfosCount)
            {
                // When everything is already in memory (e.g. a first-load setting of 200 and 150
                // rows in total) the list length is the total and isloading is cleared, so no
                // further loading is expected.
                ListCount = InfosCount;
                isloading = false;
            }
        }

        /// <summary>
        /// RefreshData events only re-run the view's filter and sort; LoadData events reload the
        /// contracts on the UI thread under a wait cursor.
        /// </summary>
        public void ContractListManagerViewModel_ContractDataLoaded(object sender, DataRoutedEventArgs e)
        {
            if (e.DataRoutedType == DataRoutedType.RefreshData)
            {
                InfoCollectionView.Refresh();
            }
            if (e.DataRoutedType == DataRoutedType.LoadData)
            {
                UIThread.Invoke(() =>
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    try
                    {
                        // Any exception from LoadData is caught here, and the finally block
                        // restores the normal cursor either way.
                        LoadData();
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

        /// <summary>
        /// Replaces _infos from the cache, sets ListCount to the new length and refreshes the view
        /// before updating the displayed count.
        /// </summary>
        private void LoadData()
        {
            InitializeData();

            ListCount = _infos.Count;
            _infoCollectionView.Refresh();

            //刷新单数
            SetListCount();
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitializeData()
        {
            //一次性加载合同
            _infos = ListDataFactory.GetInstance().UILoadContractInfos();
        }

        /// <summary>
        /// Resets the status choices, where "全部" maps to an empty value meaning no status filter,
        /// clears the stored status search and then runs OnActivate to reload history and counters.
        /// </summary>
        public override void RefreshData()
        {
            base.RefreshData();
            NotifyAll();
            InfoCollectionView.Refresh();
            IsClearFilter = true;
            BillStatuses = new Dictionary<string, string>()
                {
                { "全部","" },
                { "已订购","已订购" },
                { "未订购","未订购" },
                };
            SetSearchValue("BillStatus", "");

            OnActivate();
        }

        /// <summary>
        /// Raises change notices for the three summary figures shown beside the list.
        /// </summary>
        public override void NotifyAll()
        {
            NotifyOfPropertyChange(() => ValidContractsCount);
            NotifyOfPropertyChange(() => PurchaseOrderHisCount);
            NotifyOfPropertyChange(() => ValidContractTotalAmount);
        }

        /// <summary>
        /// Skipped until the view has loaded, because ItemSelectChanaged reads the collection
        /// view's current item.
        /// </summary>
        protected override void OnActivate()
        {
            if (IsViewLoaded)
            {
                ItemSelectChanaged();
                NotifyOfPropertyChange(() => PurchaseOrderHisCount);
                NotifyOfPropertyChange(() => ValidContractsCount);
                NotifyOfPropertyChange(() => ValidContractTotalAmount);
            }
        }

        protected override void OnViewLoaded(object view)
        {
            // Set before the base call so that OnActivate does its work from this point on.
            IsViewLoaded = true;
            base.OnViewLoaded(view);
        }

        /// <summary>
        /// UI端过滤
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public override bool FilterItem(BillInfo info)
        {
            // Returning true keeps the contract in the list; the free-text test and the status
            // test must both pass.
            var billInfo = info as ContractInfo;

            // A contract is rejected only when none of the five fields contains the search text; a
            // match in any one keeps it.
            if (GetUsingSearchValue(FilterContractNo).IsNotNullOrEmpty())
            {
                if (!billInfo.CustomNo.CompareContains(GetUsingSearchValue(FilterContractNo)) &&
                    !billInfo.SupplierName.CompareContains(GetUsingSearchValue(FilterContractNo)) &&
                    !billInfo.SupplierInfo.SupplierCustomNo.CompareContains(GetUsingSearchValue(FilterContractNo)) &&
                    !billInfo.ProdInfos.Any(x => x.ProdName.CompareContains(GetUsingSearchValue(FilterContractNo))) &&
                    !billInfo.ProdInfos.Any(x => x.ProdCustomNo.CompareContains(GetUsingSearchValue(FilterContractNo))))
                {
                    return false;
                }
            }

            // Status test against the cached purchase orders: "已订购" keeps contracts with at least
            // one order whose CustomContractNo equals CustomNo, and any other non-"全部" value, such
            // as "未订购", keeps contracts with none.
            if (GetUsingSearchValue("BillStatus").IsNotNullOrEmpty() && SearchList["BillStatus"] != "全部")
            {
                // The cached order list is fetched and scanned once per contract tested, so
                // filtering cost grows with contracts times orders.
                var pos = ListDataFactory.GetInstance().OtherModelLoadPOInfos();
                var purchaseOrders = pos.Where(x => x.CustomContractNo == billInfo.CustomNo).ToList();
                if (SearchList["BillStatus"] == "已订购")
                {
                    if ((purchaseOrders == null))
                    {
                        return false;
                    }
                    else if (purchaseOrders.Count > 0)
                    {
                        return true;
                    }
                    return false;
                }
                else
                {
                    if ((purchaseOrders == null))
                    {
                        return true;
                    }
                    else if (purchaseOrders.Count == 0)
                    {
                        return true;
                    }
                    return false;
                }


            }
            return true;
        }

        public override void FilterInfos(System.Windows.Input.KeyEventArgs e = null)
        {
            // After the base search runs, the left tree selection is reset to the all-contracts
            // entry.
            base.FilterInfos(e);

            ContainerViewModel.SelectMarkName = "AllManager";
            SetLeftFilterKey("AllManager");
        }

        public override void New()
        {
            ViewManager.ShowDetail<IContractDetailViewModel>(DetailViewModelMode.New);
        }

        /// <summary>
        /// Does nothing without a current contract; otherwise shows it in the read-only contract
        /// detail.
        /// </summary>
        public override void Read()
        {
            var info = GetCurrentInfo();
            if (info == null)
            {
                return;
            }
            ViewManager.ShowReadDetail<IReadContractDetailViewModel>(info);
        }


        public override void Modify()
        {
            var info = GetCurrentInfo();

            if (info == null)
            {
                return;
            }

            //获取合约副本
            var contract = contractService.GetMirror(info);

            //通知副本的UI集合初始化，这个操作放在GetMirror里时无效
            NotifyOfPropertyChange(() => contract.UIProdInfos);

            // null means the order lookup returned no list and editing is abandoned; true opens
            // the partly read-only editor and false the full editor.
            var isHasRelatedorder = HasRelatedorder(contract);
            if (isHasRelatedorder == null)
            {
                return;
            }

            if (HasRelatedorder(contract) == true)
            {
                ViewManager.ShowDetail<IPartReadContractDetailViewModel>(DetailViewModelMode.Modify, contract);
            }
            else
            {
                ViewManager.ShowDetail<IContractDetailViewModel>(DetailViewModelMode.Modify, contract);
            }
        }

        /// <summary>
        /// 判断合约是否被订单占用
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        private bool? HasRelatedorder(ContractInfo info)
        {
            // Three-state answer: null when the service returns no list, true when it returns any
            // orders, false for an empty list; unlike InitPurchaseOrderHis, the result is not
            // narrowed to exact CustomContractNo matches.
            var purchaseOrders = purchaseOrderService.GetPurchaseOrderByCustomContractNo(info.CustomNo);
            if (purchaseOrders == null)
            {
                return null;
            }
            if (purchaseOrders.Count > 0)
            {
                return true;
            }
            return false;
        }

        public override void Delete()
        {
            var info = GetCurrentInfo();

            if (info == null)
            {
                return;
            }

            // A null lookup result stops deletion silently, and a true result warns and stops it.
            bool? flag = HasRelatedorder(info);
            if (flag == null)
            {
                return;
            }

            if (flag == true)
            {
                MessageDialogView.ShowDialog(base.SelfView, "该合约已产生订单，请先删除相关订单后再进行删除。", MessageDialogButton.OK, MessageDialogImage.Warning, null, null, null, CloseWindowCommand.OK);
                return;
            }

            if (MessageDialogView.ShowWarning(SelfView, "确定要删除吗？", MessageDialogButton.OKCancel) == MessageDialogResult.OK)
            {
                // After the base removal and user confirmation, the contract is marked IsDeleted
                // and saved, then the counts are read again from _infos.
                base.Delete();

                info.IsDeleted = true;
                contractService.Save(info);

                InfosCount = _infos.Count;
                ListCount = InfosCount;
                // Recomputes the contracted flags of the contract's supplier and products, since
                // this contract no longer counts toward them.
                RefreshContract(info);
                MessagePopUpPanel.Show("Message_DeleteSuccessfully");
            }
        }

        /// <summary>
        /// 刷新合约状态
        /// </summary>
        /// <param name="list"></param>
        /// <param name="supplierInfo"></param>
        protected void RefreshContractStatus(IEnumerable<ProdInfo> list, SupplierInfo supplierInfo)
        {
            // Sets IsContracted on each product and on the supplier according to whether any valid
            // cached contract still refers to them; null arguments are skipped.
            var contractInfos = ListDataFactory.GetInstance().OtherModelLoadContractInfos();
            if (list != null)
            {
                foreach (var prodInfo in list)
                {
                    // Products match by exact token of the comma-separated ProdNos; e.g. ProdNos
                    // "P1,P2" on a valid contract flags P1 and P2 but not P10.
                    prodInfo.IsContracted = contractInfos.Any(info => info.ProdNos.Split(',').Contains(prodInfo.ProdNo) && info.IsValid == true);
                }
            }
            if (supplierInfo != null)
            {
                supplierInfo.IsContracted = contractInfos.Any(info => info.SupplierNo == supplierInfo.SupplierNo && info.IsValid == true);
            }
        }

        /// <summary>
        /// 根据订单更新供应商状态和产品状态
        /// </summary>
        /// <param name="_currentInfo"></param>
        private void RefreshContract(ContractInfo _currentInfo)
        {
            // Looks up the cached supplier by the contract's SupplierNo; with no match,
            // FirstOrDefault yields null and the supplier update is skipped.
            var supplierInfo = ListDataFactory.GetInstance().OtherModelLoadSupplierInfos().FirstOrDefault(
                tr => tr.SupplierNo == _currentInfo.SupplierInfo.SupplierNo);

            // Products are picked by a substring test on the ProdNos string, so with ProdNos "P10"
            // a product P1 is also rechecked; RefreshContractStatus then sets each flag by exact
            // token.
            var prods = ListDataFactory.GetInstance().UILoadpros().Where(
                tr => _currentInfo.ProdNos.Contains(tr.ProdNo));

            RefreshContractStatus(prods, supplierInfo);
        }


        /// <summary>
        /// 全选
        /// </summary>
        public void SelectAll()
        {
            var info = GetCurrentInfo();
            if (info == null)
            {
                return;
            }
            // Toggle: if any line is unselected, all become selected; if all are already selected,
            // all are cleared.
            var isSelected = info.UIProdInfos.Count(x => x.IsSelected == false) > 0 ? true : false;
            foreach (var item in info.UIProdInfos)
            {
                item.IsSelected = isSelected;
            }
        }

        /// <summary>
        /// 复制订单
        /// </summary>
        /// <param name="info"></param>
        public void Copy(PurchaseOrderHis info)
        {
            // Opens a mirror of an existing order in New mode, so saving it creates a new order; a
            // null mirror opens nothing.
            var purchaseOrderBillInfo = purchaseOrderService.GetPurchaseOrderBillInfo(info.BillNo);
            purchaseOrderBillInfo = purchaseOrderService.GetMirror(purchaseOrderBillInfo);
            if (purchaseOrderBillInfo == null)
            {
                return;
            }
            ViewManager.ShowDetail<IPurchaseOrderBillDetailViewModel>(DetailViewModelMode.New, purchaseOrderBillInfo);
        }

        /// <summary>
        /// 订购订单
        /// </summary>
        public void Order()
        {
            var info = GetCurrentInfo();
            if (info == null)
            {
                return;
            }

            // The detail view model is initialized with the contract and asked to order without
            // being shown.
            var detailViewModel = ClassFactory.GetInstance<IReadContractDetailViewModel>();
            detailViewModel.InitRead(info);
            detailViewModel.Order();
        }

        /// <summary>
        /// 订购选中项
        /// </summary>
        public void OrderSelectedItem()
        {
            var info = GetCurrentInfo();
            if (info == null)
            {
                return;
            }
            var detailViewModel = ClassFactory.GetInstance<IReadContractDetailViewModel>();
            //保存选中项
            var selectedItems = info.ProdInfos;
            detailViewModel.InitRead(info);
            info.ProdInfos = selectedItems;
            detailViewModel.OrderSelectedItem();
        }

        /// <summary>
        /// 根据合约日期进行排序
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        protected override DateTime FilterCompareDate(ContractInfo info)
        {
            // A missing contract date is treated as DateTime.MinValue, placing it as the oldest
            // date in date comparisons.
            return (info.ContractDate ?? default(DateTime));
        }

        /// <summary>
        /// 合约中的只读产品
        /// </summary>
        /// <param name="info"></param>
        public void ReadContractProdInfo(ProdInfoOfContract info)
        {
            var vm = ClassFactory.GetInstance<IOnlyReadProductDetailViewModel>();
            // Loads the full product by ProdNo so the read-only dialog shows current product data
            // rather than the contract line.
            var prodInfo = prodInfoService.GetProdInfo(info.ProdNo);
            vm.DetailViewModelMode = DetailViewModelMode.ReadOnly;
            vm.InitRead(prodInfo);
            ViewManager.ShowDialog(vm);
        }

        public void FilterSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e = null)
        {
            string selectMark = string.Empty;

            // A cleared selection yields a null key, which Navigate treats as "show the list with
            // no filter".
            if (e == null || e.NewValue == null)
            {
                selectMark = null;
            }
            else if (e.NewValue is TreeViewItem)
            {
                selectMark = (e.NewValue as TreeViewItemEx).SelectMark;
            }

            var containerViewModel = ContainerViewModel.GetActiveItem();

            // Clicking "New" while a new-contract detail is already open does nothing.
            if (selectMark == "New" && containerViewModel is IDetailViewModel && (containerViewModel as IDetailViewModel).DetailViewModelMode == DetailViewModelMode.New)
            {
                return;
            }
            // Reselecting the current key only matters when a detail is open: a detail not in New
            // mode is left if CanLeave allows it, while a New-mode detail falls through to the
            // checks below.
            if (selectMark == LeftFilterKey)
            {
                if (!((containerViewModel is IDetailViewModel)))
                {
                    return;
                }

                if ((containerViewModel as IDetailViewModel).DetailViewModelMode != DetailViewModelMode.New)
                {
                    if ((containerViewModel as IDetailViewModel).SaftyGetProperty<bool, IDetailViewModel>(detailViewModel => detailViewModel.CanLeave(false)))
                    {
                        Navigate(selectMark);
                    }

                    return;
                }
            }

            // If the open detail refuses to be left, the tree change is marked handled and the
            // current screen stays.
            if (selectMark.IsNotNullOrEmpty() && containerViewModel != null && containerViewModel is IDetailViewModel && (containerViewModel as IDetailViewModel).SaftyGetProperty<bool, IDetailViewModel>(detailViewModel => detailViewModel.CanLeave(false)) == false)
            {
                e.Handled = true;
                return;
            }

            // Tree entries without a mark use their ToString text as the navigation key.
            if (selectMark.IsNullOrEmpty() && e != null && e.NewValue != null)
            {
                selectMark = e.NewValue.ToString();
            }

            // After navigating, the mark is stored on the container and OnActivate refreshes
            // history and counters.
            Navigate(selectMark);
            ContainerViewModel.SelectMarkName = selectMark;
            OnActivate();
        }

        /// <summary>
        /// Each key except "New" shows this list in the container, records the key and clears the
        /// search text; null, "AllManager" and "ValidContracts" also replace the collection filter,
        /// while unknown keys leave it unchanged.
        /// </summary>
        private void Navigate(string key)
        {
            switch (key)
            {
                case null:
                    ContainerViewModel.ShowScreenInMe(this);

                    LeftFilterKey = key;
                    SearchString = null;
                    InfoCollectionViewFilter(null);
                    break;
                case "New":
                    New();
                    break;
                case "AllManager":
                    ContainerViewModel.ShowScreenInMe(this);

                    LeftFilterKey = key;
                    InfoCollectionViewFilter(null);
                    SearchString = null;
                    break;
                case "ValidContracts":
                    ContainerViewModel.ShowScreenInMe(this);

                    LeftFilterKey = key;
                    //筛选生效合约
                    InfoCollectionViewFilter((object p) => p.SaftyGetProperty<bool, ContractInfo>(x => (x.ContractEndDate >= DateTime.Now.Date && x.ContractStartDate <= DateTime.Now.Date)));
                    SearchString = null;
                    break;
                default:
                    ContainerViewModel.ShowScreenInMe(this);

                    LeftFilterKey = key;
                    SearchString = null;
                    break;
            }
        }

        /// <summary>
        /// 本年度生效合约数
        /// </summary>
        public int ValidContractsCount
        {
            // Asks the service each time the property is read, then converts the result to int.
            get { return (int)contractService.GetValidContractsCount(); }
        }

        /// <summary>
        /// 合约交易总额
        /// </summary>
        public decimal? ValidContractTotalAmount
        {
            get
            {
                // Sums the Amount of the current contract's history rows, or 0 before any history
                // has been loaded.
                return PurchaseOrderHiss == null ? 0 : PurchaseOrderHiss.Sum(x => x.Amount);
            }
        }

        public override void AddInfo(object info)
        {
            // Ignored until contracts have been loaded; after adding, the view is ordered by
            // CustomNo descending and refreshed.
            if (_infos != null)
            {
                base.AddInfo(info);

                if (InfoCollectionView != null)
                {
                    InfoCollectionView.SortDescriptions.Add(
                        new SortDescription("CustomNo", ListSortDirection.Descending));
                    InfoCollectionView.Refresh();
                }
            }
        }

        public virtual void ChildViewLoaded(ChildWindow childWindow)
        {
            _childView = childWindow;
        }

        public virtual void CloseChildView()
        {
            _childView.WindowState = ChildViewState.Close;
        }

        /// <summary>
        /// 主界面列表选择改变
        /// </summary>
        public void ItemSelectChanaged()
        {
            // With no selected row the previous history is left as it is.
            if (_infoCollectionView.CurrentItem == null)
            {
                return;
            }
            var currentInfo = _infoCollectionView.CurrentItem as ContractInfo;
            currentInfo = contractService.GetRelativeEntity(currentInfo);

            // InitPurchaseOrderHis looks up the current contract itself through GetCurrentInfo.
            InitPurchaseOrderHis();
        }
    }
}
