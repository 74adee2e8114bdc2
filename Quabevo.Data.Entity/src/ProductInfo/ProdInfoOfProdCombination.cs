/*
 * Adds no members; it behaves exactly like ProdInfoOfBill.
 */
namespace Quabevo.Data.Entity.ProductInfo
{
    using Newtonsoft.Json;

    public class ProdInfoOfProdCombination : ProdInfoOfBill
    {
    }

}
