/*
 * Product price kinds: order price (0) or sale price (1).
 */
namespace Quabevo.Data.Entity.ProductInfo
{
    public enum ProdPriceType
    {
        OrderPrice, SalePrice
    }
}
