namespace Quabevo.View.Interface
{
    /// <summary>
    /// 商品多选列表（单据明细中批量选择商品）
    /// </summary>
    public interface IProductMultiSelectionListManagerViewModel : IProductSelectionViewListManagerViewModel
    {
    }
}
