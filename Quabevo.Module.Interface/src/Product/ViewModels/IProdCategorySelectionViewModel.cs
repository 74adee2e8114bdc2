using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Domain.Modules.Products;

namespace Quabevo.Module.Interface.Product.ViewModels
{
    /// <summary>
    /// 物品类目选择。
    /// </summary>
    public interface IProdCategorySelectionViewModel : IReadOnlyListManagerViewModel<ProdCategoryInfo>
    {
    }
}
