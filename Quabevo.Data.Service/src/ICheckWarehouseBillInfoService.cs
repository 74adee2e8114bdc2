/*
 * Declares the stock-check bill service, combining the common handler and cache service for
 * CheckWarehouseBillInfo with listing, lookup by column, and cache-aware save, finish and cascade
 * delete.
 */
using Quabevo.Core.Common.Helpers;
using Quabevo.Data.Entity;
using System.Collections.Generic;

namespace Quabevo.Data.Service
{
    public interface ICheckWarehouseBillInfoService : Quabevo.Data.Service.Interface.ICommonHandler<Quabevo.Data.Entity.Warehouse.CheckWarehouseBillInfo>, Interface.ICacheService<Entity.Warehouse.CheckWarehouseBillInfo>
    {
        List<Quabevo.Data.Entity.LightBillInfo> GetLightBillInfo(string billNO);
        IEnumerable<Entity.Warehouse.CheckWarehouseBillInfo> GetViewList(bool ispage = false, int page = 0, int resultsPerPage = 1000);
        IEnumerable<T> GetListByCondition<T>(string columnName, object value, bool isEqual = false, bool removeDelete = true) where T : class, IEntity;
        bool IsAllBillsFinished();
        void SaveWithCache(Entity.Warehouse.CheckWarehouseBillInfo item);
        /// <summary>
        /// Finishing a check and cascading its deletion share the CheckBillAffectObject result
        /// type, so callers can handle both outcomes alike.
        /// </summary>
        CheckBillAffectObject FinishCheckWithCache(Entity.Warehouse.CheckWarehouseBillInfo currentInfo);
        CheckBillAffectObject DeleteCascadeWithCache(Entity.Warehouse.CheckWarehouseBillInfo currentInfo);
        Quabevo.Data.Entity.Warehouse.CheckWarehouseBillInfo GetLatestBillInfo();
    }
}
