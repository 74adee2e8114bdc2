using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.Product.ViewModels
{
    /// <summary>
    /// 查看物品。
    /// </summary>
    public interface IReadProductDetailViewModel : IProductDetailViewModel, IReadDetailViewModel
    {
    }
}
