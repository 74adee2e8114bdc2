using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.Product.ViewModels
{
    /// <summary>
    /// 物品类目编辑。
    /// </summary>
    public interface IProdCategoryDetailViewModel : IDetailViewModel
    {
        bool IsLoading { get; set; }
    }
}
