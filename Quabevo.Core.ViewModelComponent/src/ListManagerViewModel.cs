/*
 * Wraps a list of NotifyEntity rows in the default WPF collection view, then sorts, filters and
 * counts it, and re-notifies bound properties when its rows change. Two selection sets,
 * CheckedInfos and SelectedInfos, each keep a select-all flag in step through their
 * CollectionChanged handlers. A "triggered by program" guard lets a handler set the flag without
 * the flag's setter adding or removing items. Search conditions live in string dictionaries.
 * Custom-property filtering maps a selected index onto numbered PropValue properties that are read
 * by reflection. InitInfoCollectionView must run before the view-based members return rows, and
 * closing asks for confirmation while HasChanged is set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Data.Entity;
using Quabevo.Special.Theme.Views;
using Caliburn.Micro;
using Microsoft.Windows.Controls;

namespace Quabevo.Core.ViewModelComponent
{
    /// <summary>
    /// T must be a NotifyEntity reference type, so view items can be cast back to rows, tested with
    /// Contains, and have IsSelected set on them.
    /// </summary>
    public abstract class ListManagerViewModel<T> : ScreenViewModel, IListManagerViewModel
        where T : NotifyEntity
    {
        #region

        /// <summary>
        /// The constructor subscribes to this first instance only; the CheckedInfos setter does not
        /// subscribe to a collection assigned later.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<T> _checkedInfos = new System.Collections.ObjectModel.ObservableCollection<T>();

        protected ListManagerViewModel()
        {
            // Subscribing here means every add, remove or clear on either set recomputes the
            // matching select-all flag.
            CheckedInfos.CollectionChanged += CheckedInfosCollectionChanged;
            SelectedInfos.CollectionChanged += SelectedInfosCollectionChanged;
        }

        public ICollectionView SearchTipCollectionView { get; set; }

        public ICollectionView SearchProdTipCollectionView { get; set; }

        public ICollectionView SearchOrderBillNoCollectionView { get; set; }

        /// <summary>
        /// Subclasses can assign this field directly, but doing so raises no InfoCollectionView
        /// notification.
        /// </summary>
        protected ICollectionView _infoCollectionView;

        /// <summary>
        ///     Infos的集合视图
        /// </summary>
        public virtual ICollectionView InfoCollectionView
        {
            get { return _infoCollectionView; }
            set
            {
                _infoCollectionView = value;
                NotifyOfPropertyChange(() => InfoCollectionView);
            }
        }

        /// <summary>
        ///     获得原始的Infos集合
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<T> Infos
        {
            get
            {
                // Infos depends on the view, so it is null until InitInfoCollectionView has
                // created one.
                if (InfoCollectionView == null) {
                    return null;
                }

                // This is also null when the view wraps a source that is not an
                // ObservableCollection<T>, such as a plain List<T>.
                var sourceCollection = InfoCollectionView.SourceCollection as System.Collections.ObjectModel.ObservableCollection<T>;
                return sourceCollection;
            }
        }

        /// <summary>
        /// Once DataGridLoaded stores a grid, GetCurrentInfos reads the grid's SelectedItems
        /// instead of CheckedInfos.
        /// </summary>
        private DataGrid _dataGrid;

        public void DataGridLoaded(DataGrid dataGrid)
        {
            _dataGrid = dataGrid;
        }

        /// <summary>
        ///     初始化Info的集合视图
        /// </summary>
        /// <param name="infos">列表集合</param>
        /// <param name="sortField">排序字段</param>
        /// <param name="sortDirection">排序方向</param>
        public virtual void InitInfoCollectionView(IList<T> infos, string sortField, ListSortDirection sortDirection = ListSortDirection.Descending)
        {
            // Wraps the one field and its direction in a single tuple for the params overload;
            // with no direction given, the sort is descending.
            InitInfoCollectionView(infos, Tuple.Create(sortField, sortDirection));
        }

        /// <summary>
        ///     初始化Info的集合视图
        /// </summary>
        /// <param name="infos">列表集合</param>
        /// <param name="sortFields">排序条件</param>
        public virtual void InitInfoCollectionView(Func<IList<T>> queryInfosFunc, params Tuple<string, ListSortDirection>[] sortInfos)
        {
            // A null query delegate leaves the current view as it is.
            if (queryInfosFunc == null) {
                return;
            }

            // The query runs once, synchronously, and its result goes to the list overload.
            InitInfoCollectionView(queryInfosFunc(), sortInfos);
        }

        public virtual void InitInfoCollectionView(IList<T> infos, params Tuple<string, ListSortDirection>[] sortFields)
        {
            // Null infos keep the previous view; an empty list still gets a view.
            if (infos == null) {
                return;
            }
            //initial ic view

            InfoCollectionView = CollectionViewSource.GetDefaultView(infos);

            // GetDefaultView returns the same view for the same list instance, so initialising one
            // list twice adds its sort descriptions a second time.
            if (InfoCollectionView == null) {
                return;
            }

            //init sort
            if (sortFields != null) {
                // Descriptions are added in array order, so the first tuple is the primary key:
                // ("Date", Descending) then ("No", Ascending) sorts by date, then by number within
                // a date.
                foreach (var field in sortFields) {
                    InfoCollectionView.SortDescriptions.Add(new SortDescription(field.Item1, field.Item2));
                }
            }

            //subscribe the collection change event
            InfoCollectionView.CollectionChanged += (_, __) =>
            {
                // Any change to the visible rows, including a refresh or a new filter, marks the
                // auto-complete lists for rebuilding.
                IsRefreshAutoCompleteItems = true;
                // A count given through the ListCount setter holds only until the rows change.
                _listCount = null;

                // The counts are computed in their getters, so this handler only raises
                // notifications.
                NotifyOfPropertyChange(() => ListCount);
                NotifyOfPropertyChange(() => HasRows);
                NotifyOfPropertyChange(() => TotalAmount);
            };

            //subscribe the current changed event
            InfoCollectionView.CurrentChanged += (sender, e) =>
            {
            };
            // Moves the current position off every row, so GetCurrentInfo returns null until a row
            // is chosen.
            if (infos.Any()) {
                InfoCollectionView.MoveCurrentTo(null);
            }

            // InfosCount is not changed here; subclasses set it, and this line only refreshes its
            // bindings.
            NotifyOfPropertyChange(() => InfosCount);
        }

        /// <summary>
        ///     集合视图的Filter事件处理
        /// </summary>
        /// <param name="func">返回True表示可以显示</param>
        public virtual void InfoCollectionViewFilter(Func<object, bool> func)
        {
            // Without a view there is nothing to filter, and the select-all flag is left as it
            // was.
            if (InfoCollectionView == null) {
                return;
            }

            if (func == null) {
                // A null predicate removes filtering, so every source row shows.
                InfoCollectionView.Filter = null;
            } else {
                // Wraps the delegate in a Predicate<object>, the type that ICollectionView.Filter
                // takes.
                InfoCollectionView.Filter = p => func(p);
            }

            //重置 列表记录数等
            InfoCollectionView.MoveCurrentTo(null);

            //处理选择全部
            if (this is ISelectListManagerViewModel) {
                // With the guard set, the IsAllSelected setter only stores the value and notifies,
                // so recomputing here never adds or removes SelectedInfos items.
                _isAllSelectedTriggeredByProgram = true;
                // Setting Filter makes the view raise CollectionChanged, and that handler clears
                // any fixed count, so ListCount here is the filtered row count. Three visible rows
                // with two of them selected gives false.
                IsAllSelected = ListCount != 0 && SelectedInfos != null && InfoCollectionView.Cast<object>().All(item => SelectedInfos.Contains(item));
                _isAllSelectedTriggeredByProgram = false;
            }
        }

        /// <summary>
        ///     去掉集合视图的Filter，显示全部
        /// </summary>
        public void InfoCollectionViewFilter()
        {
            InfoCollectionViewFilter(null);
        }

        /// <summary>
        ///     获得当前Info，支持Null值
        /// </summary>
        /// <returns>返回当前Info,可能为null</returns>
        public virtual T GetCurrentInfo()
        {
            // Null when there is no view, or when the view's current position is on no row, as
            // after initialising or filtering.
            if (InfoCollectionView == null || InfoCollectionView.CurrentItem == null) {
                return null;
            }

            // The cast throws if the current item is not a T.
            return (T) InfoCollectionView.CurrentItem;
        }

        /// <summary>
        ///     获得当前Infos，支持Null值
        /// </summary>
        /// <returns>返回当前List</returns>
        public virtual List<T> GetCurrentInfos()
        {
            // Once a grid is stored, its highlighted rows take precedence over CheckedInfos; if no
            // rows are highlighted, the result is an empty list.
            if (_dataGrid != null) {
                var result = new List<T>();

                foreach (var item in _dataGrid.SelectedItems) {
                    var info = (T) item;
                    result.Add(info);
                }

                return result;
            }

            // ToList returns a new list, so changing the result does not change CheckedInfos.
            return CheckedInfos.ToList();
        }

        /// <summary>
        ///     加载的记录集合（列表视图的来源）
        /// </summary>
        protected IList<T> _infos;

        /// <summary>
        ///     把记录加入列表来源；已在其中的或类型不符的不加
        /// </summary>
        public virtual void AddInfo(object info)
        {
            // The as-cast turns objects that are not T into null, and those are ignored.
            var item = info as T;
            // Before any view exists, the record goes into _infos; after that it goes into the
            // view's source, if that source is an IList<T>.
            var infos = InfoCollectionView == null ? _infos : InfoCollectionView.SourceCollection as IList<T>;
            // Contains uses the entity's equality, so an item equal to one already in the list is
            // not added again.
            if (item == null || infos == null || infos.Contains(item)) {
                return;
            }

            // With an ObservableCollection source, this Add alone updates the view.
            infos.Add(item);
            RefreshUnobservedSource(infos);
        }

        /// <summary>
        ///     从列表来源中移除记录
        /// </summary>
        public virtual void RemoveInfo(object info)
        {
            var item = info as T;
            var infos = InfoCollectionView == null ? _infos : InfoCollectionView.SourceCollection as IList<T>;
            // Remove returns false when the item was not in the list, and then there is no refresh
            // and no notification.
            if (item == null || infos == null || !infos.Remove(item)) {
                return;
            }

            RefreshUnobservedSource(infos);
        }

        // A plain list raises no change events, so the view is refreshed by hand.
        private void RefreshUnobservedSource(IList<T> infos)
        {
            // An observable source has already updated the view, so only a plain list needs
            // Refresh; NotifyAll runs in both cases.
            if (!(infos is INotifyCollectionChanged) && InfoCollectionView != null) {
                InfoCollectionView.Refresh();
            }

            NotifyAll();
        }

        /// <summary>
        ///     通知列表的所有绑定属性已变化
        /// </summary>
        public virtual void NotifyAll()
        {
            // Caliburn.Micro raises PropertyChanged with an empty name, which WPF bindings treat
            // as a change to every property.
            NotifyOfPropertyChange(string.Empty);
        }

        /// <summary>
        ///     重载数据
        /// </summary>
        public virtual void ReLoadData()
        {
        }

        /// <summary>
        ///     刷新列表：重新应用过滤排序并通知绑定
        /// </summary>
        public virtual void RefreshData()
        {
            // Refresh applies the filter and sort again to the current source.
            if (InfoCollectionView != null) {
                InfoCollectionView.Refresh();
            }

            NotifyAll();
        }

        /// <summary>
        ///     左侧过滤菜单选中项变化：按其标记重新过滤
        /// </summary>
        public virtual void FilterSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e = null)
        {
            // Called without arguments, this re-filters with the current LeftFilterKey.
            if (e != null) {
                var item = e.NewValue as Quabevo.Core.WPF.Infrastructure.Controls.TreeViewEx.TreeViewItemEx;
                // A TreeViewItemEx node supplies its SelectMark; any other value becomes the key
                // only if it is a string, and otherwise the key becomes null.
                LeftFilterKey = item != null ? item.SelectMark : e.NewValue as string;
            }

            // FilterInfos is empty in this class, so subclasses supply the actual filtering.
            FilterInfos();
        }

        /// <summary>
        ///     数据是否还在分批加载中；加载完时子类置为false
        /// </summary>
        protected bool isloading = true;

        /// <summary>
        ///     加载完成：ListCount取总记录数
        /// </summary>
        protected void SetListCount()
        {
            isloading = false;
            // Fixes ListCount at the total until the view's rows next change. With 5000 records
            // loaded and 200 shown, ListCount reads 5000 until the next view change clears it.
            ListCount = InfosCount;
        }

        /// <summary>
        ///     清除搜索条件
        /// </summary>
        public bool IsClearFilter { get; set; }

        /// <summary>
        ///     界面是否已加载
        /// </summary>
        public bool IsViewLoaded { get; set; }

        /// <summary>
        ///     日期过滤时比较的日期；有日期的单据列表重写
        /// </summary>
        protected virtual DateTime FilterCompareDate(T info)
        {
            // Returns default(DateTime) unless a subclass overrides this method.
            return default(DateTime);
        }

        /// <summary>
        /// picker 取消事件
        /// </summary>
        public void Cancel()
        {
        }

        #endregion exposed methods

        #region 全选框

        /// <summary>
        /// Set while code, rather than the check box, changes IsAllChecked, so the setter leaves
        /// CheckedInfos alone.
        /// </summary>
        private bool _isAllCheckedTriggeredByProgram;

        private bool _isAllChecked;

        public bool IsAllChecked
        {
            get { return _isAllChecked; }
            set
            {
                _isAllChecked = value;
                NotifyOfPropertyChange(() => IsAllChecked);

                //DO NOTHING,当checkbox通过程序改变时，不执行相关逻辑.
                if (_isAllCheckedTriggeredByProgram) { return; }

                // Checking adds every visible row in view order and skips rows already checked;
                // rows hidden by the filter are not added.
                if (value) {
                    // Only a ListCollectionView is enumerated; with any other kind of view, the
                    // flag is stored but no rows are added.
                    var listCollectionView = InfoCollectionView as ListCollectionView;
                    if (listCollectionView == null) {
                        return;
                    }

                    // Each Add raises CheckedInfosCollectionChanged, which recomputes the flag
                    // under its guard while this loop runs.
                    foreach (T item in listCollectionView) {
                        if (!CheckedInfos.Contains(item)) {
                            CheckedInfos.Add(item);
                        }
                    }
                } else {
                    // Unchecking clears every checked row, including rows the filter hides.
                    CheckedInfos.Clear();
                }
            }
        }

        /// <summary>
        /// picker选中的集合
        /// </summary>
        public ObservableCollection<T> CheckedInfos
        {
            get { return _checkedInfos; }
            set
            {
                _checkedInfos = value;
                NotifyOfPropertyChange(() => CheckedInfos);
            }
        }

        /// <summary>
        ///     当checked Info变化时，动态更新全选的状态
        /// </summary>
        private void CheckedInfosCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The guard stops the recomputed value from re-adding or clearing items.
            _isAllCheckedTriggeredByProgram = true;
            // This compares counts, not membership: with ListCount 4 and 4 checked items the flag
            // is true, even if some checked items are filtered out.
            IsAllChecked = ListCount != 0 && CheckedInfos != null && CheckedInfos.Count == ListCount;
            _isAllCheckedTriggeredByProgram = false;
        }

        #endregion 全选

        #region 查询

        private bool _isRefreshAutoCompleteItems;

        /// <summary>
        /// Total record count, set by subclasses; ListCount, by contrast, defaults to the number of
        /// visible rows.
        /// </summary>
        public virtual int InfosCount
        {
            get { return _infosCount; }
            set
            {
                _infosCount = value;
                NotifyOfPropertyChange(() => InfosCount);
            }
        }

        private int _infosCount;

        /// <summary>
        /// Null means ListCount is read from the view; a value is an override that holds until the
        /// view's rows change.
        /// </summary>
        private int? _listCount;

        /// <summary>
        ///     HasRows
        /// </summary>
        public bool HasRows { get { return ListCount != 0; } }

        /// <summary>
        ///     ListCount
        /// </summary>
        public int ListCount
        {
            // Setting the count also notifies HasRows, because HasRows is derived from ListCount.
            set
            {
                _listCount = value;
                NotifyOfPropertyChange(() => ListCount);
                NotifyOfPropertyChange(() => HasRows);
            }
            get
            {
                // An explicit count takes precedence over the view's own count.
                if (_listCount.HasValue) {
                    return _listCount.Value;
                }

                // Only a ListCollectionView provides the filtered row count; any other view, or no
                // view at all, gives 0.
                if (InfoCollectionView is ListCollectionView) {
                    return ((ListCollectionView) InfoCollectionView).Count;
                }

                return 0;
            }
        }

        /// <summary>
        /// Zero unless overridden; it is re-notified on every view change, so an override can total
        /// the visible rows.
        /// </summary>
        public virtual decimal TotalAmount { get { return 0; } }

        /// <summary>
        /// The setter raises no notification; SetLeftFilterKey writes the same field but bypasses
        /// any override of this property.
        /// </summary>
        public virtual string LeftFilterKey
        {
            get { return _leftFilterKey; }
            set { _leftFilterKey = value; }
        }
        private string _leftFilterKey;

        /// <summary>
        ///     设置左侧过滤条件
        /// </summary>
        /// <param name="key"></param>
        public void SetLeftFilterKey(string key)
        {
            _leftFilterKey = key;
        }

        /// <summary>
        ///    是否刷新AutoComplete数据源
        /// </summary>
        public bool IsRefreshAutoCompleteItems
        {
            get { return _isRefreshAutoCompleteItems; }
            set
            {
                _isRefreshAutoCompleteItems = value;
                NotifyOfPropertyChange(() => IsRefreshAutoCompleteItems);
            }
        }

        protected bool _isStartedSearchInfos;

        #endregion 查询

        #region 查询条件

        /// <summary>
        ///     查询值s
        /// </summary>
        public string SearchString
        {
            get { return _searchString; }
            set
            {
                _searchString = value;
                NotifyOfPropertyChange(() => SearchString);
            }
        }

        private string _searchString;

        /// <summary>
        ///     界面输入的下拉等SearchList
        /// </summary>
        public Dictionary<string, string> SearchList
        {
            get { return _searchList; }
            set
            {
                _searchList = value;
                NotifyOfPropertyChange(() => SearchList);
            }
        }

        /// <summary>
        /// Maps condition names, such as the Filter fields below, to their raw text; GetSearchValue
        /// reads a missing key or a null value as empty.
        /// </summary>
        private Dictionary<string, string> _searchList = new Dictionary<string, string>();   

        /// <summary>
        ///     点击搜索时存储SearchList
        /// </summary>
        public Dictionary<string, string> UsingSearchList = new Dictionary<string, string>();  

        /// <summary>
        /// Reads UsingSearchList, not the live SearchList; a missing key or a null value gives an
        /// empty string.
        /// </summary>
        public string GetUsingSearchValue(string searchKey)
        {
            var searchValue = string.Empty;
            if (!UsingSearchList.ContainsKey(searchKey)) {
                return searchValue;
            }

            return UsingSearchList[searchKey] ?? searchValue;
        }

        /// <summary>
        /// 获取查询条件的文本
        /// </summary>
        /// <param name="searchKey"></param>
        /// <returns></returns>
        public string GetSearchValue(string searchKey)
        {
            // The same lookup, made on the live SearchList.
            var searchValue = string.Empty;
            if (!SearchList.ContainsKey(searchKey)) {
                return searchValue;
            }

            return SearchList[searchKey] ?? searchValue;
        }

        public void NotifySearchList()
        {
            // Editing the dictionary in place raises nothing, so callers use this to push such
            // edits to bindings.
            NotifyOfPropertyChange(() => SearchList);
        }

        public void SetSearchValue(string searchKey, string searchValue)
        {
            // The indexer adds the key if it is missing; the dictionary instance stays the same,
            // so this notification is what makes bindings read it again.
            SearchList[searchKey] = searchValue;
            NotifyOfPropertyChange(() => SearchList);
        }

        /// <summary>
        /// 清空查询条件数据1
        /// </summary>
        public virtual void ClearSearchListValue()
        {
            // Loops over a copy because SetSearchValue writes into SearchList during the loop.
            foreach (var item in SearchList.ToList()) {
                // The property-name condition is not blanked; InitCustomPropNames resets it to the
                // property at index 0, or to the first named one.
                if (item.Key == FilterCustomPropName) {
                    SelectedPropIndex = 0;
                    InitCustomPropNames();
                } else {
                    // Other keys stay in the dictionary with an empty value rather than being
                    // removed.
                    SetSearchValue(item.Key, string.Empty);
                }
            }
        }

        /// <summary>
        /// 子类重写
        /// </summary>
        public virtual void ClearSearchOptions()
        {
            // Clears the inputs first, then removes the filter so all rows show.
            ClearSearchListValue();
            InfoCollectionViewFilter(null);
        }

        public virtual void FilterInfos(KeyEventArgs e = null)
        {
        }

        public void More()
        {
        }

        #endregion 查询条件

        #region 自定义属性

        /// <summary>
        /// 如果没有自定义属性，列表界面会隐藏相关属性，明细界面数据会设置为空
        /// </summary>
        public bool HaveNoCustomProp
        {
            get
            {
                // A null list gives false; with a list, the result is true only when no entry has
                // a non-empty PropName.
                if (CustomPropInfos != null) {
                    return !CustomPropInfos.Any(x => x.PropName.IsNotNullOrEmpty());
                }
                return false;
            }
        }

        public Dictionary<string, string> CustomPropNames
        {
            get { return _customPropNames; }
            set
            {
                _customPropNames = value;
                NotifyOfPropertyChange(() => CustomPropNames);
            }
        }

        private Dictionary<string, string> _customPropNames;

        //当前选择的自定义属性索引
        public int SelectedPropIndex
        {
            get { return _selectedPropIndex; }
            set
            {
                _selectedPropIndex = value;
                NotifyOfPropertyChange(() => SelectedPropIndex);
            }
        }

        private int _selectedPropIndex;

        /// <summary>
        /// 初始化自定义属性查询条件
        /// </summary>
        public virtual void InitCustomPropNames()
        {
            if (CustomPropInfos == null) { return; }

            // This dictionary is keyed by MappingName, as in InitCustomPropNamesInner;
            // SetSelectedPropIndex can only parse mapping-name keys. Two entries with
            // the same MappingName make ToDictionary throw.
            CustomPropNames = CustomPropInfos.Where(r => r != null && r.PropName.IsNotNullOrEmpty()).ToDictionary(x => x.MappingName, y => y.PropName);

            //设置属性名称默认值
            if (CustomPropInfos[SelectedPropIndex].PropName.IsNotNullOrEmpty()) {
                // If the entry at the current index has a name, its MappingName becomes the
                // selected condition; SelectedPropIndex is used as a direct index into
                // CustomPropInfos.
                SetSearchValue(FilterCustomPropName, CustomPropInfos[SelectedPropIndex].MappingName);
            } else {
                // Otherwise the first named entry is chosen and the index moves to it: if index 0
                // is blank and the first named entry is at position 1, the index becomes 1.
                var info1 = CustomPropInfos.FirstOrDefault(x => x.PropName.IsNotNullOrEmpty());
                if (info1 != null) {
                    SetSearchValue(FilterCustomPropName, info1.MappingName);
                    SelectedPropIndex = CustomPropInfos.IndexOf(info1);
                }
            }
        }

        /// <summary>
        /// 选择完属性名称后，刷新属性值可选列表
        /// </summary>
        public virtual void SelectCustomProp()
        {
            // Stops when the current condition is not a known mapping name, for example when it is
            // empty.
            if (!CustomPropNames.ContainsKey(GetSearchValue(FilterCustomPropName))) { return; }
            SetSelectedPropIndex();

            // Bindings see the new property before the next step sets the old value to null, which
            // GetSearchValue reads as empty.
            NotifyOfPropertyChange(() => SearchList);

            //刷新属性值可选列表
            SetSearchValue(FilterCustomPropValue, null);
        }

        public System.Collections.ObjectModel.ObservableCollection<CustomPropInfo> CustomPropInfos
        {
            get { return _customPropInfos; }
            set
            {
                _customPropInfos = value;
                NotifyOfPropertyChange(() => CustomPropInfos);
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<CustomPropInfo> _customPropInfos;

        /// <summary>
        /// Defaults to a cast of -1; IsEnableCustomPropSearch is true only when an override returns
        /// CustomPropType.Wm.
        /// </summary>
        protected virtual CustomPropType CustomPropModuleType { get { return (CustomPropType) (-1); } }

        private bool IsEnableCustomPropSearch
        {
            get
            {
                if (CustomPropModuleType == CustomPropType.Wm) {
                    return true;
                }
                return false;
            }
        }

        protected virtual IDetailViewModel GetDetailViewModel()
        {
            // Without a container there is no active item to return.
            if (ContainerViewModel == null) {
                return null;
            }

            // Also null when the active item is not an IDetailViewModel.
            return ContainerViewModel.GetActiveItem() as IDetailViewModel;
        }

        public virtual void InitCustomPropInfos(string propNameDeleted = null) { }

        protected void InitCustomPropNamesInner()
        {
            //初始化属性名称
            CustomPropNames = CustomPropInfos
                .Where(x => x.PropName.IsNotNullOrEmpty())
                .ToDictionary(x => x.MappingName, x => x.PropName); ;

            // HaveNoCustomProp is computed, so it is notified whenever the names change.
            NotifyOfPropertyChange(() => HaveNoCustomProp);

            if (CustomPropNames.Any()) {
                // Selects the first entry in the dictionary's enumeration order, then derives the
                // index from that entry's mapping name.
                SetSearchValue(FilterCustomPropName, CustomPropNames.FirstOrDefault().Key);
                SetSelectedPropIndex();
            }
        }

        protected void SetSelectedPropIndex()
        {
            if (!CustomPropNames.Any()) {
                return;
            }
            var currentSearchValue = GetSearchValue(FilterCustomPropName);
            // Strips the prefix and turns the 1-based suffix into a 0-based index:
            // "property_value3" gives 2. The value must therefore be the prefix followed by
            // digits.
            SelectedPropIndex = int.Parse(currentSearchValue.Replace(CustomMappingNamePrxfix, string.Empty)) - 1;
        }

        protected readonly string FilterStoreRoomName = "StoreRoom"; //为了输入查询条件，可以多次刷新列表

        protected readonly string FilterCustomPropName = "CustomPropName"; //为了输入查询条件，可以多次刷新列表

        protected readonly string FilterCustomPropValue = "CustomProp"; //为了输入查询条件，可以多次刷新列表

        /// <summary>
        /// SetSelectedPropIndex removes this prefix to turn a mapping name into an index.
        /// </summary>
        protected readonly string CustomMappingNamePrxfix = "property_value"; //属性名称和属性值字段前缀 

        /// <summary>
        /// 属性值过滤
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        protected bool FilterItemOfCustomProp(T info)
        {
            // A row passes unless a custom value is in use and the row's column does not contain
            // it.
            var result = true;

            var customPropValue = GetUsingSearchValue(FilterCustomPropValue);

            if (customPropValue.IsNotNullOrEmpty()) {
                // Turns the 0-based index back into the 1-based suffix, so index 2 reads the
                // property PropValue3.
                var noOfMappingName = (SelectedPropIndex + 1);
                var columnName = string.Concat("PropValue", noOfMappingName);

                // The value is read by reflection, and a null or non-string value becomes empty
                // text before it is compared.
                var customPropValue1 = typeof(T).GetProperty(columnName).GetValue(info, null) as string + string.Empty;
                if (!customPropValue1.CompareContains(customPropValue)) {
                    result = false;
                }
            }

            return result;
        }

        #endregion 自定义属性

        #region crud actions

        [NoReadWithCtrl]
        public virtual void Read()
        {
        }

        [NoReadWithCtrl]
        public virtual void Read(T info)
        {
        }

        public virtual void New()
        {
        }

        public virtual void Modify()
        {
        }

        public virtual void Copy()
        {
        }

        public virtual void Delete()
        {
        }

        public virtual void Import()
        {
        }

        public virtual void Export()
        {
            // Passes the template path, the default file name and the fill callback; both
            // properties return null and the callback does nothing unless overridden.
            ExcelTemplateExport.Run(ExportExcelTemplatePath, ExportExcelDefaultName, ExportToExcel);
        }

        /// <summary>
        /// 导出所用的 Excel 模板（完整路径）
        /// </summary>
        protected virtual string ExportExcelTemplatePath { get { return null; } }

        /// <summary>
        /// 导出文件的默认名称
        /// </summary>
        protected virtual string ExportExcelDefaultName { get { return null; } }

        /// <summary>
        /// 把列表写入由模板读出的工作簿
        /// </summary>
        protected virtual void ExportToExcel(NPOI.SS.UserModel.IWorkbook template)
        {
        }

        public virtual bool HasChanged
        {
            get { return _hasChanged; }
            set
            {
                _hasChanged = value;
                NotifyOfPropertyChange(() => HasChanged);
            }
        }

        bool _hasChanged;

        /// <summary>
        ///     是否允许离开单据
        /// </summary>
        public override void CanClose(Action<bool> callback)
        {
            // When leaving is refused, the callback is not called here at all.
            if (!OnCanClose()) {
                return;
            }

            base.CanClose(callback);
        }

        /// <summary>
        ///     记录点击保存按钮的情况
        /// </summary>
        protected bool IsCloseTriggeredBySave
        {
            get { return _isCloseTriggeredBySave; }
            set
            {
                _isCloseTriggeredBySave = value;
                // Only true is passed on; setting false leaves IsLeave as it was.
                if (value) {
                    IsLeave = true;
                }
            }
        }

        private bool _isCloseTriggeredBySave;

        protected virtual bool OnCanClose()
        {
            // A close triggered by saving skips the unsaved-changes prompt.
            if (IsCloseTriggeredBySave) {
                return true;
            }

            return CanLeave();
        }

        /// <summary>
        /// 指示是否可以离开明细界面
        /// </summary>
        public bool IsLeave { get; set; }

        public virtual bool CanLeave()
        {
            // With no pending edits, leaving is allowed without a prompt.
            if (!HasChanged) {
                IsLeave = true;
                return IsLeave;
            }

            string msg = LanguageReader.GetValue("Message_ConfirmLeave?");
            // Shows a Yes/No warning owned by this screen's view, and its answer is used directly
            // as the result.
            var result = MessageDialogView.ShowWarning(SelfView, msg, MessageDialogButton.YesNo);
            IsLeave = result == MessageDialogResult.Yes;

            if (IsLeave) {
                // Answering Yes clears the changed flag, so a later close does not ask again.
                HasChanged = false;
            }

            return IsLeave;
        }

        protected Action _hasChangedAction;

        protected virtual void AddSubscribeNotify()
        {
            // Sets HasChanged only once; later calls return early, so the notification fires on
            // the first change only.
            _hasChangedAction = () =>
            {
                if (HasChanged) {
                    return;
                }
                HasChanged = true;
            };
        }

        #endregion crud actions

        #region all select

        /// <summary>
        /// Same guard pattern as IsAllChecked, applied to SelectedInfos.
        /// </summary>
        private bool _isAllSelectedTriggeredByProgram;

        private bool _isAllSelected;

        /// <summary>
        /// SelectAll  和checkedbox重复
        /// </summary>
        public bool IsAllSelected
        {
            get { return _isAllSelected; }
            set
            {
                _isAllSelected = value;
                NotifyOfPropertyChange(() => IsAllSelected);

                //DO NOTHING
                if (_isAllSelectedTriggeredByProgram) { return; }

                // Selecting adds every visible row that is not already selected; rows hidden by
                // the filter are not added.
                if (value) {
                    var listCollectionView = InfoCollectionView as ListCollectionView;
                    if (listCollectionView == null) {
                        return;
                    }
                    foreach (T item in listCollectionView) {
                        if (!SelectedInfos.Contains(item)) {
                            SelectedInfos.Add(item);
                        }
                    }
                } else {
                    // Unlike IsAllChecked, deselecting removes only the visible rows and keeps
                    // selections hidden by the filter.
                    var listCollectionView = InfoCollectionView as ListCollectionView;
                    if (listCollectionView == null) {
                        return;
                    }

                    foreach (T item in listCollectionView) {
                        if (SelectedInfos.Contains(item)) {
                            // Each Remove raises SelectedInfosCollectionChanged, which clears that
                            // row's IsSelected.
                            SelectedInfos.Remove(item);
                        }
                    }
                }
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<T> _SelectedInfos = new System.Collections.ObjectModel.ObservableCollection<T>();

        public bool IsShowHelpGuideKnown
        {
            get
            {
                // Calls AppSetting.LoadData on every read of this property.
                var appSetting = AppSetting.LoadData();
                return !appSetting.HelpGuideKnown;
            }
        }

        /// <summary>
        /// SelectedCollection 
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<T> SelectedInfos
        {
            get { return _SelectedInfos; }
            set
            {
                _SelectedInfos = value;
                NotifyOfPropertyChange(() => SelectedInfos);
            }
        }


        /// <summary>
        /// 选择Click的事件
        /// </summary>
        private void SelectedInfosCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Set before recalculating, so the IsAllSelected setter does not change SelectedInfos
            // while it is already changing.
            _isAllSelectedTriggeredByProgram = true; //数据集改变的时候会触发编辑框事件

            // ISelectListManagerViewModel screens compare membership over the visible rows; other
            // screens compare counts, as CheckedInfos does.
            if (this is ISelectListManagerViewModel) {
                // Ten visible rows that are all in SelectedInfos give true, even if SelectedInfos
                // also holds rows the filter hides.
                IsAllSelected = ListCount != 0 && SelectedInfos != null && InfoCollectionView.Cast<object>().All(item => SelectedInfos.Contains(item));

                //callevent to control the selecte left
                var addedInfos = e.NewItems;
                var removeInfos = e.OldItems;

                if (addedInfos != null) {
                    foreach (T info in addedInfos) {
                        // Copies membership onto each entity's IsSelected flag, so rows bound to
                        // that flag follow the collection.
                        info.IsSelected = true;
                    }
                }

                if (removeInfos != null) {
                    foreach (T info in removeInfos) {
                        info.IsSelected = false;
                    }
                }

                // Clear raises Reset with no OldItems, so every source row is unmarked instead.
                if (e.Action == NotifyCollectionChangedAction.Reset && Infos != null) {
                    foreach (T info in Infos) {
                        info.IsSelected = false;
                    }
                }
            } else {
                // ListCount 5 with 5 selected rows gives true, whichever rows they are.
                IsAllSelected = ListCount != 0 && SelectedInfos != null && SelectedInfos.Count == ListCount;
            }

            _isAllSelectedTriggeredByProgram = false;
        }

        #endregion
    }
}
