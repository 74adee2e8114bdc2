/*
 * Menu type passed to GetLowestCode; Product is its only value.
 */
namespace Quabevo.Module.Interface.Product.Repositories
{
    /// <summary>
    /// 物品类目所属的菜单类型，用于取类目编码。
    /// </summary>
    public enum MenuProdType
    {
        Product
    }
}
