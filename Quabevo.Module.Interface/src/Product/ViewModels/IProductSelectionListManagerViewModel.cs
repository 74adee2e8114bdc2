using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Domain.Modules.Products;

namespace Quabevo.Module.Interface.Product.ViewModels
{
    /// <summary>
    /// 物品单选列表。
    /// </summary>
    public interface IProductSelectionListManagerViewModel : IReadOnlyListManagerViewModel<ProdInfo>
    {
    }
}
