/*
 * Selected-product list manager specialised to CustomerInfo; declares no own members.
 */
using Quabevo.Data.Entity;

namespace Quabevo.View.Interface.Product
{
    public interface ISharedProdListManagerViewModel : IHasSelectedProdListManagerViewModel<CustomerInfo>
    {
    }
}
