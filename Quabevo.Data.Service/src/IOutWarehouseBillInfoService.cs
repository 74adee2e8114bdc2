/*
 * Declares the stock-out bill service on top of the common handler and cache service: listings,
 * line lookups, stock and unit-price lookups by product, totals, and the same delta-then-save path
 * as stock-in bills.
 */
using Quabevo.Core.Common.Helpers;
using Quabevo.Data.Entity;
using System;
using System.Collections.Generic;

namespace Quabevo.Data.Service
{
    public interface IOutWarehouseBillInfoService : Quabevo.Data.Service.Interface.ICommonHandler<Entity.Warehouse.OutWarehouseBillInfo>, Quabevo.Data.Service.Interface.ICacheService<Entity.Warehouse.OutWarehouseBillInfo>
    {
        List<Quabevo.Data.Entity.LightBillInfo> GetLightBillInfo(string billNO);
        IEnumerable<Entity.Warehouse.OutWarehouseBillInfo> GetViewList(bool ispage = false, int page = 0, int resultsPerPage = 1000);
        List<Quabevo.Data.Entity.Warehouse.ProdInfoOfOutWarehouse> GetProdInfoOfOutWarehouseBills(string billNo);

        IEnumerable<T> GetListByCondition<T>(string columnName, object value, bool isEqual = false, bool removeDelete = true) where T : class, IEntity;

        Quabevo.Data.Entity.Warehouse.WarehouseInfo GetWareHouseInfobByProd(string prodNo);
        /// <summary>
        /// Returns four nullable unit-price figures for a product in one tuple; any of them can be
        /// null.
        /// </summary>
        Tuple<decimal?, decimal?, decimal?, decimal?> GetUnitPriceInfoByProd(string prodNo);

        decimal GetAllBillAmount();

        Quabevo.Data.Entity.Warehouse.OutWarehouseBillInfo GetLatestBillInfo();

        decimal? GetProdLatestPrice(string prodNo);

        /// <summary>
        /// Computes the string-to-decimal delta dictionary that SaveWithCache takes; isDelete
        /// selects the deletion case.
        /// </summary>
        Dictionary<string, decimal> GetProdsDeltaQuantity(Quabevo.Data.Entity.Warehouse.OutWarehouseBillInfo currentInfo, bool isDelete);

        /// <summary>
        /// Returns a list of WarehouseInfo; the deltas passed here come from GetProdsDeltaQuantity.
        /// </summary>
        List<Quabevo.Data.Entity.Warehouse.WarehouseInfo> SaveWithCache(Quabevo.Data.Entity.Warehouse.OutWarehouseBillInfo currentInfo, Dictionary<string, decimal> prodsDeltaQuantity);

        /// <summary>
        /// Inserts the new bills with their lines in one unit of work (the batch conversion).
        /// </summary>
        void Save(List<Entity.Warehouse.OutWarehouseBillInfo> infos);
    }
}
