/*
 * Lets the user pick one or more suppliers from a filterable list, with a group tree on the left.
 * OnInitialize sets up the province and related-supplier filter options, then builds the group
 * tree from the loaded suppliers. FilterInfos combines four conditions into one predicate: the
 * search text, the province, the related-supplier option and the selected tree group
 * (LeftFilterKey). RefreshData reloads the valid suppliers, marks which of them have a valid
 * contract, then rebuilds the tree and reapplies the filter, in that order.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.Infrastructure.Util.DataExport;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Infrastructure.Controls.TreeViewEx;
using Quabevo.Domain.Modules.Suppliers;
using Quabevo.Module.Interface.Contract;
using Quabevo.Module.Interface.Infrastructure;
using Quabevo.Module.Interface.PurchaseOrder;
using Quabevo.Module.Interface.ReceiverInfo.ViewModels;
using Quabevo.Module.Interface.ReturnedInfo;
using Quabevo.Module.Interface.Supplier;
using Quabevo.Module.Interface.Supplier.ViewModels;
using Quabevo.Module.Supplier.Properties;
using Quabevo.Shell.Interface.ViewModels;

namespace Quabevo.Module.Supplier.ViewModels
{
    public class SupplierAdvancedSearchSelectionViewModel : ReadOnlyMultiSelectionViewModel<SupplierInfo>
    {
        /// <summary>
        /// Tree selection mark for "no group restriction". FilterInfos and
        /// FilterSelectedItemChanged compare LeftFilterKey against it.
        /// </summary>
        protected const string MenuAllGroup = "AllGroup";

        /// <summary>
        /// Keys for GetSearchValue/SetSearchValue. An empty value for any of them switches that
        /// condition off in FilterInfos.
        /// </summary>
        protected const string FilterSupplier = "Supplier";
        protected const string FilterProvince = "Province";
        protected const string FilterRelatedFiltered = "RelatedFiltered";
        /// <summary>
        /// Only when the related filter holds exactly this value does FilterInfos apply
        /// _funcInfoCollectionFilterMember.
        /// </summary>
        protected const string ValueReleted = "Releted";
        protected const string TextReleted = "可供已选物品的供应商";
        protected const string ValueAll = "";
        protected const string TextAll = "全部";

        private bool _isDisplayNewView;
        private string _selectMarkName;
        /// <summary>
        /// Maps display text to filter value; holds two entries, built in OnInitialize.
        /// </summary>
        private Dictionary<string, string> _reletedFilteredList;
        private bool _isDisplayNewButton;
        private ObservableCollection<SupplierGroupView> _groupInfos;

        public bool IsDisplayNewView
        {
            get { return _isDisplayNewView; }
            private set { _isDisplayNewView = value; }
        }

        public override string DisplayName
        {
            get { return "请选择供应商"; }
        }

        public string SelectMarkName
        {
            get { return _selectMarkName; }
            private set { _selectMarkName = value; }
        }

        public Dictionary<string, string> ReletedFilteredList
        {
            get { return _reletedFilteredList; }
        }

        /// <summary>
        /// When false, RefreshData stops after the base refresh and skips the reload below.
        /// </summary>
        public bool IsDisplayNewButton
        {
            get { return _isDisplayNewButton; }
        }

        public ObservableCollection<SupplierGroupView> GroupInfos
        {
            get { return _groupInfos; }
            set { _groupInfos = value; }
        }

        public Dictionary<string, string> ProvinceList { get; set; }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            var paramRepository = IocApp.GetRoot<Module.Infrastructure.Repositories.ISysAdminParamRepository>() as
                Module.Infrastructure.Repositories.ISysAdminParamRepository;
            // Keyed by ParameterValue with ParameterKey as the value; ToDictionary throws if two
            // parameters share a ParameterValue.
            ProvinceList = paramRepository.ProvinceList.ToDictionary(x => x.ParameterValue, y => y.ParameterKey);
            if (ProvinceList != null && ProvinceList.ContainsKey("请选择"))
            {
                // The placeholder entry is mapped to an empty value, so choosing it disables the
                // province condition instead of matching a code.
                ProvinceList["请选择"] = string.Empty;
            }
            SetSearchValue(FilterProvince, ValueAll);
            _reletedFilteredList = new Dictionary<string, string>
                                          {
                                              {TextReleted, ValueReleted},
                                              {TextAll, ValueAll}
                                          };
            // The tree selection and the group filter both start at "all groups", so the first
            // FilterInfos pass keeps every group.
            SelectMarkName = LeftFilterKey = MenuAllGroup;
            InitGroupTree();
        }

        public override void FilterInfos(KeyEventArgs e = null)
        {
            // Typing only filters on Enter; a null event (a direct call) always proceeds.
            if ((e != null && e.Key != Key.Return) || InfoCollectionView == null)
            {
                return;
            }

            // Guard against a nested call while the predicate is being installed and applied.
            if (_isStartedSearchInfos)
            {
                return;
            }

            _isStartedSearchInfos = true;

            InfoCollectionViewFilter(
                delegate(object p)
                    {
                        return p.SaftyGetProperty<bool, SupplierInfo>(info =>
                                                                          {
                                                                              // Example: with LeftFilterKey "GroupCode01", a
                                                                              // supplier passes the group condition only if
                                                                              // info.GroupInfo.GroupCode is "01", and also only if
                                                                              // the text matches its custom number or name.
                                                                              return (!GetSearchValue(FilterSupplier).IsNotNullOrEmpty()
			                                       || info.SupplierCustomNo.CompareContains(GetSearchValue(FilterSupplier))
			                                       || info.SupplierName.CompareContains(GetSearchValue(FilterSupplier)))
			                                      && (!GetSearchValue(FilterProvince).IsNotNullOrEmpty()
			                                          || info.ProvinceCode.CompareContains(GetSearchValue(FilterProvince)))
													  && (!GetSearchValue(FilterRelatedFiltered).IsNotNullOrEmpty()
														  || !ValueReleted.Equals(GetSearchValue(FilterRelatedFiltered))
														  || _funcInfoCollectionFilterMember == null
														  || _funcInfoCollectionFilterMember(p))
													  && (LeftFilterKey == MenuAllGroup || LeftFilterKey == "GroupCode" + info.GroupInfo.GroupCode);
                                                                          });
                    });
            base.FilterInfos(e);

            _isStartedSearchInfos = false;
        }

        protected override void ChangeActiveItem(IScreenViewModel newItem, bool closePrevious)
        {
            base.ChangeActiveItem(newItem, closePrevious);
            // True whenever a child screen is active, false once it is cleared.
            IsDisplayNewView = (newItem != null);
        }

        public void InitGroupTree()
        {
            if (GroupInfos == null)
            {
                GroupInfos = new ObservableCollection<SupplierGroupView>();
            }
            // The existing collection is cleared, not replaced, so views bound to GroupInfos keep
            // the same instance.
            GroupInfos.Clear();
            _repository.Query<SupplierGroupInfo>().List().OrderBy(p => p.GroupCode).Foreach(p =>
                                                                                                {
                                                                                                    var groupViewer =
                                                                                                        new SupplierGroupView
                                                                                                            (p);
                                                                                                    GroupInfos.Add(
                                                                                                        groupViewer);
                                                                                                    // Suppliers are attached by their own GroupCode,
                                                                                                    // skipping Invalid ones. A supplier whose code
                                                                                                    // matches no group appears under no node.
                                                                                                    _infos.Where(
                                                                                                        p1 =>
                                                                                                        p1.GroupCode ==
                                                                                                        p.GroupCode &&
                                                                                                        p1.Status !=
                                                                                                        Domain.Infrastructure.EntityStatus.Invalid).
                                                                                                        Foreach(
                                                                                                            p2 =>
                                                                                                                groupViewer
                                                                                                                    .
                                                                                                                    Suppliers
                                                                                                                    .
                                                                                                                    Add(p2
                                                                                                                        ));
                                                                                                });
        }

        public void FilterSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e = null)
        {
			var key = string.Empty;
			// No event or no new value leaves key null; the switch then changes no filter, but
			// SelectMarkName still becomes null.
			if (e == null || e.NewValue == null)
			{
				key = null;
			}
			else if (e.NewValue is TreeViewItem)
			{
				// For any other kind of selected value, key stays empty; it matches neither case
				// and changes no filter.
				key = (e.NewValue as TreeViewItemEx).SelectMark;
			}
			switch (key)
            {
                case MenuAllGroup:
					LeftFilterKey = key;
                    InfoCollectionViewFilter();
                    break;
                default:
                    if (key != null && key.StartsWith("GroupCode"))
                    {
						LeftFilterKey = key;
                        // This predicate checks only the group; the search text and province
                        // conditions are not applied here.
                        InfoCollectionViewFilter(p => p.SaftyGetProperty<bool, SupplierInfo>
                                                            (info => ("GroupCode" + info.GroupInfo.GroupCode) ==
                                                                     key));
                    }
                    break;
            }
            SelectMarkName = key;
        }

        public virtual void ReadSupplier(SupplierInfo currentInfo)
        {
            // Opens the supplier in a read-only detail dialog in View mode.
            ViewManager.ShowDetailDialog<IOnlyReadSupplierDetailViewModel>(DetailViewModelMode.View, currentInfo);
        }

        public override void RefreshData()
        {
            base.RefreshData();

            if (!IsDisplayNewButton)
            {
                return;
            }

            InitInfoCollectionView(
				() =>
				{
				    IList<SupplierInfo> list;
				    // Only Valid suppliers are loaded; the view is sorted by SupplierNo
				    // descending.
				    list = _repository.Query<SupplierInfo>(x => x.Status == Domain.Infrastructure.EntityStatus.Valid).List();

				    return RefreshContractStatus(list.ToList());
				}
				, 
				"SupplierNo", ListSortDirection.Descending);
            // The tree and the filter are rebuilt after the reload so that group membership and
            // visibility match the new data.
            InitGroupTree();
            FilterInfos();
        }

        protected List<SupplierInfo> RefreshContractStatus(List<SupplierInfo> list)
        {

            // All contracts are fetched once and then searched for each supplier, so the cost
            // grows with suppliers times contracts.
            var contracts = IocApp.Get<Interface.Contract.Repositories.IContractRepository>().Query<Domain.Modules.Bills.ContractInfo>().List();

            foreach (var supplierInfo in list)
            {
                // Example: supplier "S1" with one invalid and one valid contract gets IsContracted
                // = true; with only invalid ones, false. The list is changed in place and returned
                // as the same list.
                supplierInfo.IsContracted = contracts.Any(info => info.SupplierInfo.SupplierNo == supplierInfo.SupplierNo && info.IsValid);
            }

            return list;
        }
    }
}
