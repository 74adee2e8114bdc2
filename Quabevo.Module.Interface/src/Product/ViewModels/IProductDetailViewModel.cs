/*
 * Product edit screen that can be seeded with a category.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Domain.Modules.Products;

namespace Quabevo.Module.Interface.Product.ViewModels
{
    /// <summary>
    /// 物品编辑。
    /// </summary>
    public interface IProductDetailViewModel : IDetailViewModel
    {
        /// <summary>
        /// Takes the category to start from.
        /// </summary>
        void InitCategory(ProdCategoryInfo info);
    }
}
