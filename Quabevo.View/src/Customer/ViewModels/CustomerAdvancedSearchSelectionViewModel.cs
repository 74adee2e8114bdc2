/*
 * Drives a multi-select customer picker. After initialization it offers a localized choice between
 * all customers and those related to the current selection. When a search runs, it copies the live
 * search list into UsingSearchList and installs a row predicate on InfoCollectionView that
 * combines a keyword match with the optional related-customer test. Pressing Enter, a refresh
 * while the new button is shown, or a direct call all lead to that same FilterInfos path. A
 * separate group of members keeps the custom-property dropdown, SelectedPropIndex and the
 * CustomPropName search value in step with one another.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Infrastructure;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.Module.Bill.Base.Authority;
using Quabevo.Module.Bill.Base.ViewModels;
using Quabevo.Module.Bill.Base.Views;
using Quabevo.Shell.Interface;
using Quabevo.Core.Container;
using Quabevo.View.Interface;
using Quabevo.Core.Infrastructure;

using NPOI.POIFS.Properties;
using Quabevo.Data.Repository;
using Quabevo.Core.WPF.Common;

using Quabevo.Core.Infrastructure.Extensions;

namespace Quabevo.View.Customer.ViewModels
{
   
    /// <summary>
    /// Selection list of CustomerInfo rows. The filter constants below are keys looked up in the
    /// search dictionaries through GetUsingSearchValue, GetSearchValue and SetSearchValue.
    /// </summary>
    public class CustomerAdvancedSearchSelectionViewModel : ReadOnlyMultiSelectionViewModel<CustomerInfo>
    {
        #region 成员变量

        /// <summary>
        /// 菜单选项
        /// </summary>
        protected const string MenuAllGroup = "AllGroup";

        /// <summary>
        /// Search-list key holding the free keyword, which is matched against customer name,
        /// contact name and contact phone.
        /// </summary>
        protected const string FilterCustomer = "Customer";

        protected const string FilterProvince = "Province";

        /// <summary>
        /// Search-list key whose value comes from ReletedFilteredList; only ValueReleted turns on
        /// the related-customer test in FilterInfos.
        /// </summary>
        protected const string FilterRelatedFiltered = "RelatedFiltered";

        private const string FilterRank = "RankStatus";

        /// <summary>
        /// Search-list key that SelectCustomProp clears after every dropdown choice.
        /// </summary>
        private const string FilterCustomProp = "CustomProp";

        /// <summary>
        /// Search-list key holding the chosen custom property name; InitCustomPropNames writes it
        /// and SelectCustomProp matches against it.
        /// </summary>
        private const string FilterCustomPropName = "CustomPropName";

        protected const string ValueReleted = "Releted";

        protected const string ValueAll = "";

        protected const int CustomPropCount = 5;

        protected ISysAdminParamService sysAdminParamService;

        #endregion

        #region not dependency property

        private bool _isDisplayNewView;

        /// <summary>
        /// True while a child screen is active; ChangeActiveItem sets it from whether the new item
        /// is non-null.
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
            get { return GetLanguageValue("PleaseSelectCustomerMsg"); }
        }

        /// <summary>
        /// 可供已选物品的客户
        /// </summary>
        protected string TextReleted = "可供已选物品的客户";

        /// <summary>
        /// 全部
        /// </summary>
        protected string TextAll = "全部";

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

        private System.Collections.Generic.Dictionary<string, string> _reletedFilteredList;

        /// <summary>
        /// Maps the displayed caption to the filter value, so the view can show localized text
        /// while FilterInfos compares against the constant.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> ReletedFilteredList
        {
            get { return _reletedFilteredList; }
            set
            {
                _reletedFilteredList = value;
                NotifyOfPropertyChange(() => ReletedFilteredList);
            }
        }

        private bool _isDisplayNewButton;

        /// <summary>
        /// When false, RefreshData reloads but skips both the count notification and the
        /// re-filtering.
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
        #endregion

        #region 成员方法

        /// <summary>
        /// 初始化本身
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();

            // The texts are replaced with localized values before the dictionary is built, because
            // its keys are the captions shown to the user.
            TextReleted = GetLanguageValue("SupplyCustomer");
            TextAll = GetLanguageValue("All");
            ReletedFilteredList = new Dictionary<string, string>() { { TextReleted, ValueReleted }, { TextAll, ValueAll } };
            // The marker and LeftFilterKey both start on the all-group menu entry.
            SelectMarkName = LeftFilterKey = MenuAllGroup;
        }

        /// <summary>
        /// 搜索客户
        /// </summary>
        public override void FilterInfos(KeyEventArgs e = null)
        {
            // A keyboard call goes ahead only on Enter, while a null argument (a direct call or
            // one from OnKeyDown) always goes ahead; nothing happens until the collection view
            // exists.
            if ((e != null && e.Key != Key.Return) || InfoCollectionView == null)
            {
                return;
            }

            // Prevents a second pass from starting while one is under way; the flag is cleared
            // only after base.FilterInfos returns.
            if (_isStartedSearchInfos)
            {
                return;
            }
            _isStartedSearchInfos = true;

            // Snapshot of the search values, so the predicate reads them as they were when this
            // search started even if SearchList is edited afterwards.
            UsingSearchList = SearchList.ToDictionary(searchItem => searchItem.Key, searchItem => searchItem.Value);

            // A row passes when both clauses hold. The first holds when the keyword is empty or is
            // found in the name, contact or phone. The second holds unless the related value
            // equals ValueReleted and a member filter is set, in which case that filter decides.
            // Example: keyword 138 with All selected keeps every customer whose phone contains
            // 138. The menu clause is always true.
            InfoCollectionViewFilter(
                p =>
                p.SaftyGetProperty((CustomerInfo info) =>
                                   //条件：关键字
                                   (!GetUsingSearchValue(FilterCustomer).IsNotNullOrEmpty()
                                    || info.CustomerName.CompareContains(
                                        GetUsingSearchValue(
                                            FilterCustomer))
                                    || info.ContacterName.
                                           CompareContains(GetUsingSearchValue(
                                               FilterCustomer))
                                    || info.ContacterTelNo.CompareContains
                                           (GetUsingSearchValue(FilterCustomer)))
                                   //条件：关联客户
                                   && (!GetUsingSearchValue(FilterRelatedFiltered).IsNotNullOrEmpty()
                                       || !ValueReleted.Equals(
                                           GetUsingSearchValue(
                                               FilterRelatedFiltered))
                                       || _funcInfoCollectionFilterMember == null
                                       || _funcInfoCollectionFilterMember(p))

                                   //菜单
                                   && (LeftFilterKey != MenuAllGroup || true))
                );

            base.FilterInfos(e);
            _isStartedSearchInfos = false;
        }

        /// <summary>
        /// 选择当前.
        /// </summary>
        protected override void ChangeActiveItem(IScreenViewModel newItem, bool closePrevious)
        {
            base.ChangeActiveItem(newItem, closePrevious);
            IsDisplayNewView = (newItem != null);
        }

        public void FilterSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e = null)
        {
        }

        public override void RefreshData()
        {
            base.RefreshData();
            // The base reload always runs; the count and the filter are refreshed only when the
            // new button is displayed.
            if (_isDisplayNewButton == false)
            {
                return;
            }
            NotifyOfPropertyChange(() => InfosCount);
            // Reapplies the current search to the reloaded rows.
            FilterInfos();
        }

        #endregion

        #region 高级过滤界面
        public IList<CustomPropInfo> CustomerCustomPropInfos { get; set; }

        /// <summary>
        /// 客户自定义属性名称字典
        /// </summary>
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
        /// 高级查询-客户自定义属性名称列表的可见性
        /// </summary>
        public bool HaveNoCustomProp
        {
            get
            {
                // A null list gives false. True means the list exists but no entry has a property
                // name.
                return CustomerCustomPropInfos != null && !CustomerCustomPropInfos.Any(x => x.PropName.IsNotNullOrEmpty());
            }
        }

        public override void InitCustomPropInfos(string propNameDeleted = null)
        {
        }

        /// <summary>
        /// 客户自定义下拉框绑定用字典初始化
        /// </summary>
        public void InitCustomPropNames()
        {
            if (CustomPropNames == null)
            {
                CustomPropNames = new Dictionary<string, string>();
            }

            // Each name serves as both key and value. ToDictionary throws if two entries share a
            // name, and a list with no named entries gives an empty dictionary.
            CustomPropNames = CustomerCustomPropInfos
                .Where(
                    info => info.PropName.IsNotNullOrEmpty())
                .Select(
                    info =>
                    new { key = info.PropName, value = info.PropName })
                .ToDictionary(x => x.key, x => x.value);

            // Requires SelectedPropIndex to be a valid index into CustomerCustomPropInfos,
            // otherwise the indexer throws. If the selected slot has no name, the first named slot
            // is used instead: names '', 'Color', 'Size' with index 0 give search value 'Color'
            // and index 1.
            if (CustomerCustomPropInfos[SelectedPropIndex].PropName.IsNotNullOrEmpty())
            {
                SetSearchValue(FilterCustomPropName, CustomerCustomPropInfos[SelectedPropIndex].PropName);
            }
            else
            {
                CustomPropInfo customPropInfo =
                    CustomerCustomPropInfos.FirstOrDefault(x => x.PropName.IsNotNullOrEmpty());
                // With no named property at all, neither the search value nor the index changes.
                if (customPropInfo != null)
                {
                    SetSearchValue(FilterCustomPropName, customPropInfo.PropName);
                    SelectedPropIndex = CustomerCustomPropInfos.IndexOf(customPropInfo);
                }
            }
        }

        /// <summary>
        /// 客户自定义下拉框选中
        /// </summary>
        public void SelectCustomProp()
        {
            // Matches on the live search list, where the selector has just put the chosen name.
            CustomPropInfo customPropInfo =
                CustomerCustomPropInfos.FirstOrDefault(x => x.PropName == GetSearchValue(FilterCustomPropName));
            // The index moves only when a named property matches; SearchList is announced again so
            // that bindings reread it.
            if (customPropInfo != null && customPropInfo.PropName.IsNotNullOrEmpty())
            {
                SelectedPropIndex = CustomerCustomPropInfos.IndexOf(customPropInfo);
                NotifyOfPropertyChange(() => SearchList);
            }
            // Cleared on every call, whether or not a match was found.
            SetSearchValue(FilterCustomProp, null);
        }

        /// <summary>
        /// 按下检索键时，触发客户自定义属性的过滤
        /// </summary>
        /// <param name="e"></param>
        public void OnKeyDown(KeyEventArgs e)
        {
            // Calls FilterInfos without the event, so its own Enter check is skipped. Setting
            // Handled keeps later handlers from acting on this Enter.
            if (e.Key == Key.Return)
            {
                FilterInfos();
                e.Handled = true;
            }
        }
        #endregion
    }
}
