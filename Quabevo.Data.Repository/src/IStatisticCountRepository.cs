using System;
using System.Collections.Generic;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Repository
{
    /// <summary>
    /// 采集表统计接口
    /// </summary>
    public interface IStatisticCountRepository
    {
        /// <summary>
        /// 得到最后的更新时间
        /// </summary>
        /// <returns></returns>
         DateTime? GetLastUpdateTime();

        /// <summary>
        /// The counter named like a field of StatisticCountEntity, e.g. "ProdNum".
        /// </summary>
        long GetNum(string methodName);

        /// <summary>
        /// Moves the dates of the demo bills into the current month.
        /// </summary>
        void UpdateBillTime();

        bool IsDemoShow();

        bool IsExistProdAndSupplier();

        IList<string> CustomProperties(string type);

        /// <summary>
        /// Changes oldValue to newValue in the column; with isDeleted, deleted rows too.
        /// </summary>
        void ModifyPropertySql(string tableName, string propertyName, string oldValue, string newValue, bool isDeleted = true);

        /// <summary>
        /// True when no row holds the value in the column; with isDeleted, deleted rows count too.
        /// </summary>
        bool CanDelete(string tableName, string propertyName, string value, bool isDeleted = true);
    }
}
