/*
 * A product picker that can also create products. Its constructor turns on the new button, so each
 * refresh reloads the data, and each instance reports at most one selection.
 */
using System.Windows.Controls;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Module.Interface.Product;
using Quabevo.Module.Interface.Product.Repositories;
using Quabevo.Core.Container;
using Quabevo.Module.Interface.Product.ViewModels;
using Quabevo.Domain.Infrastructure;
using Quabevo.Domain.Modules.Products;
using Quabevo.Module.Interface.OrgStructure;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.Common;
using Quabevo.Module.Repository.Interface;
using System.Linq;
using NHibernate.Criterion;
using System.Collections.Generic;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.Constants;
using Quabevo.Module.Interface.TaskBook;
using Quabevo.Domain.Modules.Basic;
using System.Windows;
using Caliburn.Micro;
using Quabevo.Module.Interface.Product.Constant;

namespace Quabevo.Module.Product.ViewModels
{
    internal class ProductSelectionListManagerViewModel : ProductAdvancedSearchSelectionViewModel, IProductSelectionListManagerViewModel
    {
        private bool _haveSelected = false;

        protected override void OnInitialize()
        {
            base.OnInitialize();
        }

        public ProductSelectionListManagerViewModel(IProductRepository repository)
        {
            _repository = repository;
            IsDisplayNewButton = true;
        }

        public void New()
        {
            var viewModel = IocApp.Get<IProductDetailViewModel>();
            viewModel.DetailViewModelMode = Core.ViewModelComponent.ViewModels.DetailViewModelMode.New;
            // Preselects the category whose CatCode equals the current tree mark. When no category
            // has that code, as with the all-categories mark, root is null.
            var root = _repository.Query<ProdCategoryInfo>().List()
                .ToList().FirstOrDefault(childInfo => childInfo.CatCode == SelectMarkName);
            viewModel.InitCategory(root);
            viewModel.Init(null, info =>
                {
                    // A null result means the detail view closed without a new product, and the
                    // list stays as it was.
                    if (info == null)
                    {
                        return;
                    }
                    // The new product is added to the source list, the filter is cleared and the
                    // view refreshed so it shows up. It is then made current and confirmed as the
                    // selection.
                    var newInfo = info as ProdInfo;
                    _infos.Add(newInfo);
                    InfoCollectionViewFilter(null);
                    _infoCollectionView.Refresh();
                    _infoCollectionView.MoveCurrentTo(newInfo);
                    ConfirmSelected();
                }
                );
            ActivateItem(viewModel);
        }

        #region Set Extended IsRelatedFiltered
        public void SetIsRelatedFiltered(bool isRelatedFiltered)
        {
            IsRelatedFiltered = isRelatedFiltered;
        } 
        #endregion

        public override void ConfirmSelected()
        {
            // _haveSelected lets the selected action run only once; later confirmations on this
            // instance are ignored.
            if (_haveSelected)
            {
                return;
            }
            _selectedAction(GetCurrentInfo());
            _haveSelected = true;
        }
    }
}
