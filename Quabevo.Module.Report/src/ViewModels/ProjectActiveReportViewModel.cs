/*
 * Backs reports that filter by project name and by products or product categories.
 * InitSearchProject loads the project names, and GetProjectCondition turns the chosen one into a
 * quoted SQL literal. Three child selection views write into SelectedProds and
 * SelectedProdCategories. GetProdCondition and GetProdInfos read those selections back and set
 * _isNotSelectedProd when neither holds anything. OnInitialize must run before these methods,
 * because both collections are null until then.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Domain.Modules.Products;
using Quabevo.Module.Interface.Product.Repositories;
using Quabevo.Module.Interface.Product.ViewModels;
using System.Collections;
using System.ComponentModel;
using Quabevo.Module.Interface.Contract.Repositories;
using Quabevo.Domain.Modules.Bills;

namespace Quabevo.Module.Report.ViewModels
{
    public abstract class ProjectActiveReportViewModel : BaseActiveReportViewModel
    {
        /// <summary>
        /// 项目名称(目前此处专指项目名称/运输单位)
        /// </summary>
        private List<string> _projectNames;
        /// <summary>
        ///被选择的项目名称(目前此处专指项目名称/运输单位)
        /// </summary>
        private string _projectSelected;

        /// <summary>
        /// Fetched lazily from IocApp by whichever of GetSearchedCatProds, GetProdCondition or
        /// GetProdInfos runs first, then reused.
        /// </summary>
        private IProductRepository _productRepository;

        private ObservableCollection<ProdInfo> _selectedProds;

        private ObservableCollection<ProdCategoryInfo> _selectedProdCategories;

        /// <summary>
        /// GetProdCondition and GetProdInfos reset this and set it to true when no product or
        /// category is selected, so derived reports can read it right after calling them.
        /// </summary>
        protected bool _isNotSelectedProd;

        public List<string> ProjectNames { get { return _projectNames; } }

        public string ProjectSelected { get { return _projectSelected; } }

        public List<string> ProjectNamesString
        {
            get
            {
                // Reading this before InitSearchProject throws, since ProjectNames is still null
                // then.
                return ProjectNames.Where(x => x != "全部").Select(x => x).ToList();
            }
        }

        public ObservableCollection<ProdCategoryInfo> SelectedProdCategories
        {
            get
            {
                return _selectedProdCategories;
            }
            private set
            {
                _selectedProdCategories = value;
                // Both setters replace the whole collection and raise a change so bindings pick up
                // the new instance. In-place removals rely on the collection's own notifications
                // instead.
                NotifyOfPropertyChange(() => SelectedProdCategories);
            }
        }

        public ObservableCollection<ProdInfo> SelectedProds
        {
            get
            {
                return _selectedProds;
            }
            private set
            {
                _selectedProds = value;
                NotifyOfPropertyChange(() => SelectedProds);
            }
        }

        /// <summary>
        /// Both selections start empty, so the condition methods can read them at once.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            SelectedProds = new ObservableCollection<ProdInfo>();
            SelectedProdCategories = new ObservableCollection<ProdCategoryInfo>();
        }

        /// <summary>
        /// Fills the project list with "全部" followed by every project name used on a purchase order,
        /// receipt, return or warehouse entry, and selects "全部".
        /// </summary>
        protected void InitSearchProject()
        {
            var names = new List<string> { "全部" };
            var table = GetData("select distinct ProjectName from (" +
                                "select ProjectName from BILL_PURCHASE_ORDER where isDeleted=0 union " +
                                "select ProjectName from BILL_RECEIVER where isDeleted=0 union " +
                                "select ProjectName from BILL_RETURNED where isDeleted=0 union " +
                                "select ProjectName from BILL_ENTERWAREHOUSE where isDeleted=0" +
                                ") where ProjectName is not null and ProjectName<>'' order by ProjectName");
            // With no table returned, the list holds only "全部".
            if (table != null)
            {
                names.AddRange(table.Rows.Cast<System.Data.DataRow>().Select(x => x["ProjectName"].ToString()));
            }
            _projectNames = names;
            // names[0] is "全部" here, so every load resets the selection to no project filter.
            _projectSelected = names[0];
            NotifyOfPropertyChange(() => ProjectNames);
            NotifyOfPropertyChange(() => ProjectNamesString);
            NotifyOfPropertyChange(() => ProjectSelected);
        }

        protected string GetProjectCondition()
        {
            // An empty result tells the caller to leave the project clause out.
            if (ProjectSelected == "全部")
            {
                return string.Empty;
            }
            else
            {
                // Single quotes are doubled for the SQL literal: a name Site'A gives 'Site''A',
                // and a null selection gives ''.
                return string.Format("'{0}'", (ProjectSelected ?? string.Empty).Replace("'", "''"));
            }
        }

        public void OpenProductSelectionChildView()
        {
            IProductSelectionListManagerViewModel viewModel = IocApp.Get<IProductSelectionListManagerViewModel>();
            // Candidates are the searched products ordered by category full name, then product
            // name. Those already selected are removed through ProdInfoComparer, and the contract
            // flags are refreshed each time the list is built.
            viewModel.InitInfoCollectionView(() => RefreshContractStatus(GetSearchedCatProds().OrderBy(x => x.CategoryInfo.CategoryFullName).ThenBy(x => x.ProdName).ToList().Except(_selectedProds, new ProdInfoComparer()).ToList()).ToObservableCollection(), null, ListSortDirection.Descending, x =>
            {
                CloseChildView();
                if (x == null)
                {
                    return;
                }
                ProdInfo prodInfo = (ProdInfo)x;

                if (prodInfo == null)
                {
                    return;
                }
                // A single pick replaces the whole product selection instead of adding to it.
                SelectedProds = new List<ProdInfo> { prodInfo }.ToObservableCollection();
            });
            ActivateItem(viewModel);
            _childView.WindowState = ChildViewState.Maximized;
        }

        public void OpenMultiSelectionProductChildView()
        {
            IProductMultiSelectionListManagerViewModel viewModel = IocApp.Get<IProductMultiSelectionListManagerViewModel>();
            viewModel.IsDisplayNewButton = false;
            viewModel.InitInfoCollectionView(() => RefreshContractStatus(GetSearchedCatProds().OrderBy(x => x.CategoryInfo.CategoryFullName).ThenBy(x => x.ProdName).ToList().Except(_selectedProds, new ProdInfoComparer()).ToList()).ToObservableCollection(), null, ListSortDirection.Descending, x =>
            {
                CloseChildView();
                if (x == null)
                {
                    return;
                }
                var prodInfo = x as IList<ProdInfo>;

                if (prodInfo == null)
                {
                    return;
                }
                // Picks are appended to the current selection. The candidate list already excludes
                // selected products, so one pick does not add a product twice.
                SelectedProds = (_selectedProds.Concat(prodInfo)).ToList().ToObservableCollection();
            });
            ActivateItem(viewModel);
            _childView.WindowState = ChildViewState.Maximized;
        }

        private IList<ProdInfo> GetSearchedCatProds()
        {
            // 先得到所有产品再筛选
            _productRepository = _productRepository ?? IocApp.Get<IProductRepository>();
            // Only products whose Status casts to -1 are loaded. Any category filtering then
            // happens in memory.
            var list = _productRepository.Query<ProdInfo>(x => (int)x.Status == -1).List();
            if (SelectedProdCategories.Any())
            {
                // Only the first selected category counts. Trailing zeros are trimmed so the code
                // works as a prefix: category 0102000 becomes "0102", which matches product code
                // 0102150 (trimmed to "010215"). A code made only of zeros trims to "" and matches
                // every product.
                var selectedCatCode = SelectedProdCategories.FirstOrDefault().CatCode.TrimEnd(new[] { '0' });
                return list.Where(x => x.CatCode.TrimEnd(new[] { '0' }).StartsWith(selectedCatCode)).ToList();
            }
            return list;
        }

        protected string GetProdCondition()
        {
            var catProds = new List<ProdInfo>();
            _isNotSelectedProd = false;
            _productRepository = _productRepository ?? IocApp.Get<IProductRepository>();
            if (SelectedProds.Any())
            {
                catProds = SelectedProds.ToList();
            }
            // Without categories, the flag is set only when products are empty too. With
            // categories, the category products replace any selected products.
            if (!SelectedProdCategories.Any())
            {
                _isNotSelectedProd = !SelectedProds.Any();
            }
            else
            {
                catProds = GetSearchedCatProds().ToList();
            }
            // Builds a comma-separated list of quoted product numbers: ProdNo values A1 and B'2
            // give 'A1','B''2',
            var aggregate = catProds.Aggregate(string.Empty, (current, prodinfo) => current + ("'" + (prodinfo.ProdNo ?? string.Empty).Replace("'", "''") + "',"));
            // Strips the trailing comma. An empty list returns an empty string.
            if (aggregate != string.Empty)
                aggregate = aggregate.Substring(0, aggregate.Length - 1);
            return aggregate;
        }

        protected IList<ProdInfo> GetProdInfos()
        {
            _isNotSelectedProd = false;
            _productRepository = _productRepository ?? IocApp.Get<IProductRepository>();
            // Unlike GetProdCondition, selected products win over categories here.
            if (SelectedProds.Any())
            {
                return SelectedProds.ToList();
            }
            if (!SelectedProdCategories.Any())
            {
                // With nothing selected, the method returns every product GetSearchedCatProds
                // loads and marks the flag.
                _isNotSelectedProd = true;
            }
            return GetSearchedCatProds();
        }

        protected List<ProdInfo> RefreshContractStatus(List<ProdInfo> list)
        {
            // All contracts are loaded once per call. A product counts as contracted when any
            // valid contract's ProdNos contains its ProdNo.
            var contractInfos = IocApp.Get<IContractRepository>().Query<ContractInfo>().List();
            foreach (var prodInfo in list)
            {
                var info = prodInfo;
                // The flag is set on the ProdInfo objects themselves, and the same list is
                // returned.
                info.IsContracted = contractInfos.Any(contractInfo => contractInfo.ProdNos.Contains(info.ProdNo) && contractInfo.IsValid);
            }
            return list;
        }

        public void RemoveProd(ProdInfo info)
        {
            // Removing from the existing collection raises its own CollectionChanged, so no
            // property notification is needed.
            _selectedProds.Remove(info);
        }

        public void OpenProdCategorySelectionChildView()
        {
            var viewModel = IocApp.Get<IProdCategorySelectionViewModel>();
            viewModel.InitInfoCollectionView(null, x =>
            {
                CloseChildView();
                if (x == null)
                {
                    return;
                }
                var prodInfo = x as IList<ProdCategoryInfo>;

                if (prodInfo == null)
                {
                    return;
                }
                SelectedProdCategories = prodInfo.ToObservableCollection();
                // Choosing categories clears the product selection, so the two filters are never
                // combined from these views.
                SelectedProds = new ObservableCollection<ProdInfo>();
            });
            ActivateItem(viewModel);
            _childView.WindowState = ChildViewState.Maximized;
        }

        public void RemoveProdCategory(ProdCategoryInfo info)
        {
            // The IsSelected flag is reset before the category leaves the selection, so the object
            // no longer reads as selected.
            info.IsSelected = false;
            _selectedProdCategories.Remove(info);
        }
    }
}
