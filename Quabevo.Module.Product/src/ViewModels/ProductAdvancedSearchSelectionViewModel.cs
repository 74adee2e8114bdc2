/*
 * Drives a product picker that filters the loaded products by code or name, by model/spec text, by
 * an optional related-supplier predicate and by the category chosen in a tree. Every filter path
 * ends in FilterInfos, which rebuilds one combined predicate from the search values and
 * LeftFilterKey and hands it to the base collection view. On initialization the related-supplier
 * filter is tried first and switched to show all when the view comes up empty. A refresh reloads
 * products from the repository, leaves out ids in SelectedProdNos, marks contract status and
 * rebuilds the tree before filtering again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Domain.Modules.Products;
using System.ComponentModel;
using Quabevo.Core.Container;
using Caliburn.Micro;
using Quabevo.Module.Interface.Product.ViewModels;
using Quabevo.Module.Interface.Product;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Module.Interface.Contract;
using Quabevo.Module.Interface.Contract.Repositories;
using System.Windows.Input;
using Quabevo.Shell.Interface.ViewModels;
using System.Windows;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Domain.Infrastructure;

namespace Quabevo.Module.Product.ViewModels
{
    public partial class ProductAdvancedSearchSelectionViewModel : ReadOnlyMultiSelectionViewModel<ProdInfo>
    {
        /// <summary>
        /// Tree marks with special meaning: MenuAllManager turns category filtering off, and
        /// MenuOther matches only products whose category code is the literal "other". Any other
        /// mark is treated as a category code.
        /// </summary>
        protected const string MenuAllManager = "AllManager";
        protected const string MenuOther = "other";
        
        #region Filter SearchCode
        /// <summary>
        /// 按物品编码过滤
        /// </summary>
        protected const string FilterProd = "Prod";

        /// <summary>
        /// 按型号规格过滤
        /// </summary>
        protected const string FilterDescItem = "DescItem";

        /// <summary>
        /// 按此供应商可采过滤
        /// </summary>
        protected const string FilterRelatedFiltered = "RelatedFiltered";
        #endregion

        /// <summary>
        /// Only this dropdown value, not ValueAll, makes FilterInfos apply
        /// _funcInfoCollectionFilterMember.
        /// </summary>
        protected const string ValueReleted = "Releted";
        protected const string TextReleted = "已选供应商的可供应物品";

        protected const string ValueAll = "";
        protected const string TextAll = "全部";


        private bool _isDisplayNewView;
        /// <summary>
        /// 获取或设置 新建字段
        /// </summary>
        public bool IsDisplayNewView
        {
            get { return _isDisplayNewView; }
            set { _isDisplayNewView = value; }
        }

        private string _selectMarkName;

        /// <summary>
        /// 选择的TreeView名字
        /// </summary>
        public string SelectMarkName
        {
            get { return _selectMarkName; }
            set { _selectMarkName = value; }
        }

        /// <summary>
        /// Maps dropdown display text to the value stored under FilterRelatedFiltered. The texts
        /// are the keys, so they must stay distinct.
        /// </summary>
        private Dictionary<string, string> _reletedFilteredList;

        public Dictionary<string, string> ReletedFilteredList
        {
            get { return _reletedFilteredList; }
            set { _reletedFilteredList = value; }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            ReletedFilteredList = new Dictionary<string, string>
            {
                { TextReleted,ValueReleted},
                { TextAll ,ValueAll},
            };
            // The tree starts on the all-categories node, so the first filter pass does no
            // category matching.
            SelectMarkName = LeftFilterKey = MenuAllManager;
            InitTreeView();
            SetSearchValue(FilterRelatedFiltered, ValueReleted);
            // Falls back to all products when the related-supplier restriction leaves nothing to
            // show, so the picker does not open empty.
            if (this.InfoCollectionView.IsEmpty)
            {
                SetSearchValue(FilterRelatedFiltered, ValueAll);
            }
            FilterInfos(null);
        }

        #region ICollectionView InfoCollectionView
        /// <summary>
        /// InfoCollectionView
        /// </summary>
        /// <value>
        /// Gets InfoCollectionView.
        /// </value>
        public override ICollectionView InfoCollectionView
        {
            get
            {
                return base.InfoCollectionView;
            }
        }
        #endregion

        private bool _isDisplayNewButton;
        /// <summary>
        /// 获取或设置 新建字段
        /// </summary>
        public bool IsDisplayNewButton
        {
            get { return _isDisplayNewButton; }
            set { _isDisplayNewButton = value; }
        }

        public bool IsDisplayRealatedFiltered
        {
            // True only when a related-supplier predicate has been supplied; without one the
            // related option has nothing to apply.
            get { return _funcInfoCollectionFilterMember != null; }
        }


        #region ObservableCollection<ProdCategoryInfo> CategoryInfos
        private ObservableCollection<ProdCategoryInfo> _categoryInfos;
        /// <summary>
        /// 获取或设置 CategoryInfos
        /// </summary>
        public ObservableCollection<ProdCategoryInfo> CategoryInfos
        {
            get 
            {
                return _categoryInfos; 
            }
        } 
        #endregion



        #region ICollectionView CategoryInfoCollectionView
        /// <summary>
        /// CategoryInfoCollectionView
        /// </summary>
        /// <value>
        /// Gets CategoryInfoCollectionView.
        /// </value>
        public ICollectionView CategoryInfoCollectionView
        {
            get;
            set;
        } 
        #endregion

        public override string DisplayName
        {
            get
            {
                return "请选择物品";
            }
        }


        public override void FilterInfos(KeyEventArgs e = null)
        {
            // Key presses other than Enter are ignored, so a search box filters only on Enter. A
            // null event stands for a call from code and always filters.
            if ((e != null && e.Key != Key.Return) || InfoCollectionView == null)
            {
                return;
            }
            // Blocks re-entry while the predicate is being set and the base filter runs; the flag
            // is cleared after base.FilterInfos returns.
            if (_isStartedSearchInfos == true)
            {
                return;
            }
            _isStartedSearchInfos = true;


            // Each condition passes when its search value is empty. The related condition also
            // passes when the chosen value is not ValueReleted or no predicate exists. Category
            // matching reads LeftFilterKey: a key ending in 0000 matches on its first two
            // characters, one ending in 00 on its first four, and any other key only exactly. For
            // example, 120000 matches 12xxxx, 120300 matches 1203xx and 120305 matches only
            // itself.
            InfoCollectionViewFilter(p =>
                p.SaftyGetProperty<bool, ProdInfo>(info =>
                    //按物品编码过滤
                        ((!GetSearchValue(FilterProd).IsNotNullOrEmpty()) ||
                         info.ProdCustomNo.CompareContains(GetSearchValue(FilterProd)) ||
                         info.ProdName.CompareContains(GetSearchValue(FilterProd))) &&
                     //按型号规格过滤
                        ((!GetSearchValue(FilterDescItem).IsNotNullOrEmpty()) ||
                         info.DescItem.CompareContains(GetSearchValue(FilterDescItem))) &&

                    //按可采购方式查询
                        ((!GetSearchValue(FilterRelatedFiltered).IsNotNullOrEmpty()) ||
                        !ValueReleted.Equals(GetSearchValue(FilterRelatedFiltered)) ||
                        _funcInfoCollectionFilterMember == null ||//要过滤的方法
                        _funcInfoCollectionFilterMember(p) ==true ) &&//调用要过滤的方法
                    //按类型过滤
                        (LeftFilterKey == MenuAllManager ||
                        LeftFilterKey != MenuOther && (!LeftFilterKey.EndsWith("0000") ? (!LeftFilterKey.EndsWith("00") ?//三级 
                            info.CategoryInfo.CatCode == LeftFilterKey : //二级
                            info.CategoryInfo.CatCode.StartsWith(LeftFilterKey.Substring(0, 4))) : info.CategoryInfo.CatCode.StartsWith(LeftFilterKey.Substring(0, 2))) ||            //一级
                        LeftFilterKey == MenuOther && info.CategoryInfo.CatCode == MenuOther)));          //其他
            base.FilterInfos(e);
            _isStartedSearchInfos = false;
        }




        #region event UI
        protected override void ChangeActiveItem(IScreenViewModel newItem, bool closePrevious)
        {
            base.ChangeActiveItem(newItem, closePrevious);
            // IsDisplayNewView is true while a child screen, such as a detail view, is active.
            IsDisplayNewView = newItem != null;
        }

        public void FilterSelectedItemChanged(System.Windows.RoutedPropertyChangedEventArgs<object> e = null)
        {
            string selectedMark = string.Empty;
            // A missing selection or a node that is not a tree item leaves the mark empty, and the
            // current filter is kept.
            if (e == null || e.NewValue == null)
            {
                selectedMark = null;
            }
            else if (e.NewValue is System.Windows.Controls.TreeViewItem)
            {
                selectedMark = (e.NewValue as Core.WPF.Infrastructure.Controls.TreeViewEx.TreeViewItemEx).SelectMark;
            }
            if (string.IsNullOrEmpty(selectedMark))
            {
                return;
            }
            // Each case stores the mark in LeftFilterKey and installs a category-only filter using
            // the same prefix rules. FilterInfos then builds the combined predicate from
            // LeftFilterKey and the search values.
            switch (selectedMark)
            {
                case MenuAllManager:
                    LeftFilterKey = selectedMark;
                    InfoCollectionViewFilter(null);
                    break;
                case MenuOther:
                    LeftFilterKey = selectedMark;
                    InfoCollectionViewFilter(
                        p => p.SaftyGetProperty<bool, ProdInfo>(info => (info.CategoryInfo.CatCode == MenuOther)));
                    break;
                default:
                    LeftFilterKey = selectedMark;
                    InfoCollectionViewFilter(
                        p => p.SaftyGetProperty<bool, ProdInfo>(info =>
                            (!selectedMark.EndsWith("0000") ? (!selectedMark.EndsWith("00") ?//三级 
                            info.CategoryInfo.CatCode == selectedMark
                            : //二级
                            info.CategoryInfo.CatCode.StartsWith(selectedMark.Substring(0, 4))) : info.CategoryInfo.CatCode.StartsWith(selectedMark.Substring(0, 2)))));
                    break;
            }
            FilterInfos(null);
            // SelectMarkName is set after filtering. New uses it to preselect the category of a
            // new product.
            SelectMarkName = selectedMark;
        }

        /// <summary>
        /// 设置搜索数量信息
        /// </summary>
        /// <param name="loading">加载中</param>
        /// <param name="count">加载总数</param>
        public override void SetLoading(bool loading, int count = -1)
        {
            // A count updates only the progress message and leaves IsLoading as it is. Without a
            // count, starting a load resets the message to zero, and the flag follows loading.
            if (count != -1)
            {
                IocApp.Get<IShellViewModel>().LoadingMsg = string.Format("请稍候，正在加载数据，已加载{0}条", count);
                return;
            }
            if (loading)
            {
                IocApp.Get<IShellViewModel>().LoadingMsg = "请稍候，正在加载数据，已加载0条";
            }
            IocApp.Get<IShellViewModel>().IsLoading = loading;
        } 
        #endregion

        #region func
        private IList<ProdInfo> RefreshInfos()
        {
            // Loads products whose Status casts to -1 and drops those whose Id is in
            // SelectedProdNos; nothing is dropped when SelectedProdNos is null. The rest are
            // ordered by category full name, then by product name, and get their contract status.
            return
             RefreshContractStatus( _repository.Query<ProdInfo>(                            
                 x => (int)x.Status == -1).List().Where(x => SelectedProdNos == null || //单据里面选中的
                        !SelectedProdNos.Contains(x.Id))
                 .OrderBy(x => x.CategoryInfo.CategoryFullName).ThenBy(x => x.ProdName
                 ).ToList());
        }
        #endregion

        public override void RefreshData()
        {
            base.RefreshData();
            // Only instances that show the new button reload here; the others stop after
            // base.RefreshData.
            if (IsDisplayNewButton == false)
            {
                return;
            }
            // Order matters: products load first, then the category tree, then the filter runs
            // over the new list.
            InitInfoCollectionView(RefreshInfos);
            InitTreeView();
            FilterInfos();
        }


        protected List<ProdInfo> RefreshContractStatus(List<ProdInfo> list)
        {
            // All contracts are loaded once, and a product counts as contracted when any valid
            // contract lists its ProdNo. The list is changed in place and returned as is.
            var contracts = IocApp.Get<IContractRepository>().Query<ContractInfo>()
                .List();
            foreach (var prodInfo in list)
            {
                prodInfo.IsContracted =
                    contracts.Any(info => info.ProdNos.Contains(prodInfo.ProdNo) && info.IsValid == true);
            }

            return list;
        }
    }
}
