/*
 * Declares a contract, not derived from any view model base, with one method taking a
 * ProdCategoryInfo.
 */
using Quabevo.Data.Entity;

namespace Quabevo.View.Interface.Product
{
    public interface IProdCategoryOrderViewModel
    {
        void SetCategory(ProdCategoryInfo category);
    }
}
