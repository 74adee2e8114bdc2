/*
 * Stock-check bill operations on top of IRespository: paged or full bill listing with product
 * lines; insert, update and delete; a stock lookup by product; and queries for unfinished and
 * latest bills.
 */
using System.Collections.Generic;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Warehouse;

namespace Quabevo.Data.Repository
{
    public interface ICheckWarehouseBillInfoRepository : IRespository
    {
        IEnumerable<CheckWarehouseBillInfo> GetViewList(bool ispage = false, int page = 0, int resultsPerPage = 1000);
        List<LightBillInfo> GetLightBillInfo(string billNo);
        object InsertCheckInfo(CheckWarehouseBillInfo returnedBillInfo);
        void UpdateCheckInfo(CheckWarehouseBillInfo returnedBillInfo);
        void DeleteCheckInfo(CheckWarehouseBillInfo billInfo);
        WarehouseInfo GetWareHouseInfobByProd(string prodNo);
        bool IsAllBillsFinished();
        CheckWarehouseBillInfo GetLatestBillInfo();
    }
}
