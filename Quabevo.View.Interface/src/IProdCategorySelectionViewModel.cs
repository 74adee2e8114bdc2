using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;

namespace Quabevo.View.Interface
{
    /// <summary>
    /// 商品分类选择（可多选）
    /// </summary>
    public interface IProdCategorySelectionViewModel : IReadOnlyListManagerViewModel<ProdCategoryInfo>
    {
    }
}
