/*
 * Shared supplier search and multi-selection screen built on the read-only multi-selection base.
 * It defines the search keys and the "related to filtered items" choices. Pressing Enter installs
 * a predicate on the collection view. When IsDisplayNewButton is set, RefreshData rebuilds the
 * list from the supplier cache and re-filters it. The screen also builds a group tree from the
 * loaded suppliers. It manages a fixed set of custom-property slots whose selected name is written
 * into the search values for FilterCustomPropName.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.View.Interface.Supplier;
using Caliburn.Micro;

#endregion

namespace Quabevo.View.Supplier.ViewModels
{
    public class SupplierAdvancedSearchSelectionViewModel :
        ReadOnlyMultiSelectionViewModel<SupplierInfo>
    {
        protected const string MenuAllGroup = "AllGroup";

        protected const string FilterSupplier = "Supplier"; // 供应商名、联系人、电话等

        protected const string FilterProvince = "Province"; // 省份

        /// <summary>
        /// Search key whose value is one of ReletedFilteredList's values; only ValueReleted
        /// restricts the list, and any other value leaves the related clause of the predicate true.
        /// </summary>
        protected const string FilterRelatedFiltered =
            "RelatedFiltered"; // 是否按过滤物品相关联的供应商进行过滤

        private const string FilterRank = "RankStatus"; // 供应商评级等

        private const string FilterCustomProp = "CustomProp";

        private const string FilterCustomPropName = "CustomPropName";

        //可供已选物品的供应商
        protected const string ValueReleted = "Releted";

        protected const string TextReleted = "可供已选物品的供应商";

        protected const string ValueAll = "";

        protected const string TextAll = "全部";

        /// <summary>
        /// Assigned by the list-manager constructor rather than by this class; InitGroupTree reads
        /// the supplier groups through it.
        /// </summary>
        protected ISupplierInfoService SupplierInfoService;

        protected ISysAdminParamService sysAdminParamService;

        #region 属性

        private bool _isDisplayNewView;

        /// <summary>
        /// Set by ChangeActiveItem: true while a child screen is active and false once the active
        /// item is cleared.
        /// </summary>
        public bool IsDisplayNewView
        {
            get { return _isDisplayNewView; }
            set
            {
                _isDisplayNewView = value;
                NotifyOfPropertyChange(() => IsDisplayNewView);
            }
        }

        public override string DisplayName
        {
            get { return "请选择供应商"; }
        }

        private string _selectMarkName;

        public string SelectMarkName
        {
            get { return _selectMarkName; }

            set
            {
                _selectMarkName = value;
                NotifyOfPropertyChange(() => SelectMarkName);
            }
        }

        private bool _isDisplayNewButton;

        /// <summary>
        /// Gates the cache reload in RefreshData; the list-manager constructor sets it to true.
        /// </summary>
        public bool IsDisplayNewButton
        {
            get { return _isDisplayNewButton; }
            set
            {
                _isDisplayNewButton = value;
                NotifyOfPropertyChange(() => IsDisplayNewButton);
            }
        }

        #region 过滤物品相关属性

        private Dictionary<string, string> _reletedFilteredList;

        public Dictionary<string, string> ReletedFilteredList
        {
            get { return _reletedFilteredList; }
            set
            {
                _reletedFilteredList = value;
                NotifyOfPropertyChange(() => ReletedFilteredList);
            }
        }

        #endregion

        #endregion

        #region 初始化加载

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Keys are the display texts and values are the stored filter values.
            ReletedFilteredList = new Dictionary<string, string>
            {
                {TextReleted, ValueReleted},
                {TextAll, ValueAll},
            };

            // Starts on the all-groups entry, which is also what New() restores after a supplier
            // is saved.
            SelectMarkName = LeftFilterKey = MenuAllGroup;
        }
        #endregion

        #region 界面事件

        /// <summary>
        /// Enter-only search with a re-entry guard. The predicate is installed first, and
        /// base.FilterInfos then runs while _isStartedSearchInfos is still true.
        /// </summary>
        public override void FilterInfos(KeyEventArgs e = null)
        {
            if ((e != null && e.Key != Key.Return) || InfoCollectionView == null)
            {
                return;
            }

            if (_isStartedSearchInfos)
            {
                return;
            }

            _isStartedSearchInfos = true;

            UsingSearchList = SearchList.ToDictionary(searchItem => searchItem.Key, searchItem => searchItem.Value);

            // A supplier passes when the supplier text is empty or CompareContains finds it in the
            // name, the contact name or the contact phone. Example: text "138" keeps a supplier
            // whose ContacterTelNo contains it even if the name does not. The related clause
            // additionally calls _funcInfoCollectionFilterMember(p) only when the value equals
            // ValueReleted and that function is set.
            InfoCollectionViewFilter(p => p.SaftyGetProperty((SupplierInfo info) =>


                                                             (!GetUsingSearchValue(FilterSupplier).IsNotNullOrEmpty() ||
                                                              (info.SupplierName.CompareContains(
                                                                  GetUsingSearchValue(FilterSupplier)) ||
                                                               info.ContacterName.CompareContains(
                                                                   GetUsingSearchValue(FilterSupplier)) ||
                                                               info.ContacterTelNo.CompareContains(
                                                                   GetUsingSearchValue(FilterSupplier)))) // 模糊查询，供应商名称，联系人，联系人电话

                                                                 && (!GetUsingSearchValue(FilterRelatedFiltered).IsNotNullOrEmpty() || !ValueReleted.Equals(GetUsingSearchValue(FilterRelatedFiltered)) || _funcInfoCollectionFilterMember == null || _funcInfoCollectionFilterMember(p)) //判断过滤物品相关联的供应商

                                                                 && (LeftFilterKey == MenuAllGroup || true) // 左侧dap菜单栏,消除警告

                                ));
            base.FilterInfos(e);

            _isStartedSearchInfos = false;
        }


        protected override void ChangeActiveItem(IScreenViewModel newItem, bool closePrevious)
        {
            base.ChangeActiveItem(newItem, closePrevious);
            // A null newItem means no child screen remains active, which hides the child view
            // again.
            IsDisplayNewView = newItem != null;
        }

        public void FilterSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e = null)
        {

        }

        public override void RefreshData()
        {
            base.RefreshData();

            // When the flag is false, only the base refresh runs and the current view and filter
            // are left as they are.
            if (!IsDisplayNewButton) return;

            // The view is rebuilt from the full cache, so InfosCount is re-notified and the
            // current search is applied again. FilterInfos() with no key argument passes the
            // Return check.
            InitInfoCollectionView(() => Cache<SupplierInfo>.GetAll());

            NotifyOfPropertyChange(() => InfosCount);

            FilterInfos();
        }
        #endregion

        #region 分组

        public ObservableCollection<SupplierGroupView> GroupInfos { get; set; }

        /// <summary>
        /// 分组树：按分组代码排序，每个分组带上已加载列表中属于它的供应商
        /// </summary>
        public void InitGroupTree()
        {
            if (GroupInfos == null)
            {
                GroupInfos = new ObservableCollection<SupplierGroupView>();
            }
            GroupInfos.Clear();
            // Prefers the view's SourceCollection and falls back to _infos only when no view
            // exists. If the source is not an IList<SupplierInfo>, the cast yields null and the
            // groups are added with no suppliers. Suppliers whose GROUP_CODE matches no group are
            // not placed in the tree.
            var infos = InfoCollectionView == null ? _infos : InfoCollectionView.SourceCollection as IList<SupplierInfo>;
            SupplierInfoService.GetSupplierGroupInfos().OrderBy(p => p.GroupCode).Foreach(p =>
            {
                var groupViewer = new SupplierGroupView(p);
                GroupInfos.Add(groupViewer);
                if (infos != null)
                {
                    infos.Where(p1 => p1.GROUP_CODE == p.GroupCode).Foreach(p2 => groupViewer.Suppliers.Add(p2));
                }
            });
        }
        #endregion

        #region 自定义参数

        public IList<CustomPropInfo> SupplierCustomPropInfos { get; set; }

        private Dictionary<string, string> _customPropNames;

        public Dictionary<string, string> CustomPropNames
        {
            get { return _customPropNames; }

            set
            {
                _customPropNames = value;
                NotifyOfPropertyChange(() => CustomPropNames);
            }
        }

        private int _selectedPropIndex;

        public int SelectedPropIndex
        {
            get { return _selectedPropIndex; }

            set
            {
                _selectedPropIndex = value;
                NotifyOfPropertyChange(() => SelectedPropIndex);
            }
        }

        /// <summary>
        /// Number of custom-property slots. InitCustomPropInfos pads to this count, and
        /// SelectedPropIndex indexes into these slots.
        /// </summary>
        protected const int CustomPropCount = 5;//自定义参数-数量

        public bool HaveNoCustomProp
        {
            get
            {
                // False when the slot list is null; true only when slots exist and none has a
                // PropName.
                return SupplierCustomPropInfos == null ? false : !SupplierCustomPropInfos.Any(x => x.PropName.IsNotNullOrEmpty());
            }
        }

        public override void InitCustomPropInfos(string propNameDeleted = null)
        {
            SupplierCustomPropInfos = ClassFactory.GetInstance<ICustomPropService>().SupplierCustomPropInfos;

            // A missing list or one with fewer than five entries is replaced by five empty slots
            // tagged with the supplier module, so none of the fetched entries are kept in that
            // case.
            if (SupplierCustomPropInfos == null || SupplierCustomPropInfos.Count < CustomPropCount)
            {
                SupplierCustomPropInfos = new List<CustomPropInfo>();
                for (var i = 0; i < CustomPropCount; i++)
                {
                    SupplierCustomPropInfos.Add(new CustomPropInfo { Module = "SupplierCustomPropInfo" });
                }
            }
            NotifyOfPropertyChange(() => SupplierCustomPropInfos);
            NotifyOfPropertyChange(() => HaveNoCustomProp);


            // Names are built only when at least one slot is named.
            if (!HaveNoCustomProp)
            {
                InitCustomPropNames();
            }
        }

        public void InitCustomPropNames()
        {
            if (CustomPropNames == null)
            {
                CustomPropNames = new Dictionary<string, string>();
            }

            // Built from named slots with each name as both key and value; two slots with the same
            // PropName would make ToDictionary throw.
            CustomPropNames = SupplierCustomPropInfos.Where(info => info.PropName.IsNotNullOrEmpty())
                    .Select(info => new { Key = info.PropName, Value = info.PropName }).ToDictionary(x => x.Key, x => x.Value);

            // SelectedPropIndex must lie within the slot list. If the slot it points at is named,
            // that name becomes the search value and the index stays.
            if (SupplierCustomPropInfos[SelectedPropIndex].PropName.IsNotNullOrEmpty())
            {
                SetSearchValue(FilterCustomPropName, SupplierCustomPropInfos[SelectedPropIndex].PropName);
                return;
            }

            // Otherwise the first named slot is chosen. Example: slots ["", "Color", "", "Size",
            // ""] with index 0 move the index to 1 and set the search value to "Color".
            var firstCustomPropInfo = SupplierCustomPropInfos.FirstOrDefault(x => x.PropName.IsNotNullOrEmpty());

            if (firstCustomPropInfo != null)
            {
                SetSearchValue(FilterCustomPropName, firstCustomPropInfo.PropName);
                SelectedPropIndex = SupplierCustomPropInfos.IndexOf(firstCustomPropInfo);
            }
        }

        public void SelectCustomProp()
        {
            // Matches by name from the current search values, so the first slot with that name
            // wins when names repeat.
            var selectedPropName = Convert.ToString(SearchList.Where(s => s.Key == FilterCustomPropName)
                    .Select(s => s.Value).FirstOrDefault());
            var selectedProp =
                    SupplierCustomPropInfos.FirstOrDefault(
                            x => x.PropName == selectedPropName);

            if (selectedProp != null && selectedProp.PropName.IsNotNullOrEmpty())
            {
                SelectedPropIndex = SupplierCustomPropInfos.IndexOf(selectedProp);
                NotifyOfPropertyChange(() => SearchList);
            }

            // The FilterCustomProp search value is cleared whether or not a matching slot was
            // found.
            SetSearchValue(FilterCustomProp, null);
        }//自定义个性化参数

        #endregion

        #region 处理事件

        public void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Calls the virtual FilterInfos with no key, so a derived override runs; marking
                // the event handled stops Enter from reaching other handlers.
                FilterInfos();
                e.Handled = true;
            }
        }

        #endregion
    }
}
