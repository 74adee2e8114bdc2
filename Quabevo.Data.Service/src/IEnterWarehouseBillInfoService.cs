/*
 * Declares the stock-in bill service on top of the common handler and cache service: listings,
 * line and price lookups, totals, and a save path where per-product quantity changes are computed
 * first and then handed to the cache-aware save.
 */
using Quabevo.Core.Common.Helpers;
using Quabevo.Data.Entity;
using System.Collections.Generic;

namespace Quabevo.Data.Service
{
    public interface IEnterWarehouseBillInfoService : Quabevo.Data.Service.Interface.ICommonHandler<Quabevo.Data.Entity.Warehouse.EnterWarehouseBillInfo>, Interface.ICacheService<Entity.Warehouse.EnterWarehouseBillInfo>
    {
        IEnumerable<Entity.Warehouse.EnterWarehouseBillInfo> GetViewList(bool ispage = false, int page = 0, int resultsPerPage = 1000);
        List<Entity.Warehouse.ProdInfoOfEnterWarehouse> GetProdInfoOfEnterWarehouseBills(string billNo);

        IEnumerable<T> GetListByCondition<T>(string columnName, object value, bool isEqual = false, bool removeDelete = true) where T : class, IEntity;

        Quabevo.Data.Entity.Warehouse.EnterWarehouseBillInfo GetLatestBillInfo();

        decimal GetAllBillAmount();

        decimal? GetProdLatestPrice(string prodNo);

        /// <summary>
        /// Returns a string-to-decimal delta dictionary, the same shape WarehouseUtility builds per
        /// product number; isDelete selects the deletion case.
        /// </summary>
        Dictionary<string, decimal> GetProdsDeltaQuantity(Quabevo.Data.Entity.Warehouse.EnterWarehouseBillInfo currentInfo, bool isDelete);

        /// <summary>
        /// Takes those deltas together with the bill and returns a list of WarehouseInfo, so the
        /// deltas are computed before this call.
        /// </summary>
        List<Quabevo.Data.Entity.Warehouse.WarehouseInfo> SaveWithCache(Quabevo.Data.Entity.Warehouse.EnterWarehouseBillInfo currentInfo, Dictionary<string, decimal> prodsDeltaQuantity);
        long GetMaxCount();

        /// <summary>
        /// Inserts the new bills with their lines in one unit of work (the batch conversion).
        /// </summary>
        void Save(List<Quabevo.Data.Entity.Warehouse.EnterWarehouseBillInfo> infos);

        /// <summary>
        /// The received lines not yet entered, FK_BILL_NO being the receipt bill's number.
        /// </summary>
        IList<Quabevo.Data.Entity.Warehouse.ProdInfoOfEnterWarehouse> GetProdsOfReceverToEnter();
    }
}
