/*
 * Lets the user pick several product categories and returns the ones marked selected. The
 * selection state is the IsSelected flag on each ProdCategoryInfo in _categoryLevelDic.
 * GetSelectedInfos reads those flags, and Cancel clears them before the base cancel runs.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.WPF.Infrastructure.Events;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Domain.Infrastructure;
using Quabevo.Domain.Infrastructure.Predicate;
using Quabevo.Domain.Modules.Products;
using Quabevo.Module.Interface.Product.Repositories;
using Quabevo.Module.Interface.Product.ViewModels;

namespace Quabevo.Module.Product.ViewModels
{
    public partial class ProdCategorySelectionViewModel : ReadOnlyMultiSelectionViewModel<ProdCategoryInfo>, IProdCategorySelectionViewModel
    {
        /// <summary>
        /// The dictionary is keyed by string, and only the Second item of each tuple, the category,
        /// is read here.
        /// </summary>
        private Dictionary<string, CommonTuple<string, ProdCategoryInfo>> _categoryLevelDic;
        private ObservableCollection<ProdCategoryInfo> _categoryInfos;
        public ObservableCollection<ProdCategoryInfo> CategoryInfos
        {
            get { return _categoryInfos; }
            set
            {
                _categoryInfos = value;
                // Assigning a new collection rebuilds the view over it, sorted by CatCode in
                // ascending order.
                InitInfoCollectionView(() => _categoryInfos, "CatCode", ListSortDirection.Ascending);
            }
        }

        public override string DisplayName
        {
            get
            {
                // The getter ignores whatever the setter stored in the base, so the caption is
                // always this fixed text.
                return "请选择类目";
            }
            set
            {
                base.DisplayName = value;
            }
        }

        string _selectedProdCatText;
        public string SelectedProdCatText
        {
            get { return _selectedProdCatText; }
        }


        ProdCategoryInfo _currentSelectedInfo;

        public bool CanConfirmSelected
        {
            get;
            set;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            _repository = IocApp.Get<IProductRepository>();

            InitTreeView();
        }

        public override IList<ProdCategoryInfo> GetSelectedInfos()
        {
            // Returns every category whose IsSelected flag is set, in dictionary enumeration
            // order.
            return _categoryLevelDic.Where(x => x.Value.Second.IsSelected).Select(x => x.Value.Second).ToList();
        }

        public override void Cancel()
        {
            // Clearing the flags stops a cancelled pick from showing up in a later
            // GetSelectedInfos call, and the null check covers a dictionary that was never
            // assigned.
            if (_categoryLevelDic != null)
            {
                foreach (var categoryLevelKp in _categoryLevelDic)
                {
                    categoryLevelKp.Value.Second.IsSelected = false;
                }
            }
            base.Cancel();
        }
    }
}
