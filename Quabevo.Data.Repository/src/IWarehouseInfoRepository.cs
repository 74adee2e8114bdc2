/*
 * Stock record operations on top of IRespository: a full listing, a listing for a set of product
 * numbers, a listing with recalculated quantities, a lookup by product number, insert and update.
 */
using System.Collections.Generic;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Repository
{
    public interface IWarehouseInfoRepository:IRespository
    {
        IEnumerable<WarehouseInfo> GetList();
        IEnumerable<WarehouseInfo> GetWarehouseInfos(IEnumerable<string> prodNos);
        List<WarehouseInfo> GetRecalcedList();
        WarehouseInfo GetWarehouseInfoByProdNo(string strProdNo);
        object InsertWarehouseInfo(WarehouseInfo info);
        void UpdateWarehouseInfo(WarehouseInfo info);
    }


}
