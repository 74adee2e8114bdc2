/*
 * A product-picking dialog view model that narrows a product list by keyword, description text, a
 * related-member choice, an optional stock-data choice and a category tree. OnInitialize sets the
 * default choices, starts building the category tree on a background task and turns on the stock
 * choice when any product carries stock data. The tree is built from the service's categories with
 * a product count on each node, then handed to the UI thread. Choosing a tree node sets
 * LeftFilterKey and reruns FilterInfos, which checks all criteria in one predicate. RefreshData
 * reloads every product only while the new button is shown.
 */
namespace Quabevo.View.Product.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Input;
    using Quabevo.Core.Container;
    using Quabevo.Core.Infrastructure.Extensions;
    using Quabevo.Core.ViewModelComponent.ViewModels;
    using Quabevo.Core.ViewModelComponent.Interfaces;
    using Quabevo.Core.WPF.Common.Extensions;
    using Quabevo.Core.WPF.Common.Threads;
    using Quabevo.Core.WPF.Infrastructure.Controls.TreeViewEx;
    using Quabevo.Data.Entity;
    using Quabevo.Data.Service;
    using Quabevo.View.Infrastructure;
    using Caliburn.Micro;

    /// <summary>
    /// 物品高级查询选择视图模型
    /// </summary>
    public class ProductAdvancedSearchSelectionViewModel : ReadOnlyMultiSelectionViewModel<ProdInfo>
    {
        #region Constants and Fields

        /// <summary>
        /// Tree key meaning no category limit; FilterInfos lets every product through its category
        /// step when LeftFilterKey equals this.
        /// </summary>
        protected const string MenuAllManager = "AllManager";

        /// <summary>
        /// Tree key compared directly with a product's CatCode instead of by code prefix.
        /// </summary>
        protected const string MenuOther = "other";

        /// <summary>
        /// 物品名称、条码、编码关键字
        /// </summary>
        protected const string FilterProd = "Prod";

        /// <summary>
        /// Search key whose text must appear in a product's DescItem.
        /// </summary>
        protected const string FilterDescItem = "DescItem";

        /// <summary>
        /// Search key for the related choice; only the value ValueReleted turns the member
        /// predicate on.
        /// </summary>
        protected const string FilterRelatedFiltered = "RelatedFiltered";

        /// <summary>
        /// Stored under FilterRelatedFiltered to make FilterInfos apply the member predicate.
        /// </summary>
        protected const string ValueReleted = "Releted";

        protected const string TextReleted = "已选供应商的可供应物品";

        /// <summary>
        /// An empty value fails the IsNotNullOrEmpty check in FilterInfos, so no related filtering
        /// happens.
        /// </summary>
        protected const string ValueAll = "";

        protected const string TextAll = "全部";

        /// <summary>
        /// Read by InitTreeView to load categories, so it must be set before OnInitialize or
        /// RefreshData calls that method.
        /// </summary>
        protected IProdInfoService ProdInfoService;

        private bool _isDisplayNewView;

        private string _selectMarkName;

        private Dictionary<string, string> _reletedFilteredList;

        private bool _isDisplayNewButton;

        private System.Collections.ObjectModel.ObservableCollection<ProdCategoryInfo> _categoryInfos;

        private bool _isDisplayWarehoseFilter;

        private Dictionary<string, string> _prodTypes;
        #endregion

        #region Properties

        /// <summary>
        /// 自定义物品属性集合
        /// </summary>
        public IList<CustomPropInfo> ProdCustomPropInfos { get; set; }

        /// <summary>
        /// 是否显示新增页面
        /// </summary>
        public bool IsDisplayNewView
        {
            get
            {
                return this._isDisplayNewView;
            }

            set
            {
                this._isDisplayNewView = value;
                this.NotifyOfPropertyChange(() => this.IsDisplayNewView);
            }
        }

        /// <summary>
        /// 是否显示库存物品筛选条件
        /// </summary>
        public bool IsDisplayWarehoseFilter
        {
            get
            {
                return this._isDisplayWarehoseFilter;
            }

            set
            {
                _isDisplayWarehoseFilter = value;
                NotifyOfPropertyChange(() => IsDisplayWarehoseFilter);
            }
        }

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
        /// 供应商条件
        /// </summary>
        public Dictionary<string, string> ReletedFilteredList
        {
            get
            {
                return this._reletedFilteredList;
            }

            set
            {
                this._reletedFilteredList = value;
                this.NotifyOfPropertyChange(() => this.ReletedFilteredList);
            }
        }

        /// <summary>
        /// Replacing the view also tells bindings to re-read IsDisplayRealatedFiltered, which they
        /// would otherwise not refresh.
        /// </summary>
        public override System.ComponentModel.ICollectionView InfoCollectionView
        {
            get
            {
                return base.InfoCollectionView;
            }

            set
            {
                base.InfoCollectionView = value;
                NotifyOfPropertyChange(() => this.IsDisplayRealatedFiltered);
            }
        }

        /// <summary>
        /// 是否显示新增按钮
        /// </summary>
        public bool IsDisplayNewButton
        {
            get
            {
                return this._isDisplayNewButton;
            }

            set
            {
                this._isDisplayNewButton = value;
                this.NotifyOfPropertyChange(() => this.IsDisplayNewButton);
            }
        }

        /// <summary>
        /// 是否显示关联性筛选
        /// </summary>
        public bool IsDisplayRealatedFiltered
        {
            get
            {
                // True when a member predicate exists; FilterInfos invokes the same predicate when
                // the related choice is selected.
                return this._funcInfoCollectionFilterMember != null;
            }
        }

        /// <summary>
        /// 物品类别集合
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<ProdCategoryInfo> CategoryInfos
        {
            get
            {
                return this._categoryInfos;
            }

            set
            {
                _categoryInfos = value;
                // A new collection gets a new default view, so the sort must be added again on
                // each assignment to keep nodes ordered by CatCode.
                this.CategoryInfoCollectionView = System.Windows.Data.CollectionViewSource.GetDefaultView(this._categoryInfos);
                this.NotifyOfPropertyChange(() => this.CategoryInfoCollectionView);
                this.CategoryInfoCollectionView.SortDescriptions.Add(new System.ComponentModel.SortDescription("CatCode", System.ComponentModel.ListSortDirection.Ascending));
            }
        }

        /// <summary>
        /// 物品型态
        /// </summary>
        public Dictionary<string, string> ProdTypes
        {
            get
            {
                return this._prodTypes;
            }

            set
            {
                this._prodTypes = value;
                this.NotifyOfPropertyChange(() => this.ProdTypes);
            }
        }

        /// <summary>
        /// 物品类别视图
        /// </summary>
        public ICollectionView CategoryInfoCollectionView { get; set; }

        public override string DisplayName
        {
            get
            {
                return "请选择物品";
            }
        }

        #endregion
        #region Methods

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Keys are display texts and values are stored search values, so a binding shows the
            // key and writes the value.
            this.ReletedFilteredList = new Dictionary<string, string>()
                                           {
                                               {
                                                   TextReleted, ValueReleted
                                               }, 
                                               {
                                                   TextAll, ValueAll
                                               }
                                           };

            // Both start at the all key, so the first filter has no category limit and the tree
            // marks the matching node.
            this.SelectMarkName = this.LeftFilterKey = MenuAllManager;
            this.InitTreeView();
            // The related choice is tried first; if the view then shows nothing, the choice falls
            // back to the empty all value.
            this.SetSearchValue(FilterRelatedFiltered, ValueReleted);
            if (this.InfoCollectionView.IsEmpty)
            {
                this.SetSearchValue(FilterRelatedFiltered, ValueAll);
            }

            this.InitCustomPropInfos();

            // The stock choice appears only when at least one product has any of these six fields
            // set; FilterInfos uses the same test, so the default stock choice never hides every
            // product by itself.
            if (_infos.Any(info => info.OriginalQuantity != null || info.OriginalUnitPrice != null ||
                                   info.UpperQuantity != null || info.LowerQuantity != null ||
                                   info.NowQuantity != null || info.WarehouseRemarks.IsNotNullOrEmpty()))
            {
                ProdTypes = new Dictionary<string, string>() { { "全部物品", ValueAll }, { "库存物品", "库存物品" } };
                IsDisplayWarehoseFilter = true;
                // The key "ProdType" and this value must match the literals checked in
                // FilterInfos, or the stock filter is skipped.
                SetSearchValue("ProdType", "库存物品");
            }
            // Applies all the defaults set above in one pass.
            FilterInfos();
        }

        protected override void ChangeActiveItem(IScreenViewModel newItem, bool closePrevious)
        {
            base.ChangeActiveItem(newItem, closePrevious);
            // True while a child screen, such as the new-product view, is active.
            this.IsDisplayNewView = newItem != null;
        }

        /// <summary>
        /// 初始化树形列表
        /// </summary>
        public void InitTreeView()
        {
            // The tree is built off the UI thread from copies of the service objects, and only the
            // result is posted back through UIThread.Invoke.
            WpfTask.FactoryStartNew(
                () =>
                    {
                        // Sorting here makes the children of every level come out in code order.
                        var allCategorys = ProdInfoService.GetProdCategorys().OrderBy(x => x.CatCode).ToList();
                        var first = allCategorys.Where(a => a.Level == 1);
                        var fList = new List<ProdCategoryInfo>();
                        foreach (var entity in first)
                        {
                            var fInfo = ProdCategoryInfo.Copy(entity);
                            fList.Add(fInfo);
                            // A first-level node counts products whose code shares its first two
                            // characters; for node 010000, codes 0102xx and 0101xx both count.
                            // Codes shorter than two characters make Substring throw.
                            fInfo.ProdsCount = _infos.Count(x => x.CategoryInfo.CatCode.StartsWith(fInfo.CatCode.Substring(0, 2)));
                            // Children are linked by ParentCatCode, so a level-2 category whose
                            // parent code has no level-1 entry is left out of the tree.
                            var second = allCategorys.Where(a => a.Level == 2 && a.ParentCatCode == fInfo.CatCode);
                            var sList = new List<ProdCategoryInfo>();
                            foreach (var category in second)
                            {
                                var sInfo = ProdCategoryInfo.Copy(category);
                                sList.Add(sInfo);
                                // A second-level node uses four characters; node 010200 counts
                                // 010201, 010202 and so on.
                                sInfo.ProdsCount = _infos.Count(x => x.CategoryInfo.CatCode.StartsWith(sInfo.CatCode.Substring(0, 4)));
                                var third = allCategorys.Where(a => a.Level == 3 && a.ParentCatCode == sInfo.CatCode);
                                var tList = new List<ProdCategoryInfo>();
                                // A second-level node with no third level still gets an empty
                                // Children collection.
                                if (third.Any())
                                {
                                    foreach (var prodCategoryInfo in third)
                                    {
                                        var tInfo = ProdCategoryInfo.Copy(prodCategoryInfo);
                                        tList.Add(tInfo);
                                        // Third-level nodes count exact code matches only.
                                        tInfo.ProdsCount = _infos.Count(x => x.CategoryInfo.CatCode.Equals(tInfo.CatCode));
                                    }
                                }

                                sInfo.Children = tList.ToObservableCollection();
                            }

                            fInfo.Children = sList.ToObservableCollection();
                        }

                        UIThread.Invoke(() =>
                                            {
                                                // CategoryInfos must be set here on the UI thread
                                                // because its setter creates and sorts a collection
                                                // view.
                                                this.CategoryInfos = fList.ToObservableCollection();
                                                this.NotifyOfPropertyChange(() => this.CategoryInfos);
                                            });
                    });
        }

        /// <summary>
        /// 初始化自定义物品属性集合
        /// </summary>
        public void InitCustomPropInfos(string propNameDeleted = null)
        {
            // Takes the service's current list each time, so a call after properties change shows
            // the new set.
            this.ProdCustomPropInfos = ClassFactory.GetInstance<ICustomPropService>().ProdCustomPropInfos;
            this.NotifyOfPropertyChange(() => this.ProdCustomPropInfos);
        }

        /// <summary>
        /// 物品类别选中事件
        /// </summary>
        /// <param name="e">The e.</param>
        public void FilterSelectedItemChanged(System.Windows.RoutedPropertyChangedEventArgs<object> e = null)
        {
            string selectedKey = string.Empty;
            // A call with no event or no new value returns before touching LeftFilterKey, so the
            // current filter stays.
            if (e != null && e.NewValue != null)
            {
                if (e.NewValue is System.Windows.Controls.TreeViewItem)
                {
                    selectedKey = (e.NewValue as TreeViewItemEx).SelectMark;
                }
            }
            else
            {
                // A missing selection keeps the current filter.
                return;
            }
            // FilterInfos applies the category together with the text, supplier and stock
            // filters, so choosing a node keeps the search criteria.
            this.LeftFilterKey = selectedKey;
            this.FilterInfos();

            // Set after filtering; bindings use it to mark the selected tree node.
            this.SelectMarkName = selectedKey;
        }

        public override void RefreshData()
        {
            base.RefreshData();
            // Without the new button the dialog keeps the list it was given and only the base
            // refresh runs.
            if (this.IsDisplayNewButton == false)
            {
                return;
            }

            // Reloads every product, with no initial sort, so newly added products appear.
            this.InitInfoCollectionView(
                () => ListDataFactory.GetInstance().UILoadpros(LoadType.All),
                null,
                new Tuple<string, ListSortDirection>[] { });
            // The reload changes the product count, so the count binding is told to re-read it.
            this.NotifyOfPropertyChange(() => this.InfosCount);
            // The tree is rebuilt because the per-node product counts depend on the reloaded list.
            this.InitTreeView();
            this.FilterInfos();
        }

        /// <summary>
        /// 物品过滤
        /// </summary>
        public override void FilterInfos(KeyEventArgs e = null)
        {
            // Key events only filter on Return, so typing does not refilter on each key; a missing
            // view means nothing to filter.
            if ((e != null && e.Key != Key.Return) || this.InfoCollectionView == null)
            {
                return;
            }

            // Guards against a second run starting while a filter pass is in progress; the flag is
            // cleared after the base call.
            if (_isStartedSearchInfos)
            {
                return;
            }

            _isStartedSearchInfos = true;

            // 过滤数据
            InfoCollectionViewFilter(
            p =>
            p.SaftyGetProperty<bool, ProdInfo>(
                info =>
                    {
                        // The keyword passes if it appears in any of the custom number, name or
                        // barcode.
                        if (this.GetSearchValue(FilterProd).IsNotNullOrEmpty() &&
                            !info.ProdCustomNo.CompareContains(this.GetSearchValue(FilterProd)) &&
                            !info.ProdName.CompareContains(this.GetSearchValue(FilterProd)) &&
                            !info.ProBarcode.CompareContains(this.GetSearchValue(FilterProd)))
                        {
                            return false;
                        }

                        if (this.GetSearchValue(FilterDescItem).IsNotNullOrEmpty() &&
                            !info.DescItem.CompareContains(this.GetSearchValue(FilterDescItem)))
                        {
                            return false;
                        }

                        // The member predicate receives the outer item p, not the unwrapped info.
                        if (this.GetSearchValue(FilterRelatedFiltered).IsNotNullOrEmpty() &&
                            ValueReleted.Equals(this.GetSearchValue(FilterRelatedFiltered)) &&
                            this._funcInfoCollectionFilterMember != null &&
                            !this._funcInfoCollectionFilterMember.Invoke(p))
                        {
                            return false;
                        }

                        // With the stock choice selected, a product with all six stock fields
                        // empty is dropped.
                        if (IsDisplayWarehoseFilter && GetSearchValue("ProdType") == "库存物品")
                        {
                            if (info.OriginalQuantity == null && info.OriginalUnitPrice == null &&
                                info.UpperQuantity == null && info.LowerQuantity == null &&
                                info.NowQuantity == null && info.WarehouseRemarks.IsNullOrEmpty())
                            {
                                return false;
                            }
                        }

                        // Category checks come last, so they only decide products that passed
                        // every other criterion.
                        if (this.LeftFilterKey == MenuAllManager)
                        {
                            return true;
                        }

                        if (this.LeftFilterKey == MenuOther)
                        {
                            return info.CategoryInfo.CatCode == MenuOther;
                        }

                        // A key ending in 0000 is a first-level code and matches on two
                        // characters; this test must come before the 00 test, since such a key
                        // also ends in 00. For key 030000, codes 0301xx pass.
                        if (this.LeftFilterKey.EndsWith("0000"))
                        {
                            return info.CategoryInfo.CatCode.StartsWith(this.LeftFilterKey.Substring(0, 2));
                        }

                        // A second-level key such as 030200 matches codes starting with 0302.
                        if (this.LeftFilterKey.EndsWith("00"))
                        {
                            return info.CategoryInfo.CatCode.StartsWith(this.LeftFilterKey.Substring(0, 4));
                        }

                        // Any other key is a third-level code and needs an exact match.
                        return info.CategoryInfo.CatCode == this.LeftFilterKey;
                    }));
            // Runs the base filtering with the same key event before the reentrancy flag is
            // cleared.
            base.FilterInfos(e);
            _isStartedSearchInfos = false;
        }
        #endregion
    }
}
