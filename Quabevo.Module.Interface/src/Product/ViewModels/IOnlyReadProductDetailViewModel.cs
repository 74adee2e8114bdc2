namespace Quabevo.Module.Interface.Product.ViewModels
{
    /// <summary>
    /// 只读查看物品。
    /// </summary>
    public interface IOnlyReadProductDetailViewModel : IReadProductDetailViewModel
    {
    }
}
