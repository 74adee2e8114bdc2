/*
 * Read-only multi-select product list with a switch for its new button.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Domain.Modules.Products;

namespace Quabevo.Module.Interface.Product.ViewModels
{
    /// <summary>
    /// 物品多选列表。
    /// </summary>
    public interface IProductMultiSelectionListManagerViewModel : IReadOnlyListManagerViewModel<ProdInfo>
    {
        /// <summary>
        /// Can be read and set by callers.
        /// </summary>
        bool IsDisplayNewButton { get; set; }
    }
}
