/*
 * Reads dashboard figures from a SQLite database, which the date('now', 'localtime', ...) and
 * total() functions show. Two count methods return how many bills that are not deleted fall on or
 * after a given date. Three amount methods each fill one shared SQL template through GetStatSql
 * with a bill label, a table, a date column and an amount column. Each amount method returns
 * monthly sums for the current month and the two months before it.
 */
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity.Home;
using Quabevo.Data.Repository.Interface;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quabevo.Data.Repository.Home
{
    public class LastReportRepository : Respository<LastReportInfo>, ILastReportRepository
    {
        #region routine

        /// <summary>
        /// 取得最近三个月有效采购订单的记录数
        /// </summary>
        /// <returns></returns>
        public int GetPurchaseOrderCoutOfLastThreeMonth(DateTime date)
        {
            // count(*) comes back as a 64-bit scalar, so it is read as long and narrowed to int on
            // return.
            var count = GetDataByScalar<long>($"select count(*) from BILL_PURCHASE_ORDER t where t.[IsDeleted] = 0 and t.[PurchaseOrderDate] >= @date", new { date });
            if (!count.HasValue)
                return 0;

            return (int)count.Value;
        }

        /// <summary>
        /// 取得最近三个月有效出入库单的记录数
        /// </summary>
        /// <returns></returns>
        public int GetEnterOutWarehouseCoutOfLastThreeMonth(DateTime date)
        {
            // SQLite total() always returns a floating value and gives 0.0 over no rows, so the
            // scalar is read as double; for example, 5 entries plus 3 exits give 8.0, returned as
            // 8.
            var count = GetDataByScalar<double>($@"
select total(cnt) from (
    select count(*) as cnt from BILL_ENTERWAREHOUSE t where t.[IsDeleted] = 0 and t.[EnterDate] >= @date
    union all
    select count(*) as cnt from BILL_OUTWAREHOUSE t where t.[IsDeleted] = 0 and t.[OutDate] >= @date
)", new { date });

            // A missing scalar is reported as zero rather than thrown.
            if (!count.HasValue)
                return 0;

            return (int)count.Value;
        }

        #endregion

        // 金额统计图表

        /// <summary>
        /// 取得最近三个月每月采购订单金额
        /// </summary>
        /// <returns></returns>
        public List<LastReportInfo> GetPurchaseOrderAmountOfLastThreeMonth(bool hasDemoDate)
        {
            return GetList<LastReportInfo>(GetStatSql("订购", "bill_purchase_order", "PurchaseOrderDate", "AggregateAmount", hasDemoDate)).ToList();
        }

        /// <summary>
        /// 取得最近三个月每月入库单金额
        /// </summary>
        /// <returns></returns>
        public List<LastReportInfo> GetEnterWarehouseAmountOfLastThreeMonth(bool hasDemoDate)
        {
            return GetList<LastReportInfo>(GetStatSql("入库", "bill_enterwarehouse", "EnterDate", "AggregateAmount", hasDemoDate)).ToList();
        }

        /// <summary>
        /// 取得最近三个月每月出库单金额
        /// </summary>
        /// <returns></returns>
        public List<LastReportInfo> GetOutWarehouseAmountOfLastThreeMonth(bool hasDemoDate)
        {
            return GetList<LastReportInfo>(GetStatSql("出库", "bill_outwarehouse", "OutDate", "AggregateAmount", hasDemoDate)).ToList();
        }

        private string GetStatSql(string billtypeDesc, string tableName, string dateTimeFieldName, string amountFieldName, bool hasDemoDate)
        {
            // Placeholders are {0} table, {1} date column, {2} amount column, {3} extra condition
            // and {4} label. Table t1 always yields three month-start dates. The left join keeps
            // every month, so a month with no bills comes out with a null Amount, because ifnull
            // only runs on grouped rows. A bill dated mid-month is grouped under the first day of
            // its month.
            const string SQL = @"select t1.DateTime, Value as Amount, '{4}' as Billtype from 
  (select date('now', 'localtime', 'start of month', '-2 month') as DateTime union all select date('now', 'localtime', 'start of month', '-1 month') union all select date('now', 'localtime', 'start of month')) t1 
left join
  (select DateTime, cast(ifnull(sum(Value),0) as decimal) as Value from 
    (select date(t.{1}, 'start of month') as DateTime, {2}  as Value
       from {0} t 
     where t.IsDeleted = 0 {3} and t.{1} >= datetime('now', 'localtime', 'start of month', '-2 month'))
  group by DateTime) t2  
on t1.DateTime = t2.DateTime"; ;

            // The argument order must match the numbered placeholders; the names are pasted into
            // the SQL text, so they must be real table and column names.
            var sql = string.Format(SQL, tableName, dateTimeFieldName, amountFieldName, "", billtypeDesc);
            return sql;
        }
    }
}
