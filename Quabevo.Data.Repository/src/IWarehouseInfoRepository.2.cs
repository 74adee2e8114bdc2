/*
 * Declares a repository for WarehouseInfo from Quabevo.Data.Entity.Warehouse that extends
 * IRespository: full lists, a batch read by product numbers, a lookup by one product number, and
 * insert and update.
 */
using System.Collections.Generic;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity.Warehouse;

namespace Quabevo.Data.Repository
{
    public interface IWarehouseInfoRepository : IRespository
    {
        IEnumerable<WarehouseInfo> GetList();

        /// <summary>
        /// 取得仓库商品数据，用于拆收别的地方计算优化，不得用于数据库表相关方法
        /// </summary>
        /// <param name="prodNos"></param>
        /// <returns></returns>
        IEnumerable<WarehouseInfo> GetWarehouseInfos(IEnumerable<string> prodNos);

        /// <summary>
        /// Returns a List, unlike GetList, which returns IEnumerable; callers needing Count or
        /// indexing can use this result directly.
        /// </summary>
        List<WarehouseInfo> GetRecalcedList();

        /// <summary>
        /// Returns a single WarehouseInfo for one product-number string.
        /// </summary>
        WarehouseInfo GetWarehouseInfoByProdNo(string strProdNo);

        object InsertWarehouseInfo(WarehouseInfo info);

        void UpdateWarehouseInfo(WarehouseInfo info);
    }
}
