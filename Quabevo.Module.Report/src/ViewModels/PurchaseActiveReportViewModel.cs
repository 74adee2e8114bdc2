/*
 * Abstract base for purchase report view models that holds the user's product filter as either
 * explicitly chosen products or chosen categories. Selection child views get candidate products
 * from the repository. These are narrowed by the first chosen category's code prefix, stripped of
 * products already chosen and marked with contract status. The views' callbacks then write back
 * into SelectedProds or SelectedProdCategories. The protected GetProdCondition and GetProdInfos
 * turn that state into a quoted product-number list or a product list, and set _isNotSelectedProd
 * when no filter applies. OnInitialize must run first because it creates both collections.
 */
namespace Quabevo.Module.Report.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;

    using Quabevo.Core.Container;
    using Quabevo.Core.ViewModelComponent.ViewModels;
    using Quabevo.Core.WPF.Common.Extensions;
    using Quabevo.Core.WPF.Infrastructure.Controls;
    using Quabevo.Domain.Modules.Bills;
    using Quabevo.Domain.Modules.Products;
    using Quabevo.Module.Interface.Contract.Repositories;
    using Quabevo.Module.Interface.Product.Repositories;
    using Quabevo.Module.Interface.Product.ViewModels;

    public abstract partial class PurchaseActiveReportViewModel : BaseActiveReportViewModel
    {
        /// <summary>
        /// Fetched lazily from IocApp by whichever search helper runs first, then reused.
        /// </summary>
        private IProductRepository _productRepository;
        private ObservableCollection<ProdInfo> _selectedProds;
        private ObservableCollection<ProdCategoryInfo> _selectedProdCategories;

        /// <summary>
        /// 是否没有选择产品
        /// </summary>
        protected bool _isNotSelectedProd;

        /// <summary>
        /// 已经选择的类别集合
        /// </summary>
        public ObservableCollection<ProdCategoryInfo> SelectedProdCategories
        {
            get { return _selectedProdCategories; }
            set { _selectedProdCategories = value; }
        }

        /// <summary>
        /// 已选择的产品集合
        /// </summary>
        public ObservableCollection<ProdInfo> SelectedProds
        {
            get { return _selectedProds; }
            set { _selectedProds = value; }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Every member below dereferences these collections, so none may run before
            // OnInitialize.
            SelectedProds = new ObservableCollection<ProdInfo>();
            SelectedProdCategories = new ObservableCollection<ProdCategoryInfo>();
        }

        /// <summary>
        /// When the report was opened for a product (PassConditionInfo), that product becomes the
        /// only selected one, the period runs from 1 January of this year to today and the report
        /// runs once; the condition is then cleared, so later activations keep the user's filters.
        /// </summary>
        protected void InitSearchCondition()
        {
            if (PassConditionInfo != null)
            {
                SelectedProds.Clear();
                SelectedProds.Add(PassConditionInfo as ProdInfo);
                var now = DateTime.Now;
                StartDate = new DateTime(now.Year, 1, 1);
                EndDate = now.Date;
                NotifyOfPropertyChange(() => StartDate);
                NotifyOfPropertyChange(() => EndDate);
                PassConditionInfo = null;
                Report(true);
            }
        }

        #region 打开产品选择视图

        public void OpenProductSelectionChildView()
        {
            var vm = IocApp.Get<IProductSelectionListManagerViewModel>();

            // The candidate loader sorts products by category full name, then product name. It
            // removes those already selected, matched by ProdInfoComparer, and refreshes
            // IsContracted on the rest. The callback closes the child view before acting.
            vm.InitInfoCollectionView(() =>
                RefreshContractStatus(
                    GetSearchedCatProds().OrderBy(x => x.CategoryInfo.CategoryFullName).ThenBy(x => x.ProdName).ToList().Except(_selectedProds, new ProdInfoComparer()).ToList()).ToObservableCollection(),
                null,
                ListSortDirection.Descending, x =>
                {
                    CloseChildView();
                    // A null result leaves the selection unchanged, but the child view is already
                    // closed.
                    if (x == null)
                    {
                        return;
                    }
                    var info = (ProdInfo)x;
                    if (info != null)
                    {
                        // A single pick replaces the whole selection with a new one-item
                        // collection.
                        SelectedProds = new List<ProdInfo> { info }.ToObservableCollection();
                    }
                });

            ActivateItem(vm);
            // The child view is shown full size only after the selection view model has been
            // activated into it.
            _childView.WindowState = ChildViewState.FullShow;
        }

        public void OpenMultiSelectionProductChildView()
        {
            var vm = IocApp.Get<IProductMultiSelectionListManagerViewModel>();
            vm.IsDisplayNewButton = false;
            vm.InitInfoCollectionView(() =>
                RefreshContractStatus(
                    GetSearchedCatProds().OrderBy(x => x.CategoryInfo.CategoryFullName).ThenBy(x => x.ProdName).ToList().Except(_selectedProds, new ProdInfoComparer()).ToList()).ToObservableCollection(),
                null,
                ListSortDirection.Descending,
                x =>
                {
                    CloseChildView();
                    if (x == null)
                    {
                        return;
                    }
                    // A result that is not an IList<ProdInfo> leaves the selection unchanged.
                    var info = x as IList<ProdInfo>;
                    if (info != null)
                    {
                        // Appends the picks to the existing selection rather than replacing it.
                        SelectedProds = _selectedProds.Concat(info).ToList().ToObservableCollection();
                    }
                });

            ActivateItem(vm);
            _childView.WindowState = ChildViewState.FullShow;
        }

        #endregion

        #region 搜索条件组合

        /// <summary>
        /// 根据过滤条件搜索产品
        /// </summary>
        private IList<ProdInfo> GetSearchedCatProds()
        {
             _productRepository = _productRepository ?? IocApp.Get<IProductRepository>();
             // Loads only products whose Status, cast to int, equals -1. Every call queries the
             // repository again.
             IList<ProdInfo> prodlistInfo = _productRepository.Query<ProdInfo>(x => (int)x.Status == -1).List();
             if (SelectedProdCategories.Any())
             {
                 // Only the first chosen category counts. Trailing zeros are trimmed so that the
                 // code works as a prefix. For example, category "0100" becomes "01", and product
                 // codes "0110" (trimmed to "011") and "0102" both start with "01" and match.
                 string selectedCatCode = SelectedProdCategories.FirstOrDefault().CatCode.TrimEnd('0');
                 return prodlistInfo.Where(x => x.CatCode.TrimEnd('0').StartsWith(selectedCatCode)).ToList();
             }
             return prodlistInfo;
        }

        /// <summary>
        /// 获取符合属于产品明细条件
        /// </summary>
        protected string GetProdCondition()
        {
            var prodInfos = new List<ProdInfo>();
            // Reset on each call and set true only when neither products nor categories are
            // chosen, in which case the result is empty.
            _isNotSelectedProd = false;
            _productRepository = _productRepository ?? IocApp.Get<IProductRepository>();
            // Explicit products take precedence over categories, which are consulted only when no
            // product is selected.
            if (SelectedProds.Any())
            {
                prodInfos = SelectedProds.ToList();
            }
            else if (!SelectedProdCategories.Any())
            {
                _isNotSelectedProd = true;
            }
            else
            {
                prodInfos = GetSearchedCatProds().ToList();
            }
            // Each ProdNo is wrapped in single quotes with embedded quotes doubled, and a null
            // ProdNo becomes ''. For example, "A1" and "O'K" give "'A1','O''K',". The trailing
            // comma is cut below, leaving "'A1','O''K'".
            string cateCondition = prodInfos.Aggregate(String.Empty, (current, prodinfo) => current + "'" + (prodinfo.ProdNo ?? String.Empty).Replace("'", "''") + "',");
            if (cateCondition != String.Empty)
            {
                cateCondition = cateCondition.Substring(0, cateCondition.Length - 1);
            }
            return cateCondition;
        }

        /// <summary>
        /// 获取符合属于产品明细条件
        /// </summary>
        protected IList<ProdInfo> GetProdInfos()
        {
            // Unlike GetProdCondition, this returns every product from the query when nothing is
            // selected, not an empty result, while still setting _isNotSelectedProd.
            _isNotSelectedProd = false;
            _productRepository = _productRepository ?? IocApp.Get<IProductRepository>();
            if (SelectedProds.Any())
            {
                return SelectedProds.ToList();
            }
            if (!SelectedProdCategories.Any())
            {
                _isNotSelectedProd = true;
            }
            return GetSearchedCatProds();
        }

        /// <summary>
        /// 刷新合同状态
        /// </summary>
        protected List<ProdInfo> RefreshContractStatus(List<ProdInfo> list)
        {
            // All contracts are loaded once per call. A product counts as contracted when any
            // valid contract's ProdNos contains its ProdNo. Items are updated in place, and the
            // same list is returned.
            var contractInfos = IocApp.Get<IContractRepository>().Query<ContractInfo>(null, false).List();
            foreach (var prodInfo in list)
            {
                prodInfo.IsContracted = contractInfos.Any(info => info.ProdNos.Contains(prodInfo.ProdNo) && info.IsValid);
            }
            return list;
        }
        #endregion

        #region 移除已选产品

        public void RemoveProd(ProdInfo info)
        {
            // Removes from the live collection, so a bound view sees the change.
            _selectedProds.Remove(info);
        }
        #endregion

        #region 打开类别选择视图

        public void OpenProdCategorySelectionChildView()
        {
            var model = IocApp.Get<IProdCategorySelectionViewModel>();

            model.InitInfoCollectionView(null, x =>
            {
                CloseChildView();
                if (x == null)
                {
                    return;
                }
                var info = x as IList<ProdCategoryInfo>;
                if (info != null)
                {
                    // Choosing categories replaces the previous category selection and empties the
                    // product selection, so GetProdCondition then falls back to the category
                    // filter.
                    SelectedProdCategories = info.ToObservableCollection();
                    SelectedProds = new ObservableCollection<ProdInfo>();
                }
            });

            ActivateItem(model);
            _childView.WindowState = ChildViewState.FullShow;
        }

        /// <summary>
        /// 移除已选类别
        /// </summary>
        public void RemoveProdCategory(ProdCategoryInfo info)
        {
            // Clears the item's selected flag as well as removing it from the collection.
            info.IsSelected = false;
            _selectedProdCategories.Remove(info);
        }
        #endregion
    }
}
