/*
 * Warehouse-entry bill operations on top of IRespository: listing with product lines; insert,
 * update and delete; the latest bill since a given time; a maximum count; the overall bill amount;
 * and a product's latest price.
 */
using System.Collections.Generic;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Warehouse;
using System;

namespace Quabevo.Data.Repository
{
    public interface IEnterWarehouseBillInfoRepository : IRespository
    {
        IEnumerable<EnterWarehouseBillInfo> GetViewList(bool ispage = false, int page = 0, int resultsPerPage = 1000);
        object InsertEnterWarehouseInfo(EnterWarehouseBillInfo returnedBillInfo);
        void UpdateEnterWarehouseInfo(EnterWarehouseBillInfo returnedBillInfo);
        void DeleteEnterWarehouseInfo(EnterWarehouseBillInfo billInfo);
        EnterWarehouseBillInfo GetLatestBillInfo(DateTime fromDateTime);

        long? GetMaxCount();
        decimal GetAllBillAmount();
        Nullable<decimal> GetProdLatestPrice(string prodNo);
    }
}
