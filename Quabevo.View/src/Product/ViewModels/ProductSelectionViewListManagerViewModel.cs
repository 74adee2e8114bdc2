/*
 * Backs the product picker that other screens open to choose products, in multiple- and
 * single-selection forms. The base picker either leaves list loading to
 * NormalProductListManagerViewModel or, when SupplierNo or CustomerNo is set, asks the server for
 * one page and works out PageCount itself. Clicks toggle entries in SelectedInfos and report them
 * to the opener through SelectedAction, and every finished load reapplies the product numbers
 * passed to InitDefaultSelectStates and opens any new-product prefill stored by InitNewView.
 * Subclasses fix SelectMode; the supplier variant always loads and suggests by supplier; the
 * single variant closes after one pick and can show a product collection handed in by its opener,
 * filtered locally, instead of loading from the server.
 */
using Caliburn.Micro;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Collections.ObjectModel;
using System.Collections;
using System.Windows.Controls;
using System.Windows.Data;
using System.ComponentModel;
using Quabevo.Data.Entity;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.View.Interface;
using Quabevo.Core.Container;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Module.Bill.Base.Authority;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.WPF.Infrastructure;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;

namespace Quabevo.View.Product.ViewModels
{
    /// <summary>
    /// 产品信息--选择时列表管理界面
    /// </summary>
    internal class ProductSelectionViewListManagerViewModel : NormalProductListManagerViewModel, IProductSingleSelectionListManagerViewModel
    {
        public bool IsShowContinueNew { get; set; }

        #region Protected Field

        /// <summary>
        /// Navigate key for the whole list; New treats it, like an empty key, as having no category
        /// of its own, and OnInitialize starts the picker on it.
        /// </summary>
        protected const string MenuAllManager = "AllManager";
        /// <summary>
        /// Key of the catch-all category; New falls back to its entry in _categoryLevelDic, and
        /// Navigate turns off new-category creation for it.
        /// </summary>
        protected const string MenuOther = "other";

        protected const string FilterProd = "Prod";
        protected const string FilterDescItem = "DescItem";


        #endregion
        /// <summary>
        /// Written only by InfoCollectionViewFilter so that SelectAll can hand AllSelectedAction
        /// the same products the view currently shows.
        /// </summary>
        private Func<object, bool> _currentFilter;//当前正在使用的过滤器

        #region 分页
        /// <summary>
        /// Zero means the page count is not known yet; LoadData recomputes it when it is zero or
        /// when a reset is requested.
        /// </summary>
        protected int _pageCount;
        private int _currentPage;
        /// <summary>
        /// Set by the request delegate in LoadData and read by its completion delegate, which takes
        /// both the page's Infos and the total Count from it.
        /// </summary>
        protected QuabevoProductListResponse _quabevoListResponse;
        /// <summary>The category code last navigated to in the tree.</summary>
        protected string _filterCategoryCode;

        /// <summary>
        /// Raises change notification so a bound pager shows the new total.
        /// </summary>
        public int PageCount
        {
            get { return _pageCount; }
            set
            {
                _pageCount = value;
                NotifyOfPropertyChange(() => PageCount);
            }
        }

        public int CurrentPage
        {
            get { return _currentPage; }
            set
            {
                _currentPage = value;
                NotifyOfPropertyChange(() => CurrentPage);
            }
        }
        #endregion

        /// <summary>
        /// Filled in OnInitialize: each key is the displayed text and each value is what goes into
        /// the search.
        /// </summary>
        private Dictionary<string, string> _warehouseStatus;
        /// <summary>
        /// 库存状态筛选项
        /// </summary>
        public Dictionary<string, string> WarehouseStatus
        {
            get { return _warehouseStatus; }
            set
            {
                _warehouseStatus = value;
                NotifyOfPropertyChange(() => WarehouseStatus);
            }
        }

        /// <summary>
        /// 选择模式 
        /// </summary>
        public virtual SelectionMode SelectMode { get; set; }


        /// <summary>
        /// Starts as MenuAllManager, follows each key passed to Navigate, and is reset to
        /// LeftFilterKey after every completed load.
        /// </summary>
        private string _selectMarkName;
        /// <summary>
        /// 打开该界面的菜单名称标记
        /// </summary>
        public string SelectMarkName
        {
            get
            {
                return this._selectMarkName;
            }
            set
            {
                this._selectMarkName = value;
                this.NotifyOfPropertyChange(() => this.SelectMarkName);
            }
        }


        /// <summary>
        /// 界面标题
        /// </summary>
        public override string DisplayName
        {
            get
            {
                // Read-only; the title is a language lookup and does not follow the chosen
                // category.
                return GetLanguageValue("PleaseSelectProd");
            }
        }


        /// <summary>
        /// InitInfoCollectionView raises change notification for this when it receives an update
        /// callback.
        /// </summary>
        private bool _isShowOperation;
        /// <summary>
        /// 界面是否显示操作(新建、修改、删除)
        /// </summary>
        public bool IsShowOperation
        {
            get
            {
                return _isShowOperation;
            }
            set
            {
                _isShowOperation = value;
                this.NotifyOfPropertyChange(() => this.IsShowOperation);
            }
        }


        /// <summary>
        /// 修改时，当本界面需刷新时，需要提供的内置方法
        /// </summary>
        public Action<object> UpdatedAction;/// <summary>
        /// 全选时的操作赋值
        /// </summary>
        public Action<IList<ProdInfo>, bool> AllSelectedAction
        {
            // SelectAll calls this with the filtered products and the base's IsAllSelected flag;
            // when it is null, SelectAll only refreshes CanModify.
            get;
            set;
        }

        /// <summary>
        /// 在单机选择时，外层界面时的方法
        /// </summary>
        public Action<ProdInfo, ObservableCollection<ProdInfo>> SelectedAction
        {
            // Select calls this after every toggle without checking for null, so it must be set
            // before any click; the single-selection picker sets it in InitInfoCollectionView.
            get;
            set;
        }

        protected ObservableCollection<ProdInfo> infos;//所有产品信息集合
        #region New

        /// <summary>
        /// 初始化新建的数据
        /// </summary>
        public void InitNewView(ProdInfo info)
        {
            // The stored product only prefills the detail view; if it is still set when a load
            // completes, LoadDataCompleted opens New on its own.
            _willNewInfo = info;
        }

        /// <summary>Opens a new product prefilled from <paramref name="prodInfo"/>.</summary>
        public void New(ProdInfo prodInfo)
        {
            // The prefill must be stored first, because New() reads _willNewInfo when it
            // initializes the detail view.
            InitNewView(prodInfo);
            New();
            // Opened now: the next load must not open it again.
            _willNewInfo = null;
        }
        /// <summary>
        /// A pending prefill: non-null means the next New call, or the next completed load, opens
        /// the detail view with it.
        /// </summary>
        private ProdInfo _willNewInfo;
        /// <summary>
        /// 明细界面通知本界面的成功保存的回调方法
        /// </summary>
        public Action<ProdInfo> DetailViewSavedCompleted { get; set; }


        #endregion
        #region 额外添加的属性
        /// <summary>
        /// 额外参数：单据信息
        /// </summary>
        public BillInfo BillInfo { get; set; }

        /// <summary>
        /// 额外参数：供应商编码
        /// </summary>
        public string SupplierNo { get; set; }

        /// <summary>
        /// 额外参数：客户编码
        /// </summary>
        public string CustomerNo { get; set; }

        #endregion
        #region 重写方法

        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="page"></param>
        /// <param name="isResetPage"></param>
        /// <param name="isResetTree"></param>
        public override void LoadData(int page, bool isResetPage = false, bool isResetTree = false)
        {
            // With neither a supplier nor a customer set, the base class loads the list as usual;
            // with either set, the server query below is sent with both values.
            if (SupplierNo.IsNullOrEmpty() && CustomerNo.IsNullOrEmpty())
            {
                base.LoadData(page, isResetPage, isResetTree);
                return;
            }
            // Before initialization nothing is requested and no paging state changes.
            if (!IsInitialized)
            {
                return;
            }

            // Set before the request so the pager shows the page being loaded.
            CurrentPage = page;
            // The first delegate fetches the page and keeps it in _quabevoListResponse; the second
            // builds the view from that field.
            this.QuabevoRequest(() =>
            {
                _quabevoListResponse = QuabevoProductRequestInfo.GetList(page, QuabevoResponseInfoBase.CountOfPrePage,
                    SupplierNo, CustomerNo, SearchString);
                return _quabevoListResponse;
            }, _ =>
            {
                IsNetError = false;

                // The view is replaced by this page's products only; earlier pages are not kept.
                InitInfoCollectionView(_quabevoListResponse.Infos.ToObservableCollection());

                // Ceiling division: if CountOfPrePage were 20 and Count 45, then 45 / 20 = 2 plus
                // 1 for the remainder 5 gives 3 pages, while 40 gives exactly 2; a Count of 0
                // leaves PageCount at 0, so the next load computes it again.
                if (isResetPage || _pageCount == 0)
                {
                    PageCount = _quabevoListResponse.Count / QuabevoResponseInfoBase.CountOfPrePage
                        + ((_quabevoListResponse.Count % QuabevoResponseInfoBase.CountOfPrePage > 0) ? 1 : 0);
                }

                InitCustomPropNames();

                // Runs this class's override, which reapplies preset selections and opens any
                // pending new product.
                LoadDataCompleted();
            });

        }
        /// <summary>
        /// 重新初始化集合视图对数据的过滤方法，替换了基类的过滤器,与当前的过滤器不同
        /// </summary>
        /// <param name="func"></param>

        public override void InfoCollectionViewFilter(Func<object, bool> func)
        {
            // The predicate is kept as well as applied, so SelectAll can run it over Infos itself.
            base.InfoCollectionViewFilter(func);
            _currentFilter = func;
        }
        public bool CanSelectAll
        {
            get
            {
                // Only the multiple-selection mode offers select-all.
                return this.SelectMode == SelectionMode.Multiple;
            }
        }
        #endregion

        #region ISelectManagerViewModel 成员 控制修改按钮状态
        /// <summary>
        /// 是否可以修改
        /// </summary>
        public bool CanModify
        {
            get
            {
                // Before the view exists, modifying stays enabled.
                if (InfoCollectionView == null)
                {
                    return true;
                }
                // Counts over SourceCollection, the unfiltered source, so a selected product
                // hidden by the filter still counts: with 2 selected, one of them hidden,
                // modifying is disabled.
                var selectCount = InfoCollectionView.SourceCollection.Cast<ProdInfo>().Where(x => x.IsSelected).ToList().Count;
                switch (selectCount)
                {
                    case 0:
                    case 1:
                        break;
                    default:
                        return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Entries are matched by UsingProdNo rather than by reference, so a product object from a
        /// later reload still finds and toggles the stored entry; a second click on a selected
        /// product removes it, and in single mode a new pick first clears the previous one.
        /// </summary>
        public virtual void Select(ProdInfo info)
        {
            var refInfo = base.SelectedInfos.FirstOrDefault(x => x.UsingProdNo == info.UsingProdNo);
            if (refInfo == null)
            {
                refInfo = info;
                if (SelectMode == SelectionMode.Single)
                {
                    base.SelectedInfos.Clear();
                }
                base.SelectedInfos.Add(refInfo);
            }
            else
            {
                base.SelectedInfos.Remove(refInfo);
            }
            // The opener receives the stored entry (the removed one when deselecting) together
            // with the whole current selection.
            SelectedAction(refInfo, base.SelectedInfos);
            this.NotifyOfPropertyChange(() => this.CanModify);
        }

        public void SelectAll()
        {
            List<ProdInfo> list = new List<ProdInfo>();
            list.AddRange(base.Infos);
            // Where with a Func<object, bool> yields objects, so OfType turns the result back into
            // products; without a filter every loaded product is passed on.
            IList<ProdInfo> collectionSource = _currentFilter != null ? list.Where(_currentFilter).OfType<ProdInfo>().ToList() : list.OfType<ProdInfo>().ToList();
            // This method sets no IsSelected flags itself; what select-all does is left entirely
            // to AllSelectedAction.
            if (AllSelectedAction != null)
            {
                AllSelectedAction(collectionSource.ToList(), base.IsAllSelected);
            }
            this.NotifyOfPropertyChange(() => this.CanModify);
        }



        #endregion
        protected override void OnInitialize()
        {
            base.OnInitialize();

            // The "All" entry pairs with an empty value, the same value SetSearchValue stores
            // below, so the picker starts on that entry.
            WarehouseStatus = new Dictionary<string, string>
            {
                { GetLanguageValue("All"),""},
                { GetLanguageValue("Normal"),GetLanguageValue("Normal")},
                { GetLanguageValue("OverLimit"),GetLanguageValue("OverLimit")},
                { GetLanguageValue("LowerLimit"),GetLanguageValue("LowerLimit")},
                { GetLanguageValue("NegativeStock"),GetLanguageValue("NegativeStock")}
            };

            SetSearchValue("WarehouseStatus", "");

            // The picker starts on the whole-list mark until Navigate or a completed load changes
            // it.
            this.SelectMarkName = MenuAllManager;
        }

        #region 增
        /// <summary>
        /// 新建一种器材
        /// </summary>
        [AuthorityAttribute(Module = ModuleAuthority.Add)]
        public override void New()
        {
            // When IsOverLimit reports that the product limit is reached, no detail view is
            // opened.
            if(IsOverLimit(QuabevoCheckLimitRequestInfo.ParamModule.Prod))
            {
                return;
            }
            IProductDetailViewModel viewModel = ClassFactory.GetInstance<IProductDetailViewModel>();

            // The whole list, the recycle list and an empty key all use the catch-all category;
            // any other key uses its own entry, and a null entry falls back to the catch-all one.
            var dicItem = _categoryLevelDic[(LeftFilterKey == MenuAllManager || LeftFilterKey == MenuAllRecycle || LeftFilterKey.IsNullOrEmpty()) ? MenuOther : LeftFilterKey] ?? _categoryLevelDic[MenuOther];
            if (dicItem == null)
            {
                SoaInvokeHelper.TaskStart(() =>
                {
                    throw new Exception("NormalProductListManagerViewModel中New()方法dic为空！");
                });
            }
            // The pair's Second is the category preset on the new product.
            ProdCategoryInfo selectCategory = dicItem.Second;

            viewModel.InitCategory(selectCategory);
            viewModel.DisplayName = GetLanguageValue("CreateNewProduct");
            // _willNewInfo prefills the product, and null gives a blank one; after a save, the
            // list reloads through InitData only when DetailViewSavedCompleted is set, right after
            // that callback receives the saved product.
            viewModel.Init(_willNewInfo, info =>
                  {
                      if (DetailViewSavedCompleted != null)
                      {
                          DetailViewSavedCompleted(info as ProdInfo);
                          InitData();
                      }
                  });
            // The detail view is shown inside this screen; the ChangeActiveItem override below
            // runs the slide animation.
            ActivateItem(viewModel);
        }


        #endregion
        #region  改
        /// <summary>
        /// 修改数据
        /// </summary>
        [AuthorityAttribute(Module = ModuleAuthority.Modify)]
        public override void Modify()
        {
            if(IsOverLimit(QuabevoCheckLimitRequestInfo.ParamModule.Prod))
            {
                return;
            }
            if (InfoCollectionView == null)
            {
                return;
            }
            // Takes the first selected product from the unfiltered source; CanModify keeps the
            // button enabled only while there is at most one.
            var selecteds = InfoCollectionView.SourceCollection.Cast<ProdInfo>().Where(_ => _.IsSelected).ToList();
            var selected = selecteds.FirstOrDefault();

            if (selected == null)
            {
                return;
            }

            if (!ViewHelper.HasItemSelected(selected, ContainerViewModel.MessagePopUpPanel))
            {
                return;
            }

            IProductDetailViewModel viewModel = ClassFactory.GetInstance<IProductDetailViewModel>();

            // After a save the list reloads first, then the opener is told through UpdatedAction
            // when one was given.
            viewModel.DetailViewModelMode = DetailViewModelMode.Modify;
            viewModel.Init(selected, returnInfo =>
                {
                    InitData();
                    if (UpdatedAction != null)
                    {
                        UpdatedAction(returnInfo);
                    }
                });
            ActivateItem(viewModel);
        }
        #endregion

        /// <summary>
        /// 取消选择
        /// </summary>
        public void Cancel()
        {
            // Closing here invokes none of the selection callbacks.
            TryClose();
        }

        /// <summary>
        /// 当页面发生变化时
        /// </summary>
        public Action<IList<ProdInfo>> PageChanged { get; set; }

        /// <summary>
        /// 数据加载完成后运行
        /// </summary>
        public override void LoadDataCompleted()
        {
            if (this.PageChanged != null && this.InfoCollectionView != null)
            {
                // The opener receives every product of the loaded page, including any the view
                // filter hides.
                PageChanged(InfoCollectionView.SourceCollection.Cast<ProdInfo>().ToList());
            }

            this.NotifyOfPropertyChange(() => this.CanModify);


            // Each load brings new product objects, so the preset product numbers are applied
            // again here; a null list leaves the selection untouched.
            SetDefaultSelectStates(_tempList);


            SelectMarkName = LeftFilterKey;


            //自动  new 发现入库时
            if (_willNewInfo != null)
            {
                // Clearing after the call means the prefilled detail view opens only once, not
                // after every later reload.
                New();
                _willNewInfo = null;
            }

            // The base completion runs last, after selections and SelectMarkName are set.
            base.LoadDataCompleted();
        }

        /// <summary>
        /// 保存的器材列表
        /// </summary>
        private IList<string> _tempList;
        /// <summary>
        /// The numbers are only stored here; they take effect at the next LoadDataCompleted.
        /// </summary>
        public virtual void InitDefaultSelectStates(IList<string> list)
        {
            _tempList = list;
        }

        /// <summary>
        /// 动态初始化集合视图的数据检索方法
        /// </summary>
        /// <param name="queryInfosAction"></param>
        /// <param name="func"></param>
        /// <param name="updatedAction">修改时，父级界面刷新的回调方法</param>
        /// <param name="infosSortDescs"></param>
        public virtual void InitInfoCollectionView(Func<ObservableCollection<ProdInfo>> queryInfosAction,
            Func<object, bool> func, Action<object> updatedAction = null, params Tuple<string, ListSortDirection>[] infosSortDescs)
        {
            // This version ignores the query and filter arguments and only keeps the update
            // callback; the single-selection picker's override uses them.
            if (updatedAction != null)
            {
                this.UpdatedAction = updatedAction;
                this.NotifyOfPropertyChange(() => this.IsShowOperation);
            }
        }



        #region IProductViewListManagerViewModel 成员

        public override void Navigate(string key)
        {
            // Every branch sets LeftFilterKey to the key; the branches differ only in whether a
            // new category may be created.
            _filterCategoryCode = key;
            SelectMarkName = key;
            switch (key)
            {
                case MenuAllManager:
                    LeftFilterKey = key;
                    CanNewProdCategory = true;
                    break;
                case MenuOther:
                    LeftFilterKey = key;
                    CanNewProdCategory = false;
                    break;
                default:
                    LeftFilterKey = key;
                    // Codes ending in "00" allow a new category, and "0000" also ends in "00", so
                    // the second test decides: "010000" and "0100" give true, "0101" gives false.
                    if (key.EndsWith("0000") || key.EndsWith("00"))
                    {
                        CanNewProdCategory = true;
                    }
                    else
                    {
                        CanNewProdCategory = false;
                    }
                    break;
            }
            // Raised once after the switch, whichever branch ran, so a bound new-category button
            // refreshes.
            NotifyOfPropertyChange(() => CanNewProdCategory);

            // The list reads the key's category (none for "AllManager": all products) and loads again from the first page.
            base.Navigate(key);
        }


        #endregion

        #region 轻量重构专用
        /// <summary>
        /// 允许Shell中Cancel按下事件接收到内容的活动部分
        /// </summary>
        public override ContentControl ActiveItemControl
        {
            get
            {
                // Returns the ActiveItem of whichever of the two picker views is attached, and
                // null for any other view or none.
                var consumer = GetView();
                if (consumer is Quabevo.View.Product.Views.ProductSingleSelectionListManagerView)
                {
                    return ((Quabevo.View.Product.Views.ProductSingleSelectionListManagerView)consumer).ActiveItem;
                }
                else if (consumer is Quabevo.View.Product.Views.ProductMultiSelectionListManagerView)
                {
                    return ((Quabevo.View.Product.Views.ProductMultiSelectionListManagerView)consumer).ActiveItem;
                }
                else
                {
                    return null;
                }
            }
        }



        /// <summary>
        /// 改变活动内容 重写，因为需要切换界面
        /// </summary>
        /// <param name="newItem"></param>
        /// <param name="closePrevious"></param>
        protected override void ChangeActiveItem(IScreenViewModel newItem, bool closePrevious)
        {
            // After switching content, the slider expands when it is closed and collapses when it
            // is open, passing 500 as the duration argument.
            base.ChangeActiveItem(newItem, closePrevious);
            if (!_isSliderOpen)
            {
                BeginExpandAnimation(500d);
            }
            else
            {
                BeginCollapseAnimation(500d);
            }

        }
        #endregion

        #region 选择后置灰
        public void SetDefaultSelectStates(IList<string> selectedProdNos)
        {
            // An empty list differs from null: it clears SelectedInfos and selects nothing.
            if (selectedProdNos == null) return;//存为空时，不设置

            // Single mode keeps only the first loaded product that matches; products not in the
            // list keep whatever IsSelected value they already had.
            if (SelectMode == SelectionMode.Single)
            {
                SelectedInfos.Clear();
                if (Infos != null)
                {
                    foreach (var item in Infos)
                    {
                        if (selectedProdNos.Contains(item.UsingProdNo))
                        {
                            item.IsSelected = true;
                            SelectedInfos.Add(item);
                            break;
                        }
                    }
                }
            }
            else
            {
                // Multiple mode selects every loaded product whose number is in the list.
                SelectedInfos.Clear();
                if (Infos != null)
                {
                    foreach (var item in Infos)
                    {
                        if (selectedProdNos.Contains(item.UsingProdNo))
                        {
                            item.IsSelected = true;
                            SelectedInfos.Add(item);
                        }
                    }
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// 多选时扩展
    /// </summary>
    internal class ProductMultiSelectionListManagerViewModel : ProductSelectionViewListManagerViewModel, IProductMultiSelectionListManagerViewModel
    {
        /// <summary>
        /// Only the getter is overridden, so assigning SelectMode does not change what this class
        /// returns.
        /// </summary>
        public override SelectionMode SelectMode
        {
            get { return SelectionMode.Multiple; }

        }
    }

    /// <summary>
    /// 多选时按供应商筛选的扩展
    /// </summary>
    internal class SupplyProductMultiSelectionListManagerViewModel : ProductMultiSelectionListManagerViewModel, ISupplyProductMultiSelectionListManagerViewModel
    {
        /// <summary>
        /// 供应商编码
        /// </summary>
        public string SupplierNo { get; set; }
        /// <summary>
        /// Declared here apart from the inherited SupplierNo; GetListBySupplier and
        /// GetSearchSharedTip in this class read this one.
        /// </summary>
        public override void LoadData(int page, bool isResetPage = false, bool isResetTree = false)
        {

            // Unlike the base picker, this class always queries by supplier and never falls back
            // to the base list loading; paging works as in the base LoadData.
            if (!IsInitialized)
            {
                return;
            }

            CurrentPage = page;
            this.QuabevoRequest(() =>
            {
                _quabevoListResponse = QuabevoProductRequestInfo.GetListBySupplier(page, QuabevoResponseInfoBase.CountOfPrePage,
                    SupplierNo, SearchString);
                return _quabevoListResponse;
            }, _ =>
            {
                IsNetError = false;
                InitInfoCollectionView(_quabevoListResponse.Infos.ToObservableCollection());
                if (isResetPage || _pageCount == 0)
                {
                    // Same ceiling division as the base LoadData: Count 45 with 20 per page gives
                    // 3 pages.
                    PageCount = _quabevoListResponse.Count / QuabevoResponseInfoBase.CountOfPrePage
                        + ((_quabevoListResponse.Count % QuabevoResponseInfoBase.CountOfPrePage > 0) ? 1 : 0);
                }
                InitCustomPropNames();
                LoadDataCompleted();
            });

        }

        /// <summary>
        /// 根据输入内容获取智能提示
        /// </summary>
        /// <param name="sender"></param>

        public override void SearchTextPopulating(AutoCompleteBoxEx sender)
        {
            // Throttles the typing and clears the old suggestions before the new request, so stale
            // tips do not stay shown while it runs.
            SearchTextThrottle();
            SearchTipCollectionView = null;
            // The text is read once here, so the request uses what had been typed when it started.
            string key = sender.Text;
            this.QuabevoRequestIgnoreLoadingAndException(() => QuabevoProductRequestInfo.GetSearchSharedTip(SupplierNo, key),
                x => x.SaftyInvoke<QuabevoListSearchTipResponse>(quabevoResponse =>
                {
                    // Each returned tip string is wrapped in a QuabevoSearchTipResponse for the
                    // suggestion list.
                    var infos = quabevoResponse.Infos.Select(info => new QuabevoSearchTipResponse { Tip = info }).ToList();
                    SearchTipCollectionView = CollectionViewSource.GetDefaultView(infos);
                    // Tells the box its suggestions are ready; throttleCancelToken lets a newer
                    // keystroke cancel this request.
                    sender.PopulateComplete();

                }), throttleCancelToken);
        }


    }

    /// <summary>
    /// 单选时扩展
    /// </summary>
    internal class ProductSingleSelectionListManagerViewModel : ProductSelectionViewListManagerViewModel, IProductSingleSelectionListManagerViewModel
    {
        public override SelectionMode SelectMode
        {
            // Only the getter is overridden, so assigning SelectMode does not change what this
            // class returns.
            get { return SelectionMode.Single; }
        }


        public override void Select(ProdInfo info)
        {
            // One pick ends the dialog: the opener is informed through SelectedAction before the
            // picker closes.
            base.Select(info);
            TryClose();
        }

        /// <summary>The products an opener handed in (a bill's picker); null: the picker reads them itself.</summary>
        private Func<ObservableCollection<ProdInfo>> _queryInfosFunc;

        /// <summary>The opener's filter on the handed-in products.</summary>
        private Func<object, bool> _outerFilter;

        /// <summary>
        /// A picker handed its products shows them (with the opener's filter), and the handed callback
        /// takes each pick and each product created here; without products the picker loads its own list
        /// as the base does.
        /// </summary>
        public override void InitInfoCollectionView(Func<ObservableCollection<ProdInfo>> queryInfosAction,
            Func<object, bool> func, Action<object> updatedAction = null, params Tuple<string, ListSortDirection>[] infosSortDescs)
        {
            // Without handed-in products, the base version only keeps the callback, and LoadData
            // then loads from the server.
            if (queryInfosAction == null)
            {
                base.InitInfoCollectionView(queryInfosAction, func, updatedAction, infosSortDescs);
                return;
            }
            _queryInfosFunc = queryInfosAction;
            _outerFilter = func;
            if (updatedAction != null)
            {
                // Wraps the opener's callback so it gets only the clicked product, not the whole
                // selection.
                SelectedAction = (info, selectedInfos) => updatedAction(info);
                // A product created here (New, prefilled from the bill's row) goes to the bill as a pick does.
                if (DetailViewSavedCompleted == null)
                    DetailViewSavedCompleted = info => updatedAction(info);
            }
            // Shows the handed-in products at once, starting from the first page and rebuilding
            // the tree.
            LoadData(0, true, true);
        }

        public override void LoadData(int page, bool isResetPage = false, bool isResetTree = false)
        {
            // Without a handed-in source, loading runs as in the base picker.
            if (_queryInfosFunc == null)
            {
                base.LoadData(page, isResetPage, isResetTree);
                return;
            }
            if (isResetTree)
                InitTreeView();
            // The source function runs on every load, so the list follows the opener's current
            // collection; the page argument is not used and every product is shown.
            IEnumerable<ProdInfo> infos = _queryInfosFunc();
            if (_outerFilter != null)
                infos = infos.Where(x => _outerFilter(x));
            // The category previewed in the tree narrows the list to an exact CatCode match.
            if (PreviewCategoryInfo != null)
                infos = infos.Where(x => x.CatCode == PreviewCategoryInfo.CatCode);
            InitInfoCollectionView(new ObservableCollection<ProdInfo>(infos));
            // FilterInfos runs after the view is rebuilt, then the completion step reapplies
            // preset selections and any pending new product.
            FilterInfos();
            LoadDataCompleted();
        }

    }
}
