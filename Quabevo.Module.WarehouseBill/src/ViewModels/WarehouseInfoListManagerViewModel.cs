/*
 * Backs the stock list screen: it loads WarehouseInfo entries through the base list manager, looks
 * up the matching ProdInfo for each entry, and keeps the rows sorted by category full name, then
 * product name. Rows can be filtered by product text, description and stock status, and the screen
 * shows live counts taken from the repository. Products picked in a multi-select child window
 * become new stock entries, which are saved in one transaction and reloaded. A one-time
 * recalculation copies current quantities from the statistic repository, and the visible rows can
 * be exported to an Excel template. _infos, InfoCollectionView and _childView are shared by all of
 * these paths, and _childView must be set through ChildViewLoaded before the child window
 * callbacks run.
 */
#region using 引用
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using Quabevo.Core.Common.Extensions;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.NH;
using Quabevo.Core.ViewModelComponent.Extensions;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Core.WPF.Infrastructure.Controls;
using System.ComponentModel;
using NPOI.SS.UserModel;
using Quabevo.Core.WPF.Infrastructure.Extension;
using Quabevo.Domain.Infrastructure;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Domain.Modules.Products;
using Quabevo.Module.Interface.Contract.Repositories;
using Quabevo.Module.Interface.Infrastructure.Repositories;
using Quabevo.Module.Interface.Product.Repositories;
using Quabevo.Module.Interface.Product.ViewModels;
using Quabevo.Module.Interface.Report.ViewModels;
using Quabevo.Module.Interface.WarehouseBill.Repositories;
using Quabevo.Module.Interface.WarehouseBill.ViewModels;
using Quabevo.Module.Repository.Interface;
using Quabevo.Shell.Interface.ViewModels;
using System.Windows.Input;
using Quabevo.Special.Theme.Views;
#endregion

namespace Quabevo.Module.WarehouseBill.ViewModels
{
    /// <summary>
    /// Every path that rebuilds _infos drops entries with an empty ProdNo and sorts the rest by
    /// category full name, then product name. Sorting and filtering read info.ProdInfo without null
    /// checks, so LoadProdInfo must run before either of them.
    /// </summary>
    [Serializable]
    internal class WarehouseInfoListManagerViewModel : ListManagerViewModel<WarehouseInfo>, IWarehouseInfoListManagerViewModel
    {
        #region 属性

        /// <summary>
        /// 对应Excel的总列数
        /// </summary>
        private const int ColNum = 10;

        /// <summary>
        /// 传递的查询条件物品
        /// </summary>
        public object PassConditionInfo;

        /// <summary>
        /// Set only by ChildViewLoaded. CloseChildView and the selection window's open callback use
        /// it without a null check.
        /// </summary>
        protected ChildWindow _childView;

        public override IContainerManagerViewModel ContainerViewModel
        {
            // Resolved from the container on each read instead of being cached. FilterInfos casts
            // the result to IReadOnlyListManagerViewModel.
            get { return IocApp.Get<IContainerWarehouseBillManagerViewModel>(); }
        }
        #endregion

        #region 构造

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="repository">库存仓储</param>
        public WarehouseInfoListManagerViewModel(IWarehouseBillRepository repository)
        {
            // ReCalWarehouseInfos resolves the repository again if this field is ever null.
            _repository = repository;
            DisplayName = "库存信息";
        }

        #endregion

        #region 重写基类方法

        /// <summary>
        /// 初始化
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Maps each display label to the value compared with info.Status. The "全部" (all) label
            // maps to an empty string, which FilterItem treats as "no status filter" because of
            // its IsNotNullOrEmpty checks.
            WarehouseStatus = new Dictionary<string, string>{
                                                                    { "全部","" },
                                                                    { "正常","正常" },
                                                                    { "超出库存上限","超出库存上限" },
                                                                    { "低于库存下限","低于库存下限" },
                                                                    { "负库存","负库存" }};
            // Starts with the status filter switched off.
            SetSearchValue("WarehouseStatus", "");
            // The load callback passes null, so LoadProdInfo falls back to _infos and attaches
            // products to whatever the base class just loaded.
            InitForViewCollection(infos => infos, null,
                                 () =>
                                 {
                                     LoadProdInfo(null);
                                 });
            InitSearchCondition();
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        public override void RefreshData()
        {
            // The base reload comes first, then products are attached. The sort below keys on
            // ProdInfo.CategoryInfo, so it can only run after LoadProdInfo.
            base.RefreshData();
            LoadProdInfo();
            if (_infos != null)
            {
                // Replaces _infos with a new sorted list. For example, rows in category "A" sort
                // ahead of rows in "A/B", and rows within a category are ordered by name.
                _infos = _infos.Where(bill => !string.IsNullOrEmpty(bill.ProdNo)).OrderBy(x => x.ProdInfo.CategoryInfo.CategoryFullName).ThenBy(x => x.ProdInfo.ProdName).ToList();
                // _infos is now a new list instance, so the default view is fetched again to bind
                // to it.
                InfoCollectionView = CollectionViewSource.GetDefaultView(_infos);
            }
            // 列表视图刷新
            InfoCollectionView.Refresh();
            // 通知更新
            NotifyAll();
        }

        /// <summary>
        /// 通知更新
        /// </summary>
        public override void NotifyAll()
        {
            base.NotifyAll();
            // The stock counts are derived values, so they are re-raised every time the base class
            // notifies.
            RefreshCounts();
        }

        /// <summary>
        /// 激活
        /// </summary>
        protected override void OnActivate()
        {
            // The whole re-sort runs only when LockOnActive is set; otherwise activation does
            // nothing here.
            if (LockOnActive)
            {
                base.OnActivate();
                InitSearchCondition();
                // 当前选中行物品信息明细
                LoadProdInfo();
                // 列表视图刷新
                if (_infos != null)
                {
                    // ToList materialises the sorted rows before the Clear below. The query reads
                    // _infos lazily, so without ToList, clearing the list would also empty the
                    // result.
                    var orderedInfos = (from bill in _infos
                                        where !string.IsNullOrEmpty(bill.ProdNo)
                                        orderby bill.ProdInfo.CategoryInfo.CategoryFullName, bill.ProdInfo.ProdName
                                        select bill).ToList();
                    // Reorders in place instead of assigning a new list, so the existing
                    // _infoCollectionView stays bound to the same instance.
                    _infos.Clear();
                    orderedInfos.ForEach(item => _infos.Add(item));
                }                 
                // The view is null until the list has been loaded, so this guard is required.
                if (_infoCollectionView != null)
                {
                    _infoCollectionView.Refresh();
                }
                RefreshCounts();
            }
        }

        /// <summary>
        /// 加载物品明细信息
        /// </summary>
        /// <param name="infos"></param>
        private void LoadProdInfo(IList<WarehouseInfo> infos = null)
        {
            // Runs one product query per entry. SingleOrDefault yields null when no product
            // matches, and throws if the same ProdNo matches more than one product.
            var productRepository = IocApp.Get<IProductRepository>();
            infos = infos ?? _infos;
            if (infos != null)
            {
                foreach (var info in infos)
                {
                    info.ProdInfo = productRepository.Query<ProdInfo>(prod => prod.ProdNo == info.ProdNo).SingleOrDefault();
                }
            }
        }

        #endregion

        #region 方法

        /// <summary>
        /// 修改库存信息列表
        /// </summary>
        /// <param name="warehouseInfos"></param>
        public void ModifyInfos(IList<WarehouseInfo> warehouseInfos)
        {
            // Returning here also guarantees that warehouseInfos.Last() further down has an
            // element.
            if (warehouseInfos.Count == 0)
            {
                return;
            }
            // All saves and the flush share one required scope, so the whole batch is written
            // together.
            UnitTransactionScope.BeginRequiredScope(() =>
                {
                    foreach (var item in warehouseInfos)
                    {
                        // An entry is added to the list only when no existing row has the same
                        // ProdNo, so picking a product twice does not create duplicate rows. The
                        // save still happens either way.
                        if (_infos != null && _infos.All(x => x.ProdNo != item.ProdNo))
                        {
                            _infos.Add(item);
                        }
                        _repository.Save(item, false);
                    }

                    // Pushes the pending saves to the session before the scope ends, so the reload
                    // below sees them.
                    _repository.Session.Flush();
                });
            if (_infos != null)
            {
                // Reloads the whole table rather than trusting the in-memory list, attaches
                // products, sorts, then refills _infos in place so the bound view keeps its
                // source.
                var persistedInfos = _repository.Query<WarehouseInfo>(null).List();
                LoadProdInfo(persistedInfos);
                var orderedInfos = (from bill in persistedInfos
                                    where !string.IsNullOrEmpty(bill.ProdNo)
                                    orderby bill.ProdInfo.CategoryInfo.CategoryFullName, bill.ProdInfo.ProdName
                                    select bill).ToList();
                _infos.Clear();
                foreach (var item in orderedInfos)
                {
                    _infos.Add(item);
                }
                // The collection view belongs to the UI thread, so the refresh and the selection
                // are marshalled onto it. The row selected is the one matching the last input
                // item: adding P1 then P2 selects P2. If no row matches, the view is moved to
                // null.
                UIThread.Invoke(() =>
                                 {
                                     // 列表视图刷新
                                     InfoCollectionView.Refresh();
                                     // 选中
                                     InfoCollectionView.MoveCurrentTo(_infos.SingleOrDefault(x => x.ProdNo == warehouseInfos.Last().ProdNo));

                                 });
                // 通知更新
                NotifyAll();
            }
            else
            {
                // When the list was never loaded, only the total count is updated.
                InfosCount = _repository.Query<WarehouseInfo>(null).RowCount();
            }
        }

        /// <summary>
        /// 打开物品选择浮窗
        /// </summary>
        public void OpenProductSelectionChildView()
        {
            // The picker is resolved from the container and has its new button hidden, so it only
            // offers existing products.
            var viewModel = IocApp.Get<IProductMultiSelectionListManagerViewModel>();
            //视图模型初始化
            viewModel.IsDisplayNewButton = false;
            viewModel.InitInfoCollectionView(
                null,
                null,
                x =>
                {
                    // The child window closes before the result is checked, so a null or wrongly
                    // typed result still closes it.
                    CloseChildView();
                    if (x == null)
                    {
                        return;
                    }
                    var prods = x as IList<ProdInfo>;
                    if (prods == null)
                    {
                        return;
                    }
                    // Each picked ProdInfo is turned into a new stock entry through
                    // WarehouseInfo.Copy and then saved through ModifyInfos.
                    ModifyInfos(prods.Select(WarehouseInfo.Copy).ToList());
                },
                () =>
                {
                    // Runs when the picker opens. It needs _childView to have been set by
                    // ChildViewLoaded.
                    ActivateItem(viewModel);
                    _childView.WindowState = ChildViewState.Large;

                });
        }

        public List<ProdInfo> SelectingProds
        {
            get
            {
                // Requires _infos to be loaded. It gathers the ProdNos that are already stocked so
                // they can be excluded.
                var prodNos = _infos.Select(info => info.ProdNo).ToList();

                // Loads every product and then filters in memory, keeping only Alive products that
                // are not yet in the stock list.
                var prodInfos = IocApp.Get<IProductRepository>().Query<ProdInfo>(null).List()
                                .Where(info => !prodNos.Contains(info.ProdNo) && info.Status == RecordStatusType.Alive).ToList();
                return prodInfos;
            }
        }

        /// <summary>
        /// 设置合同关联状态
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        private List<ProdInfo> RefreshContractStatus(List<ProdInfo> list)
        {
            // Loads all contracts once, then marks each product IsContracted when any valid
            // contract's ProdNos contains its ProdNo.
            var contractInfos = IocApp.Get<IContractRepository>().Query<ContractInfo>(null).List();
            foreach (var prodInfo in list)
            {
                prodInfo.IsContracted = contractInfos.Any(info => info.ProdNos.Contains(prodInfo.ProdNo) && info.IsValid);
            }
            return list;
        }

        [NoReadWithCtrl]
        public void SetWarehouseInfo()
        {
            // The edit is made on a mirror of the selected entry, not on the row itself, and
            // nothing happens when the mirror is null.
            var warehouseInfo = _repository.GetMirror<WarehouseInfo>(GetCurrentInfo());
            if (warehouseInfo == null)
            {
                return;
            }
            // If an opening quantity is already set, the user is asked to confirm, and Cancel
            // aborts the edit.
            if (warehouseInfo.OriginalQuantity.HasValue && MessageDialogView.ShowWarning(SelfView, "该物品已设置期初库存，是否重新设置？", MessageDialogButton.OKCancel) == MessageDialogResult.Cancel)
            {
                return;
            }
            var warehouseInfoDetailViewModel = IocApp.Get<IWarehouseInfoDetailViewModel>();
            // Once the detail dialog reports back, the list view and the counts are refreshed.
            warehouseInfoDetailViewModel.Init(warehouseInfo, x =>
            {
                _infoCollectionView.Refresh();
                RefreshCounts();
            });
            ViewManager.ShowDialog(warehouseInfoDetailViewModel);
        }

        /// <summary>
        /// 显示物品流水帐
        /// </summary>
        public void WarehouseProdFlowDetail()
        {
            var currentInfo = GetCurrentInfo();
            if (currentInfo == null)
            {
                return;
            }
            var reportBuilder = IocApp.Get<IReportBuilder>();
            // Looks up the product by the selected row's ProdNo. The journal report opens only if
            // a product is found.
            var prodInfo = _repository.Query<ProdInfo>(p => p.ProdNo == GetCurrentInfo().ProdNo).SingleOrDefault();
            if (prodInfo != null)
            {
                reportBuilder.LoadReport("WarehouseProdJournalAccount", prodInfo);
            }
        }

        /// <summary>
        /// 删除物品
        /// </summary>
        public override void Delete()
        {
            var currentInfo = GetCurrentInfo();
            if (currentInfo == null)
            {
                return;
            }
            // Entries already used by stock bills cannot be removed; the user is warned and the
            // method stops.
            if (_repository.SaftyGetProperty<bool, IWarehouseBillRepository>(r => r.CheckBillReferenced(currentInfo)))
            {
                MessageDialogView.ShowWarning(SelfView, "该物品已发生库存业务，不可移除。", MessageDialogButton.OK);
                return;
            }
            // Entries that have an opening quantity need the user's confirmation before removal.
            if (currentInfo.OriginalQuantity.HasValue && MessageDialogView.ShowWarning(SelfView, "该物品已设置期初库存，是否移除？", MessageDialogButton.OKCancel) == MessageDialogResult.Cancel)
            {
                return;
            }
            DeleteFromList();
        }

        /// <summary>
        /// 从列表移除物品
        /// </summary>
        public void DeleteFromList(string prodNo = null)
        {
            // With no prodNo, the selected row is used; otherwise the entry is looked up by
            // ProdNo. Removal is a soft delete: IsDeleted is set and the entry is saved again.
            var info = prodNo == null ? GetCurrentInfo() : _repository.Query<WarehouseInfo>(x => x.ProdNo == prodNo).SingleOrDefault();
            if (info != null)
            {
                info.SaftyInvoke(e => e.IsDeleted = true);
                _repository.Save(info);

            }

            if (InfoCollectionView != null)
            {
                // The in-memory row is removed and the counts are re-raised. If info is null,
                // nothing is removed from the list.
                _infos.Remove(info);
                InfoCollectionView.Refresh();
                NotifyAll();
            }
        }

        #endregion

        #region 弹出信息方法

        public void PopUpMessage(string msg)
        {
            MessagePopUpPanel.Show(msg);
        }

        #endregion

        #region IInfoHaveListWorker Members

        /// <summary>
        /// A count other than -1 only updates the message and leaves IsLoading unchanged. For
        /// example, SetLoading(true, 250) shows "已加载250条".
        /// </summary>
        public override void SetLoading(bool loading, int count = -1)
        {
            if (count != -1)
            {
                IocApp.Get<IShellViewModel>().LoadingMsg = "请稍候，正在加载数据，已加载" + count + "条";
                return;
            }
            // When loading starts with no count, the message is reset to zero before the loading
            // indicator is switched on.
            if (loading)
            {
                IocApp.Get<IShellViewModel>().LoadingMsg = "请稍候，正在加载数据，已加载0条";
            }
            IocApp.Get<IShellViewModel>().IsLoading = loading;
        }

        #endregion

        #region 通过库存明细表物品双击库存管理中物品加载物品信息

        /// <summary>
        /// 查询条件
        /// </summary>
        public void SetDefaultCondition(WarehouseInfo info)
        {
            // PassConditionInfo changes only when a product is found; otherwise the previous value
            // stays.
            var prodInfo = _repository.Query<ProdInfo>(p => p.ProdNo == info.ProdNo).SingleOrDefault();
            if (prodInfo != null)
            {
                PassConditionInfo = prodInfo;
            }
        }
        #endregion

        #region 物品查询
        private Dictionary<string, string> _warehouseStatus;
        /// <summary>
        /// 库存状态
        /// </summary>
        public Dictionary<string, string> WarehouseStatus
        {
            get { return _warehouseStatus; }
            set { _warehouseStatus = value; }
        }
        /// <summary>
        /// 子类重写查询实体方法
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public bool FilterItem(WarehouseInfo info)
        {
            // The product term passes when it is contained in either the name or the customer
            // product number.
            if (GetUsingSearchValue("Prod").IsNotNullOrEmpty())
            {
                if (!info.ProdInfo.ProdName.CompareContains(GetUsingSearchValue("Prod")) &&
                    !info.ProdInfo.ProdCustomNo.CompareContains(GetUsingSearchValue("Prod")))
                {
                    return false;
                }
            }
            if (GetUsingSearchValue("DescItem").IsNotNullOrEmpty())
            {
                if (!info.ProdInfo.DescItem.CompareContains(GetUsingSearchValue("DescItem")))
                {
                    return false;
                }
            }
            // Special case: the "below lower limit" filter also lets through negative-stock rows
            // that have a LowerQuantity set. For example, Status "负库存" with LowerQuantity 5
            // passes, while the same row with no LowerQuantity fails the status check below. The
            // product and description checks above still apply first.
            if (GetUsingSearchValue("WarehouseStatus").IsNotNullOrEmpty() && GetUsingSearchValue("WarehouseStatus") == "低于库存下限" && info.Status == "负库存")
            {
                if (info.LowerQuantity.HasValue)
                {
                    return true;
                }
            }
            // Any other status filter requires an exact match with info.Status.
            if (GetUsingSearchValue("WarehouseStatus").IsNotNullOrEmpty() && info.Status != GetUsingSearchValue("WarehouseStatus"))
            {
                return false;
            }
            return true;
        }

        private bool _isClearFilter;
        /// <summary>
        /// 清除搜索条件
        /// </summary>
        public bool IsClearFilter
        {
            get { return _isClearFilter; }
            set { _isClearFilter = value; }
        }
        /// <summary>
        /// 搜索物品
        /// </summary>
        public override void FilterInfos(KeyEventArgs e = null)
        {
            // && binds tighter than ||, so this ignores any key other than Return, and also
            // returns when no view exists yet. A null e means the call came from code rather than
            // a key press.
            if (e != null && e.Key != Key.Return || InfoCollectionView == null)
            {
                return;
            }
            // Blocks a nested call while a search is still in progress. The flag is cleared after
            // the base call.
            if (_isStartedSearchInfos)
            {
                return;
            }
            _isStartedSearchInfos = true;
            // Takes a snapshot of the search fields, so FilterItem reads the values as they were
            // at search time, not later edits.
            UsingSearchList = SearchList.ToDictionary(searchItem => searchItem.Key, searchItem => searchItem.Value);

            // A filter is applied only when at least one search value is non-empty; otherwise it
            // is cleared. FilterItem is called through SaftyGetProperty.
            if (UsingSearchList.Values.Any(x => x.IsNotNullOrEmpty()))
            {
                // 列表视图过滤，过滤
                InfoCollectionViewFilter(p => p.SaftyGetProperty<bool, WarehouseInfo>(FilterItem));
            }
            else
            {
                InfoCollectionViewFilter(null);
            }
            IsClearFilter = true;
            base.FilterInfos(e);
            _isStartedSearchInfos = false;
            // Tells the container which list is active, both as the mark name and as the left
            // filter key.
            ContainerViewModel.SelectMarkName = "WarehouseInfoManager";
            ((IReadOnlyListManagerViewModel)ContainerViewModel).SetLeftFilterKey("WarehouseInfoManager");

        }
        #endregion

        #region 统计库存信息

        /// <summary>
        /// 负库存物品个数
        /// </summary>
        public long NegativeWarehouseInfoCount
        {
            // Each of these counts runs a repository query every time it is read. They are
            // re-raised through RefreshCounts.
            get { return _repository.SaftyGetProperty<long, IWarehouseBillRepository>(r => r.CountNegative()); }
        }

        /// <summary>
        /// 超过库存上限物品个数
        /// </summary>
        public long OverWarehouseInfoCount
        {
            get { return _repository.SaftyGetProperty<long, IWarehouseBillRepository>(r => r.CountOver()); }
        }

        /// <summary>
        /// 低于库存下限物品个数
        /// </summary>
        public long UnderWarehouseInfoCount
        {
            get { return _repository.SaftyGetProperty<long, IWarehouseBillRepository>(r => r.CountUnder()); }
        }

        /// <summary>
        /// 所有物品个数
        /// </summary>
        public override long? InfosCount
        {
            get
            {
                // The getter always counts rows in the repository and ignores any stored value.
                // The setter passes its value on to the base property.
                return IocApp.Get<IWarehouseBillRepository>().Query<WarehouseInfo>(null).RowCount();
            }
            set
            {
                base.InfosCount = value;
            }
        }

        #endregion

        #region ChildView

        /// <summary>
        /// Called when the child window loads. Any method that uses _childView depends on this call
        /// having happened first.
        /// </summary>
        public virtual void ChildViewLoaded(ChildWindow childWindow)
        {
            _childView = childWindow;
        }
        public virtual void CloseChildView()
        {
            // Hides the child window rather than disposing it.
            _childView.WindowState = ChildViewState.Hide;
        }

        #endregion

        /// <summary>
        /// Runs once. A saved ReCalcWarehouse flag makes later calls return at once.
        /// </summary>
        public void ReCalWarehouseInfos()
        {
            try
            {
                var appSetting = AppSetting.LoadData(UnitOfWork.AppSettingPath);
                if (appSetting.ReCalcWarehouse)
                {
                    return;
                }
                var statisticCountRepository = IocApp.Get<IStatisticCountRepository>();
                if (statisticCountRepository == null)
                {
                    return;
                }
                // Each row is expected to be an object[] with the ProdNo at index 0 and the
                // quantity at index 1. Rows of any other shape are skipped.
                var billWarehouseQuantities = statisticCountRepository.GetAllWarehouseInfos();
                if (billWarehouseQuantities != null && billWarehouseQuantities.Count > 0)
                {
                    _repository = _repository ?? IocApp.Get<IWarehouseBillRepository>();
                    var warehouseInfos = _repository.QueryAll<WarehouseInfo>(null).List().Where(item => !item.IsDeleted).ToList();
                    var modifiedInfos = new List<WarehouseInfo>();
                    foreach (var item in billWarehouseQuantities)
                    {
                        var prodNo = string.Empty;
                        var quantity = string.Empty;
                        var tempItem = item as object[];
                        if (tempItem != null && tempItem.Count() >= 2)
                        {
                            prodNo = tempItem.GetValue(0) as string;
                            quantity = tempItem.GetValue(1) == null ? string.Empty : tempItem.GetValue(1).ToString();
                            if (prodNo.IsNotNullOrEmpty())
                            {
                                decimal value;
                                // The quantity is turned into text and parsed with
                                // decimal.TryParse, and rows that fail to parse are skipped.
                                if (decimal.TryParse(quantity, out value))
                                {
                                    // Entries are matched on the trimmed ProdNo.
                                    var info = warehouseInfos.FirstOrDefault(tempInfo => prodNo != null && tempInfo.ProdNo==prodNo.Trim());
                                    if (info != null)
                                    {
                                        // A null NowQuantity counts as 0. So a stored null with a
                                        // parsed 0 is left unchanged, while a stored 3 with a
                                        // parsed 5 is updated to 5.
                                        if (info.NowQuantity.GetValueOrDefault()!=value)
                                        {
                                            info.NowQuantity = value;
                                            modifiedInfos.Add(info);
                                        }
                                    }
                                    else if (value != 0)
                                    {
                                        // No existing entry and a non-zero quantity produce a new
                                        // entry. Its ProdNo is kept as read, without trimming.
                                        info = WarehouseInfo.New();
                                        info.ProdNo = prodNo;
                                        info.NowQuantity = value;
                                        modifiedInfos.Add(info);
                                    }
                                }
                            }
                        }
                    }
                    if (modifiedInfos.Any())
                    {
                        ModifyInfos(modifiedInfos);
                    }
                }
                // The flag is saved even when nothing changed. Any exception before this point
                // skips the save, so the pass runs again on the next call.
                appSetting.ReCalcWarehouse = true;
                appSetting.SaveData(UnitOfWork.AppSettingPath);
            }
            catch (Exception)
            {
            }
        }

        #region 导出

        protected override string ExportExcelTemplatePath
        {
            // The template file is resolved under ExcelHelper.TemplatePath.
            get { return string.Format("{0}\\库存信息导出模板.xls", ExcelHelper.TemplatePath); }
        }

        protected override string ExportExcelDefaultName
        {
            get
            {
                // The file name depends on the left filter key. For example,
                // "NegativeWarehouseInfo" gives "库存-负库存物品-" followed by the date in yyyyMMdd form.
                // Any other key keeps the general name.
                var excelName = string.Format("库存-库存信息-{0}", DateTime.Now.ToString("yyyyMMdd"));
                if (LeftFilterKey == "NegativeWarehouseInfo")
                {
                    excelName = string.Format("库存-负库存物品-{0}", DateTime.Now.ToString("yyyyMMdd"));
                }
                if (LeftFilterKey == "OverWarehouseInfo")
                {
                    excelName = string.Format("库存-库存超过上限物品-{0}", DateTime.Now.ToString("yyyyMMdd"));
                }
                if (LeftFilterKey == "UnderWarehouseInfo")
                {
                    excelName = string.Format("库存-库存低于下限物品-{0}", DateTime.Now.ToString("yyyyMMdd"));
                }
                return excelName;
            }
        }

        /// <summary>
        /// Fills the sheet in the order of the current view, so the export follows the active sort
        /// and filter. For example, three visible rows are written to rows 4, 5 and 6 (zero-based),
        /// and rows 5 and 6 are copies of row 4.
        /// </summary>
        protected override void ExportToExcel(IWorkbook template)
        {
            InitCellStyle(template,true);
            var sheet = template.GetSheetAt(0);
            const int startRow = 4;
            var currRow = startRow;
            // Makes sure all ten cells exist in the template row, so the GetCell calls below do
            // not return null.
            CheckRowColNum(sheet, 4);
            foreach (WarehouseInfo info in InfoCollectionView)
            {
                if (currRow > startRow)
                {
                    // By this point row 4 already holds the first item. CopyRow blanks the copied
                    // values, so the first item's data does not carry over into the new row.
                    CopyRow(sheet, startRow, currRow);
                }
                sheet.GetRow(currRow).GetCell(ExcelHelper.GetColIndexByLetter("A")).SetCellValue(info.ProdInfo.CategoryInfo.CategoryFullName);//物品类别
                sheet.GetRow(currRow).GetCell(ExcelHelper.GetColIndexByLetter("B")).SetCellValue(info.ProdInfo.ProdCustomNo);// 客户物品编号
                sheet.GetRow(currRow).GetCell(ExcelHelper.GetColIndexByLetter("C")).SetCellValue(info.ProdInfo.ProdName);// 物品名称
                sheet.GetRow(currRow).GetCell(ExcelHelper.GetColIndexByLetter("D")).SetCellValue(info.ProdInfo.Unit);// 计量单位
                sheet.GetRow(currRow).GetCell(ExcelHelper.GetColIndexByLetter("E")).SetCellValue(info.ProdInfo.DescItem);// 物品描述
                // Rows with WarningFlag set get a different fore setting for the quantity cell
                // than other rows.
                if (info.WarningFlag)
                {
                    SetCellFore(sheet.GetRow(currRow).GetCell(ExcelHelper.GetColIndexByLetter("F")), ColNum);// 当前库存数量
                }
                else
                {
                    SetCellFore(sheet.GetRow(currRow).GetCell(ExcelHelper.GetColIndexByLetter("F")), Int16.MaxValue);// 当前库存数量
                }
                sheet.GetRow(currRow).GetCell(ExcelHelper.GetColIndexByLetter("F")).SetCellValue(Convert.ToDouble(info.NowQuantity));
                // Empty upper and lower limits are written as blank cells. The opening quantity
                // below has no such branch, so a null value is written as 0.
                if (info.UpperQuantity != null)
                {
                    sheet.GetRow(currRow).GetCell(ExcelHelper.GetColIndexByLetter("G")).SetCellValue(Convert.ToDouble(info.UpperQuantity));// 最大库存量
                }
                else
                {
                    sheet.GetRow(currRow).GetCell(ExcelHelper.GetColIndexByLetter("G")).SetCellValue(string.Empty);
                }
                if (info.LowerQuantity.HasValue)
                {
                    sheet.GetRow(currRow).GetCell(ExcelHelper.GetColIndexByLetter("H")).SetCellValue(Convert.ToDouble(info.LowerQuantity));// 最小库存量
                }
                else
                {
                    sheet.GetRow(currRow).GetCell(ExcelHelper.GetColIndexByLetter("H")).SetCellValue(string.Empty);
                }
                sheet.GetRow(currRow).GetCell(ExcelHelper.GetColIndexByLetter("I")).SetCellValue(Convert.ToDouble(info.OriginalQuantity));// 期初库存余量
                sheet.GetRow(currRow).GetCell(ExcelHelper.GetColIndexByLetter("J")).SetCellValue(info.Remarks);// 备注
                currRow++;
            }
        }
        /// <summary>
        /// Copies the template row so the new row has every cell the fill code reads, then clears
        /// the first ColNum cells.
        /// </summary>
        private void CopyRow(ISheet sheet, int rowIndex, int copyToIndex)
        {
            sheet.GetRow(rowIndex).CopyRowTo(copyToIndex);
            for (int i = 0; i < ColNum; i++)
            {
                sheet.GetRow(copyToIndex).GetCell(i).SetCellValue(string.Empty);
            }
        }

        /// <summary>
        /// Creates any of the first ColNum cells that are missing in the given row; cells that
        /// already exist are left as they are.
        /// </summary>
        private void CheckRowColNum(ISheet sheet, int rowIndex)
        {
            for (int i = 0; i < ColNum; i++)
            {
                if (sheet.GetRow(rowIndex).GetCell(i) == null)
                {
                    sheet.GetRow(rowIndex).CreateCell(i);
                }
            }
        }

        #endregion
    }
}
