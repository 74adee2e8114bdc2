/*
 * Stores and looks up per-product unit cost records in the UnitCostHistory table. Inserts and
 * updates go through the Respository base helpers, and lookups go by product number and day.
 */
using System;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using System.Linq;

namespace Quabevo.Data.Repository.WarehouseBill
{
    /// <summary>
    /// 单价历史仓储类
    /// </summary>
    public class UnitCostHistoryRepository : Respository<UnitCostHistory>, IUnitCostHistoryRepository
    {
        /// <summary>
        /// 获取用于比较的价格
        /// </summary>
        /// <param name="proNo"></param>
        /// <returns></returns>
        public UnitCostHistory GetUnitCostHistoryproNo(string proNo, DateTime UnitCostDate)
        {
            // Only the yyyy-MM-dd part of UnitCostDate is written into SQLite's datetime(), so the
            // time of day is dropped. The product number is passed as a parameter, and the first
            // undeleted match is returned, or null if there is none.
            var sql = @"select * from UnitCostHistory where ProdNo=@ProdNo and IsDeleted=0 and RecordDate=datetime('" + UnitCostDate.ToString("yyyy-MM-dd") + "')";
            return
                GetList<UnitCostHistory>(sql, new { ProdNo = proNo }).FirstOrDefault();
        }

        /// <summary>
        /// 添加单价历史
        /// </summary>
        /// <param name="UnitCost"></param>
        public void InsertUnitCostHistory(UnitCostHistory UnitCost)
        {
            Add(UnitCost);
        }

        /// <summary>
        /// 更新单价历史
        /// </summary>
        /// <param name="UnitCost"></param>
        public void UpdateUnitCostHistory(UnitCostHistory UnitCost)
        {
            Modify(UnitCost);
        }
    }
}
