/*
 * Declares a repository for SupplierInfo that extends IRespository. It covers lists, paged reads,
 * lookups by supplier number and name, duplicate and reference checks, insert, update and delete,
 * and a product list per supplier.
 */
using System.Collections.Generic;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Repository
{
    public interface ISupplierInfoRepository : IRespository
    {
        IEnumerable<SupplierInfo> GetSupplierInfosList();

        // 判断供应商中的供应商品是否为空，如果供应商中的供应商品为空，查数据补全供应商品为空的项。
        void UpdateSupplyProdsNotNullList();

        // 是否订单中有“产品+供应商”的联系, 返回true表示存在该联系
        bool CheckIsBillReferencedProdAndSupplier(string prodNo, string supplierNo);

        // 是否订单中有“产品+供应商”的联系, 返回true表示存在该联系
        bool CheckIsPurchaseOrderReferencedProdAndSupplier(string prodNo, string supplierNo);

        // 是否订单中有“产品+供应商”的联系, 返回true表示存在该联系
        bool CheckIsOutWarehouseReferencedProdAndSupplier(string prodNo, string supplierNo);
    
        // 有重复返回true
        bool CheckIsSameCustomNoInNormal( SupplierInfo info);

        // 有重复返回true
        bool CheckIsSameInNormal(SupplierInfo info);

        // 没有订单记载返回true
        bool CheckBillCoreReferenced(SupplierInfo info);

        // 被非回收站订单引用则返回此供应商
        List<SupplierInfo> CheckBillCoreNoReferenced(List<SupplierInfo> infos);

        /// <summary>
        /// Separate from UpdateSupplierInfo below; both take the same SupplierInfo argument, so
        /// implementers must keep the two distinct.
        /// </summary>
        void UpdateSupply(SupplierInfo _currentInfo);

        /// <summary>
        /// Nullable long, so callers must handle a null result.
        /// </summary>
        long? GetMaxCount();

        /// <summary>
        /// Returns object, which callers must cast.
        /// </summary>
        object AddSupplierInfo(SupplierInfo _currentInfo);

        void UpdateSupplierInfo(SupplierInfo _currentInfo);

        IEnumerable<SupplierInfo> GetSupplierInfosByPage(int page, int resultsPerPage);

        /// <summary>
        /// Returns ProdInfo entities, not SupplierInfo, for a supplier number given as a string.
        /// </summary>
        List<ProdInfo> GetAvalibleProds(string strSupplierNo);

        bool IsRalationship(string ProdNo);

        SupplierInfo GetSupplierBySupplierNo(string SupplierNo);

        void DeleteSuppliernfo(SupplierInfo _currentInfo);

        /// <summary>
        /// Returns only a bool; GetSupplierInfo below takes the same name string and returns the
        /// entity itself.
        /// </summary>
        bool CheckSupplierExsit(string SupplierName);

        SupplierInfo GetSupplierInfo(string supplierName);
    }
}
