/*
 * Declares statistics and maintenance helpers: counts by method name, bill time update, demo and
 * data checks, custom properties by type, property value renaming and delete checks, and the last
 * update time.
 */
using Quabevo.Data.Entity;
using System;
using System.Collections.Generic;

namespace Quabevo.Data.Service
{
    public interface IStatisticCountService
    {
        long GetNum(string methodName);

        void UpdateBillTime();

        bool IsDemoShow();

        bool IsExistProdAndSupplier();

        IList<string> CustomProperties(string type);

        /// <summary>
        /// isDeleted defaults to true in both the rename and the deletability check.
        /// </summary>
        void ModifyPropertySql(string tableName, string propertyName, string oldValue, string newValue, bool isDeleted = true);

        bool CanDelete(string tableName, string propertyName, string value, bool isDeleted = true);

        DateTime? GetLastUpdateTime();

        /// <summary>
        /// The stock of each product recalculated from the live stock-in and stock-out lines.
        /// </summary>
        IList<Entity.Warehouse.WarehouseInfo> GetAllWarehouseInfos();
    }
}
