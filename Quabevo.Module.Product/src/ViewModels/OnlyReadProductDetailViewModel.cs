/*
 * A read-only product detail view model registered under its own interface; it passes the
 * repository through and keeps all of ReadProductDetailViewModel's behaviour.
 */
using Quabevo.Module.Interface.Product.Repositories;
using Quabevo.Module.Interface.Product.ViewModels;

namespace Quabevo.Module.Product.ViewModels
{
    class OnlyReadProductDetailViewModel : ReadProductDetailViewModel, IOnlyReadProductDetailViewModel
    {
        public OnlyReadProductDetailViewModel(IProductRepository repository)
            : base(repository)
        {
        }
    }
}
