/*
 * Warehouse-out bill operations on top of IRespository: listing with product lines; insert, update
 * and delete; a stock lookup by product; entry amount and quantity totals per product; a pair of
 * price figures per product; the overall bill amount; the latest bill; and a product's latest
 * price.
 */
using System.Collections.Generic;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Warehouse;
using System;

namespace Quabevo.Data.Repository
{
    public interface IOutWarehouseBillInfoRepository : IRespository
    {
        IEnumerable<OutWarehouseBillInfo> GetViewList(bool ispage = false, int page = 0, int resultsPerPage = 1000);
        List<LightBillInfo> GetLightBillInfo(string billNo);
        object InsertOutWarehouseInfo(OutWarehouseBillInfo billInfo);
        void UpdateOutWarehouseInfo(OutWarehouseBillInfo billInfo);
        void DeleteOutWarehouseInfo(OutWarehouseBillInfo billInfo);
        WarehouseInfo GetWareHouseInfobByProd(string prodNo);

        decimal? GetTotalEnterWarehouseAmount(string strProdNo);
        decimal? GetTotalEnterWarehouseQuantity(string strProdNo);
        Tuple<decimal?, decimal?> GetUnitPriceInfoByProd(string prodNo);

        decimal GetAllBillAmount();
        OutWarehouseBillInfo GetLatestBillInfo();
        Nullable<decimal> GetProdLatestPrice(string prodNo);
    }
}
