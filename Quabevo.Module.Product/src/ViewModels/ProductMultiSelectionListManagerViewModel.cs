/*
 * Multi-selection product list that can also create a product in place. Confirming is enabled only
 * while at least one product is selected. Cancel reports a null result through the selection
 * callback. New opens a product detail in add mode under the category whose code matches
 * SelectMarkName. When that detail returns a product, the product is added to the list, the
 * filters are reset to show everything, the new item is made current, and the counts and category
 * tree are rebuilt.
 */
namespace Quabevo.Module.Product.ViewModels
{
    using System.Linq;
    using System.Collections.Generic;
    using Quabevo.Core.ViewModelComponent.ViewModels;
    using Quabevo.Core.WPF.Common.Extensions;
	using Quabevo.Core.Infrastructure.Extensions;
    using Quabevo.Module.Interface.Product.ViewModels;
    using Quabevo.Module.Interface.Product.Repositories;
    using Quabevo.Domain.Modules.Products;
    using Quabevo.Core.ViewModelComponent;
    using Quabevo.Core.Container;
    using Quabevo.Special.Theme.TreeList;
    using Quabevo.Core.WPF.Infrastructure;
    using Quabevo.Special.Theme.Views;
    using Quabevo.Core.WPF.Infrastructure.Attributes;

    internal class ProductMultiSelectionListManagerViewModel : ProductAdvancedSearchSelectionViewModel, IProductMultiSelectionListManagerViewModel
    {
        public ProductMultiSelectionListManagerViewModel(IProductRepository repository)
        {
            _repository = repository;
            
            IsDisplayNewButton = true;
        }
		
		protected override void OnInitialize()
        {
            base.OnInitialize ();
            // Attached after base initialization. For example, emptying the selection sets
            // CanConfirmSelected to false.
            SelectedInfos.CollectionChanged += (a, e) =>
            {
                CanConfirmSelected = SelectedInfos.Count > 0;
            };
        }
        
        public void Cancel ()
        {
            if (_selectedAction != null)
            {
                // A null argument tells the callback owner that nothing was chosen.
                _selectedAction (null);
            }
        }

         public void New()
        {
            var productDetailViewModel = IocApp.Get<IProductDetailViewModel>();
            productDetailViewModel.DetailViewModelMode = DetailViewModelMode.AddNew;
            // Loads every category and picks the one whose code equals the current mark. The
            // result is null when none matches, such as when the all-items mark is active.
            var parent = _repository.Query<ProdCategoryInfo>(null, false).List().ToList().FirstOrDefault(childInfo => childInfo.CatCode == SelectMarkName);
            productDetailViewModel.InitCategory(parent);
			productDetailViewModel.Init(null, info =>
			        {
			            // The related filter is cleared even when the detail returned no product.
			            if (IsDisplayRealatedFiltered)
			            {
			                IsRelatedFiltered = false;
			            }
						
			            if (info == null)
			            {
			                return;
			            }
			            
                        var addInfo = info as ProdInfo;
                        _infos.Add(addInfo); 

			            // Filters are reset to all items before moving to the new product, so the
			            // added item is inside the filtered view.
			            SelectMarkName = LeftFilterKey = MenuAllManager;
			            InfoCollectionViewFilter(null);
                        _infoCollectionView.Refresh();
                        _infoCollectionView.MoveCurrentTo(addInfo);
						
						NotifyCount();
						
						InitTreeView();
			        }); 

            ActivateItem(productDetailViewModel);
        }
    }


}
