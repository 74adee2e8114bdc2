/*
 * Product and category repository: reference and duplicate checks on a product, then category-code
 * counting, generation and lookup.
 */
using Quabevo.Domain.Modules.Products;
using Quabevo.Module.Repository.Interface;

namespace Quabevo.Module.Interface.Product.Repositories
{
    /// <summary>
    /// 物品与物品类目仓储。
    /// </summary>
    public interface IProductRepository : IModuleRepository
    {
        /// <summary>
        /// Each reference check takes one product and answers with a yes/no flag.
        /// </summary>
        bool CheckBillReferenced(ProdInfo info);

        bool CheckBillCoreReferenced(ProdInfo info);

        bool CheckContractReferenced(ProdInfo info);

        /// <summary>
        /// Duplicate checks among normal products: one by custom number, one by the product as a
        /// whole.
        /// </summary>
        bool CheckIsSameCustomNoInNormal(ProdInfo info);

        bool CheckIsSameInNormal(ProdInfo info);

        /// <summary>父类目下的子类目是否已满。</summary>
        bool CatCodeCountOver(string parentCatCode);

        /// <summary>同级类目中是否已有同名类目。</summary>
        bool CheckIsSameName(ProdCategoryInfo info);

        /// <summary>为类目生成编码。</summary>
        string GenerateCatCode(ProdCategoryInfo info, ProdCategoryInfo parentInfo);

        /// <summary>指定级别下可用的最小类目编码。</summary>
        string GetLowestCode(MenuProdType prodType, int level);
    }
}
