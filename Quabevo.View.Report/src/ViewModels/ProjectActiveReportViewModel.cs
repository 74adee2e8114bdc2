/*
 * Base for report view models that filter by a project and by product categories or products. It
 * keeps the project names and the chosen project, plus the chosen categories and products. From
 * these it builds quoted filter strings (GetProjectCondition, GetProdCondition) or a product list
 * (GetProdInfos) for derived reports. The selection views are shown with ActivateItem followed by
 * opening the child window. Choosing categories replaces the category selection and clears the
 * chosen products. OnInitialize creates both selection collections, which the filter builders
 * read, and picks the first project name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.View.Interface;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Caliburn.Micro;
using System.Collections.ObjectModel;
using Quabevo.Core.Infrastructure.Extensions;

namespace Quabevo.View.Report.ViewModels
{
    public abstract class ProjectActiveReportViewModel : BaseActiveReportViewModel
    {
        /// <summary>
        /// Set by GetProdCondition and GetProdInfos to true only when neither a category nor a
        /// product is chosen; derived classes read it after calling them.
        /// </summary>
        protected bool _isNotSelectedProd = false;
        private List<string> _projectNames;
        private string _projectSelected;

        private ObservableCollection<ProdCategoryInfo> _selectedProdCategories;
        private ObservableCollection<ProdInfo> _selectedProds;

        public List<string> ProjectNames
        {
            get { return _projectNames; }
            set
            {
                _projectNames = value;
                NotifyOfPropertyChange(() => ProjectNames);
                // ProjectNamesString is computed from ProjectNames, so it must be re-announced
                // whenever the list is replaced.
                NotifyOfPropertyChange(() => ProjectNamesString);
            }
        }

        public string ProjectSelected
        {
            get { return _projectSelected; }
            set
            {
                _projectSelected = value;
                NotifyOfPropertyChange(() => ProjectSelected);
            }
        }

        public List<string> ProjectNamesString
        {
            // Leaves out the 全部 entry, which GetProjectCondition treats as no project filter.
            get { return ProjectNames.Where(x => x != "全部").Select(x => x).ToList(); }
        }

        public ObservableCollection<ProdCategoryInfo> SelectedProdCategories
        {
            get
            {
                return _selectedProdCategories;
            }

            set
            {
                _selectedProdCategories = value;

                NotifyOfPropertyChange(() => SelectedProdCategories);
            }
        }

        //选择的商品
        public ObservableCollection<ProdInfo> SelectedProds
        {
            get { return _selectedProds; }

            set
            {
                _selectedProds = value;
                NotifyOfPropertyChange(() => SelectedProds);
            }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            SelectedProds = new ObservableCollection<ProdInfo>();
            SelectedProdCategories = new ObservableCollection<ProdCategoryInfo>();
            InitSearchProject();
            // First requires ProjectNames to already hold at least one name, or it throws.
            ProjectSelected = ProjectNames.First();
            NotifyOfPropertyChange(() => ProjectSelected);
        }

        //初始化工程名称
        public void InitSearchProject()
        {

        }

        //获取工程名过滤条件
        protected string GetProjectCondition()
        {
            if (ProjectSelected == "全部")
            {
                return string.Empty;
            }
            // Wraps the name in single quotes and doubles any embedded quote, e.g. A'B becomes
            // 'A''B'.
            return string.Format("'{0}'", ProjectSelected == null ? null : ProjectSelected.Replace("'", "''"));
        }

        //显示商品选择界面
        public void OpenProductSelectionChildView()
        {
            var vm = ClassFactory.GetInstance<IProductSingleSelectionListManagerViewModel>();

            // The factory lists the category-filtered products sorted by category full name, then
            // by product name. It drops those already in _selectedProds, as matched by
            // ProdInfoComparer, so only unchosen products are offered.
            vm.InitInfoCollectionView(() => new ObservableCollection<ProdInfo>(GetSearchedCatProds()
                .OrderBy(x => x.CategoryInfo.CategoryFullName)
                .ThenBy(x => x.ProdName)
                .ToList().Except(_selectedProds, new ProdInfoComparer())
                .ToList()

            ), null);
            ActivateItem(vm);

            // Opening the child window after ActivateItem shows the newly activated view model.
            this._childView.WindowState = ChildViewState.Open;
        }

        //显示商品多选界面
        public void OpenMultiSelectionProductChildView()
        {
            var vm = ClassFactory.GetInstance<IProductSingleSelectionListManagerViewModel>();

            // Builds the same list as the single-selection view.
            vm.InitInfoCollectionView(() => new ObservableCollection<ProdInfo>(GetSearchedCatProds()
                .OrderBy(x => x.CategoryInfo.CategoryFullName)
                .ThenBy(x => x.ProdName)
                .ToList().Except(_selectedProds, new ProdInfoComparer())
                .ToList()

            ), null);
            ActivateItem(vm);

            this._childView.WindowState = ChildViewState.Open;


        }

        //根据选择的商品类别,获取已筛选的商品
        private ObservableCollection<ProdInfo> GetSearchedCatProds()
        {
            // Loads the full product list from the service on every call.
            var prodsOfCategoryInfos = new ObservableCollection<ProdInfo>(ClassFactory.GetInstance<IProdInfoService>().GetViewList());

            if (SelectedProdCategories.Any())
            {
                // Only the first chosen category is used. Trailing zeros are trimmed so the code
                // acts as a prefix: "010000" becomes "01", and a product coded "010200" (trimmed
                // to "0102") matches.
                var selectedCatCode = this.SelectedProdCategories.FirstOrDefault().CatCode.TrimEnd('0');
                return
                    new ObservableCollection<ProdInfo>(prodsOfCategoryInfos.Where(x => x.CatCode.TrimEnd('0').StartsWith(selectedCatCode)).ToList());
            }
            return prodsOfCategoryInfos;
        }

        //获取商品过滤条件
        protected string GetProdCondition()
        {
            var prodsOfCategoryInfos = new ObservableCollection<ProdInfo>();

            // The flag is reset on every call and set only when neither a category nor a product
            // is chosen, so it reflects the latest build of the condition.
            _isNotSelectedProd = false;

            if (!SelectedProdCategories.Any())
            {
                _isNotSelectedProd = !SelectedProds.Any();
            }
            else
            {
                prodsOfCategoryInfos = GetSearchedCatProds();
            }

            // Explicitly chosen products take precedence over the products derived from the
            // categories.
            if (SelectedProds.Any())
            {
                prodsOfCategoryInfos = SelectedProds;
            }


            // Builds a comma-separated list of quoted product numbers with quotes doubled; for
            // products P1 and P2 it gives "'P1','P2',", and the trailing comma is cut below.
            var result = prodsOfCategoryInfos.Aggregate(string.Empty,
              (current, prodinfo) => current + "'" + (prodinfo.UsingProdNo == null ? null : prodinfo.UsingProdNo.Replace("'", "''")) + "',");

            if (result.IsNotNullOrEmpty())
            {
                result = result.Substring(0, result.Length - 1);
            }

            // With nothing chosen this returns an empty string, so the caller adds no product filter
            // and every product is reported; chosen categories without products give a quoted
            // empty value '', which matches no product.
            return prodsOfCategoryInfos.Any() ? result : (_isNotSelectedProd ? string.Empty : "''");
        }

        /// <summary>
        /// Uses the same precedence as GetProdCondition but returns the product objects. With
        /// nothing chosen it returns every product and sets _isNotSelectedProd.
        /// </summary>
        protected IList<ProdInfo> GetProdInfos()
        {
            _isNotSelectedProd = false;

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

        public void RemoveProd(ProdInfo info)
        {
            // The bound collection raises its own change notification, so no property notification
            // is needed.
            _selectedProds.Remove(info);
        }

        //打开商品类别选择界面
        public void OpenProdCategorySelectionChildView()
        {
            var vm = ClassFactory.GetInstance<IProdCategorySelectionViewModel>();

            vm.InitInfoCollectionView(null, x =>
            {
                // The child view is closed before the result is checked, so it closes even when
                // nothing usable is returned.
                this.CloseChildView();
                if (x == null)
                {
                    return;
                }
                var list = x as IList<ProdCategoryInfo>;
                if (list == null)
                {
                    return;
                }
                // Replacing the categories also empties the chosen products, so earlier product
                // picks do not override the new category filter.
                SelectedProdCategories = list.ToObservableCollection();
                SelectedProds = new ObservableCollection<ProdInfo>();


            });
            ActivateItem(vm);

            this._childView.WindowState = ChildViewState.Open;
        }

        public void RemoveProdCategory(ProdCategoryInfo info)
        {
            // Unlike RemoveProd, this also resets the item's own IsSelected flag before removing
            // it.
            info.IsSelected = false;
            _selectedProdCategories.Remove(info);
        }
    }
}
