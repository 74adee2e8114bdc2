/*
 * Stock record operations on top of IRespository: listing all records, finding one by product
 * number, and inserting or updating a record.
 */
using System.Collections.Generic;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity.Warehouse;

namespace Quabevo.Data.Repository
{
    public interface IProdWarehouseInfoRepository:IRespository
    {
        IEnumerable<WarehouseInfo> GetList();
        WarehouseInfo GetWarehouseInfoByProdNo(string strProdNo);
        object InsertWarehouseInfo(WarehouseInfo info);
        void UpdateWarehouseInfo(WarehouseInfo info);
    }


}
