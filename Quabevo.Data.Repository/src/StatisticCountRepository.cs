/*
 * Answers dashboard counters and checks from the SQLite database behind the Respository base;
 * sqlite_master is queried directly. GetNum looks up a query in the static NumSqls map by counter
 * name and returns its scalar result, or 0 when that result is null. UpdateBillTime moves the
 * dates of the demo bills into the current month. It runs all its updates inside one UnitOfWork,
 * so the due-soon and overdue counters in NumSqls find demo orders relative to today. The
 * remaining methods read the newest UpdatedTime across tables, decide whether demo data is
 * offered, and rename or check a value in a named table and column.
 */
using Quabevo.Data.Entity;
using System.Collections.Generic;
using Quabevo.Core.DapperWrapper;
using System.Linq;
using System;


namespace Quabevo.Data.Repository
{
     /// <summary>
    /// 采集表统计仓储层实现类
    /// </summary>
    
    public class StatisticCountRepository : Respository<StatisticCountEntity>, IStatisticCountRepository
    {
        /// <summary>
        /// 获得最后更新时间
        /// </summary>
        /// <returns></returns>
        public DateTime? GetLastUpdateTime()
        {
            // Only tables whose create statement mentions an UpdatedTime column are checked.
            const string strSql = "select name from sqlite_master where type='table' and upper(sql) like upper('%UpdatedTime%') ;";
            // The like pattern is applied to upper-cased text on both sides, so the table match
            // ignores letter case.
            var dts = this.GetList<string>(strSql, null);
            // Nullable elements let Enumerable.Max on DateTime? run; that overload skips nulls.
            var listDate = new List<DateTime?>();
            // One max query runs per matching table, so the cost grows with the number of such
            // tables.
            foreach (var dt in dts)
            {
                // Table names come from sqlite_master and are placed straight into the query text.
                var date = GetList<DateTime?>(string.Format("select max(UpdatedTime) from {0}", dt), null).ToList().FirstOrDefault();
                // Empty tables give a null maximum and are left out of the comparison.
                if (date != null)
                {
                    listDate.Add(date);
                }
            }
            // Max over an empty list gives null, so no matching tables or rows yields null.
            return listDate.Max();
        }

        // The counters of StatisticCountEntity, by field name; the same queries as the counters
        // of the module statistic repository (010). Sample rows (IsDemo=1) are not counted.
        private const string ThreeDays = @"select BillNo from BILL_PURCHASE_ORDER where ((julianday( datetime(DeliveryDeadlineDate,'+1 day') )- julianday(strftime('%Y-%m-%d %H:%M',datetime('now','localtime')))))>0 and ((julianday( datetime(DeliveryDeadlineDate,'+1 day') )- julianday(strftime('%Y-%m-%d %H:%M',datetime('now','localtime')))))<4 and IsDeleted=0";
        /// <summary>
        /// The deadline minus the current time (to the minute) must be below -1 day. With a
        /// deadline on day 1 at 00:00, a current time of day 3 at 10:00 gives about -2.4 and is
        /// counted. A current time of day 1 at 23:00 gives about -0.96 and is not.
        /// </summary>
        private const string BeforeToday = @"select BillNo from BILL_PURCHASE_ORDER where ((julianday( datetime(DeliveryDeadlineDate) )- julianday(strftime('%Y-%m-%d %H:%M',datetime('now','localtime')))))<-1 and IsDeleted=0";
        /// <summary>
        /// {0} is a subquery of order bill numbers and {1} an optional having clause. Lines are
        /// grouped per FK_BILL_NO and the outer count counts the groups. The result is the number
        /// of orders with at least one live product line, so an order without live lines is never
        /// counted.
        /// </summary>
        private const string OrdersOf = @"select count(*) from ( select FK_BILL_NO as cnt from  BILL_PROD_INFO  as t1 left join BILL_PROD_INFO_OF_PURCHASE_ORDER as t2 on t1.ID=t2.ID  where t1.IsDeleted=0 and  FK_BILL_NO in ( {0} ) group by FK_BILL_NO {1} ) t";
        /// <summary>
        /// For example, line quantities 10 and 5 with received quantities 10 and 5 give 15&lt;=15,
        /// and the order counts as delivered. If every line lacks a matching t2 row, the sum is
        /// null, the comparison fails, and only DeliveryCompletedQuantity can keep the group.
        /// </summary>
        private const string Delivered = "having(DeliveryCompletedQuantity is not null or sum(t1.Quantity)<=sum(t2.ReceiverQuantity)  )";

        /// <summary>
        /// Keys are built with nameof, so each key matches a StatisticCountEntity member name. The
        /// map is static and filled once, with the composite order queries formatted at that time.
        /// </summary>
        private static readonly Dictionary<string, string> NumSqls = new Dictionary<string, string>
        {
            { nameof(StatisticCountEntity.InfraInfoNum), "select count(*) from INFRA_OUR_INFO where IsDeleted = 0 and IsDemo!=1" },
            { nameof(StatisticCountEntity.ProdNum), "select count(*) from PROD_INFO where IsDeleted = 0 and IsDemo!=1" },
            { nameof(StatisticCountEntity.ProdCategoryFirstNum), "select count(*) from PROD_CATEGORY_INFO where Level = 1 and IsDeleted = 0 and IsDemo!=1" },
            { nameof(StatisticCountEntity.ProdCategorySecondNum), "select count(*) from PROD_CATEGORY_INFO where Level = 2 and IsDeleted = 0 and IsDemo!=1" },
            { nameof(StatisticCountEntity.ProdCategoryThirdNum), "select count(*) from PROD_CATEGORY_INFO where Level = 3 and IsDeleted = 0 and IsDemo!=1" },
            { nameof(StatisticCountEntity.SupplierNum), "select count(*) from SUPPLIER_INFO where IsDeleted = 0 and IsDemo!=1" },
            { nameof(StatisticCountEntity.SupplierGroupNumodNum), "select count(*) from SUPPLIER_GROUP_INFO where IsDeleted = 0 and IsDemo!=1" },
            { nameof(StatisticCountEntity.ContractProdNum), "select count(*) from BILL_PROD_INFO where FK_BILL_NO in ( select BillNo from BILL_CONTRACT where  IsDeleted = 0 and IsDemo!=1)" },
            { nameof(StatisticCountEntity.PurchaseRequisitionProdNum), "select count(*) from BILL_PROD_INFO where FK_BILL_NO in ( select BillNo from BILL_PURCHASE_REQUISITION where  IsDeleted = 0 and IsDemo!=1)" },
            { nameof(StatisticCountEntity.InquireProdNum), "select count(*) from BILL_PROD_INFO where FK_BILL_NO in ( select BillNo from BILL_INQUIRE where  IsDeleted = 0 and IsDemo!=1)" },
            { nameof(StatisticCountEntity.QuoteProdNum), "select count(*) from BILL_PROD_INFO where FK_BILL_NO in ( select BillNo from BILL_QUOTE where  IsDeleted = 0 and IsDemo!=1)" },
            { nameof(StatisticCountEntity.PurchaseOrderProdNum), "select count(*) from BILL_PROD_INFO where FK_BILL_NO in ( select BillNo from BILL_PURCHASE_ORDER where  IsDeleted = 0 and IsDemo!=1)" },
            { nameof(StatisticCountEntity.ReceivedProdNum), "select count(*) from BILL_PROD_INFO where FK_BILL_NO in ( select BillNo from BILL_RECEIVER where  IsDeleted = 0 and IsDemo!=1)" },
            { nameof(StatisticCountEntity.ReturnedProdNum), "select count(*) from BILL_PROD_INFO where FK_BILL_NO in ( select BillNo from BILL_RETURNED where  IsDeleted = 0 and IsDemo!=1)" },
            { nameof(StatisticCountEntity.ContractNum), "select count(*) from BILL_CONTRACT where IsDeleted = 0 and IsDemo!=1" },
            { nameof(StatisticCountEntity.PurchaseRequisitionNum), "select count(*) from BILL_PURCHASE_REQUISITION where IsDeleted = 0 and IsDemo!=1" },
            { nameof(StatisticCountEntity.InquireNum), "select count(*) from BILL_INQUIRE where IsDeleted = 0 and IsDemo!=1" },
            { nameof(StatisticCountEntity.QuoteNum), "select count(*) from BILL_QUOTE where IsDeleted = 0 and IsDemo!=1" },
            { nameof(StatisticCountEntity.PurchaseOrderNum), "select count(*) from BILL_PURCHASE_ORDER where IsDeleted = 0 and IsDemo!=1" },
            { nameof(StatisticCountEntity.ReceivedNum), "select count(*) from BILL_RECEIVER where IsDeleted = 0 and IsDemo!=1" },
            { nameof(StatisticCountEntity.ReturnedNum), "select count(*) from BILL_RETURNED where IsDeleted = 0 and IsDemo!=1" },
            { nameof(StatisticCountEntity.PaymentRecordNum), "select count(*) from BILL_PAYMENTRECORD where IsDeleted = 0 and IsDemo!=1" },
            { nameof(StatisticCountEntity.EnterWarehouseNum), "select count(*) from BILL_ENTERWAREHOUSE where IsDeleted = 0 and IsDemo!=1" },
            { nameof(StatisticCountEntity.OutWarehouseNum), "select count(*) from BILL_OUTWAREHOUSE where IsDeleted = 0 and IsDemo!=1" },
            { nameof(StatisticCountEntity.InvoiceNum), "select count(*) from BILL_INVOICE where IsDeleted = 0 and IsDemo!=1" },
            // Schedule entries have no sample rows to leave out.
            { nameof(StatisticCountEntity.ScheduleInfoNum), "select count(*) from SCHEDULE_INFO where IsDeleted = 0 " },
            { nameof(StatisticCountEntity.PurchaseOrderToReceiverNum), "select count(*) from BILL_RECEIVER t1 where t1.[FK_PURCHASE_ORDER_BILL_NO] in (select t2.[BillNo] from BILL_PURCHASE_ORDER t2) and t1.[IsQuickNew]=1" },
            { nameof(StatisticCountEntity.PurchaseOrderToEnterWarehouseNum), "select count(*) from BILL_ENTERWAREHOUSE t1 where t1.[FK_PURCHASE_ORDER_BILL_NO] in (select t2.[BillNo] from BILL_PURCHASE_ORDER t2) and t1.[IsQuickNew]=1" },
            { nameof(StatisticCountEntity.ReceiverToEnterWarehouseNum), "select count(*) from BILL_ENTERWAREHOUSE t1 where t1.[FK_RECEIVER_BILL_NO] in (select t2.[BillNo] from BILL_RECEIVER t2) and t1.[IsQuickNew]=1" },
            { nameof(StatisticCountEntity.EnterToOutWarehouseNum), "select count(*) from BILL_OUTWAREHOUSE t1 where t1.[EnterWarehouseBillNo] in (select t2.[BillNo] from BILL_ENTERWAREHOUSE t2) and t1.[IsQuickNew]=1" },
            // Purchase orders with live lines due within the next days, or overdue by more than a
            // day; the delivery counters keep only orders fully received.
            { nameof(StatisticCountEntity.threedaysAllcount), string.Format(OrdersOf, ThreeDays, "") },
            { nameof(StatisticCountEntity.threedaysdeliverycount), string.Format(OrdersOf, ThreeDays, Delivered) },
            { nameof(StatisticCountEntity.beforetodayAllRemindcount), string.Format(OrdersOf, BeforeToday + " and IsIgnoreRemind=0", "") },
            { nameof(StatisticCountEntity.beforetodayAlldeliveryRemindcount), string.Format(OrdersOf, BeforeToday + " and IsIgnoreRemind=0", Delivered) },
            { nameof(StatisticCountEntity.beforetodayAllcount), string.Format(OrdersOf, BeforeToday, "") },
            { nameof(StatisticCountEntity.beforetodayAlldeliverycount), string.Format(OrdersOf, BeforeToday, Delivered) },
        };

        public long GetNum(string methodName)
        {
            // A name missing from NumSqls makes the dictionary indexer throw KeyNotFoundException;
            // a null scalar result becomes 0.
            return GetDataByScalar<long>(NumSqls[methodName]) ?? 0;
        }

        /// <summary>
        /// Start dates become the 1st of this month, deadlines the 16th, the contract end the 1st
        /// of the same month next year; each demo order gets its own delivery day.
        /// </summary>
        public void UpdateBillTime()
        {
            // The clock is read once, so every date written in one call falls in the same month
            // and year.
            var now = DateTime.Now;
            // Day 28 is the latest day used here or in orderDays, and every month has a day 28, so
            // the DateTime constructors never get an invalid day. The strings are wrapped in
            // datetime() in the SQL, which stores midnight of that day.
            var p = new
            {
                dateStart = new DateTime(now.Year, now.Month, 1).ToString("yyyy-MM-dd"),
                dateEnd = new DateTime(now.Year, now.Month, 16).ToString("yyyy-MM-dd"),
                dateExpect = new DateTime(now.Year, now.Month, 28).ToString("yyyy-MM-dd"),
                dateNextYear = new DateTime(now.Year + 1, now.Month, 1).ToString("yyyy-MM-dd"),
            };
            // Each statement changes only rows with isDemo=1 and takes the same parameter object
            // p.
            var sqls = new List<string>
            {
                "update BILL_CONTRACT set ContractDate=datetime(@dateStart),ContractStartDate=datetime(@dateStart),ContractEndDate=datetime(@dateNextYear) where isDemo=1 ",
                "update BILL_ENTERWAREHOUSE set EnterDate=datetime(@dateStart) where isDemo=1 ",
                "update BILL_INQUIRE set InquireDate=datetime(@dateStart),QuoteDeadlineDate=datetime(@dateEnd),ExpectDeliveryDate=datetime(@dateExpect) where isDemo=1 ",
                "update BILL_OUTWAREHOUSE set OutDate=datetime(@dateStart) where isDemo=1 ",
                "update BILL_PAYMENTRECORD set PaymentDate=datetime(@dateStart) where isDemo=1 ",
                "update BILL_PURCHASE_REQUISITION set PurchaseRequisitionDate=datetime(@dateStart),DeliveryDeadlineDate=datetime(@dateEnd) where isDemo=1 ",
                "update BILL_QUOTE set QuoteDate=datetime(@dateStart),PriceExpiryDate=datetime(@dateEnd) where isDemo=1 ",
                "update BILL_RECEIVER set ReceiverDate=datetime(@dateStart) where isDemo=1 ",
                "update BILL_RETURNED set ReturnedDate=datetime(@dateStart) where isDemo=1 ",
            };
            // The demo orders' deadlines are spread over the month, so the due-soon and overdue
            // counters show a mix on the demo data.
            var orderDays = new Dictionary<string, int>
            {
                { "DD-20140919-0002", 19 }, { "DD-20140919-0001", 19 }, { "DD-20140918-0008", 28 },
                { "DD-20140918-0007", 22 }, { "DD-20140918-0006", 28 }, { "DD-20140918-0005", 27 },
                { "DD-20140918-0004", 24 }, { "DD-20140918-0003", 21 }, { "DD-20140918-0002", 18 },
                { "DD-20140918-0001", 15 }, { "DD-20140917-0004", 12 }, { "DD-20140917-0003", 9 },
                { "DD-20140917-0002", 6 }, { "DD-20140917-0001", 3 },
            };
            // Complete is reached only after every update has run, so an exception in any Execute
            // leaves Complete uncalled for the whole batch.
            using (var unitOfWork = new UnitOfWork())
            {
                foreach (var sql in sqls)
                {
                    Execute(sql, p);
                }
                // Each order is matched by BillNo and isDemo=1; a key with no such row updates
                // nothing. Suppose today is day 10 at noon. Day 12 gives a deadline where
                // deadline+1 day minus now is 13-10.5=2.5, which falls in ThreeDays' range of 0 to
                // 4. Day 3 gives 3-10.5=-7.5, which is below -1 and falls in BeforeToday.
                foreach (var order in orderDays)
                {
                    Execute("update BILL_PURCHASE_ORDER set PurchaseOrderDate=datetime(@dateStart),DeliveryDeadlineDate=datetime(@deadline) where BillNo=@billNo and isDemo=1 ",
                        new { p.dateStart, deadline = new DateTime(now.Year, now.Month, order.Value).ToString("yyyy-MM-dd"), billNo = order.Key });
                }
                // Called last, after both loops, so the contract, inquiry and order date updates
                // finish together.
                unitOfWork.Complete();
            }
        }

        /// <summary>
        /// Demo data is offered while demo contracts exist and DemoDeleteFlagTable (made when the
        /// demo data is deleted) does not; a failing query means no.
        /// </summary>
        public bool IsDemoShow()
        {
            // Any failing query, for example one against a database without BILL_CONTRACT, ends up
            // in the catch below.
            try
            {
                // A row with a null AddedTime fails the comparison and does not count as an
                // existing demo contract. The case expression yields 1 or 0, and a null scalar
                // also compares as not greater than 0.
                return GetDataByScalar<long>(@"select case when 
	                                exists(select * from BILL_CONTRACT where IsDemo=1 and AddedTime<datetime('9999-12-31')) and not 
	                                exists (select * from sqlite_master where type='table' and name='DemoDeleteFlagTable')
                                then 1 else 0 end ") > 0;
            }
            catch (Exception)
            {
                // The exception is discarded and demo data is reported as not offered.
                return false;
            }
        }

        /// <summary>
        /// True when a live, non-demo product or supplier with Status -1 exists.
        /// </summary>
        public bool IsExistProdAndSupplier()
        {
            // Each subquery gives 0 or 1, so the sum runs from 0 to 2, and any value above 0 means
            // at least one of the two tables has such a row.
            return GetDataByScalar<long>(@"select (select case when exists(select * from PROD_INFO t1 where t1.[IsDeleted]=0 and t1.[Status]=-1 and t1.[IsDemo]=0) then 1 else 0 end)  +
(select case when exists(select * from SUPPLIER_INFO  t2 where t2.[IsDeleted]=0 and t2.[Status]=-1 and t2.[IsDemo]=0) then 1 else 0 end)") > 0;
        }

        /// <summary>
        /// Names of the live custom properties of a module (CustomPropType name); null is taken
        /// as an empty name.
        /// </summary>
        public IList<string> CustomProperties(string type)
        {
            // ToList runs the query before the method returns.
            return GetList<string>("select PropName from INFRA_CUSTOM_PROP_INFO where Module=@type and IsDeleted=0", new { type = type ?? string.Empty }).ToList();
        }

        /// <summary>
        /// Table and column names are written into the statement as given (they come from code,
        /// never from input); the values are parameters.
        /// </summary>
        public void ModifyPropertySql(string tableName, string propertyName, string oldValue, string newValue, bool isDeleted = true)
        {
            // isDeleted true adds no IsDeleted filter, so soft-deleted rows are changed too; false
            // limits the update to rows with IsDeleted=0. For example, ("SUPPLIER_INFO", "City",
            // a, b, false) gives "update [SUPPLIER_INFO] set [City]=@newValue where
            // [City]=@oldValue and IsDeleted=0".
            Execute(string.Format("update [{0}] set [{1}]=@newValue where [{1}]=@oldValue{2}", tableName, propertyName, isDeleted ? "" : " and IsDeleted=0"),
                new { oldValue, newValue });
        }

        public bool CanDelete(string tableName, string propertyName, string value, bool isDeleted = true)
        {
            // The isDeleted flag works the same way as in ModifyPropertySql. The method returns
            // true only when the count is exactly 0; a null scalar result does not equal 0, so it
            // gives false.
            return GetDataByScalar<long>(string.Format("select count(*) from [{0}] where [{1}]=@value{2}", tableName, propertyName, isDeleted ? "" : " and IsDeleted=0"),
                new { value }) == 0;
        }
    }
}
