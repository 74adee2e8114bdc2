/*
 * Serves counts and demo-data upkeep through raw SQLite SQL on the repository session. Each count
 * property runs a new count query every time it is read, with no caching, and most of them skip
 * rows flagged IsDeleted or IsDemo. The reminder counts group purchase-order lines by bill to
 * count orders near or past their delivery deadline. IsDemoShow, DeleteDemoData and UpdateBillTime
 * share the IsDemo flag and a DemoDeleteFlagTable marker: deletion creates the marker, and once it
 * exists IsDemoShow reports false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Module.Interface.Infrastructure.Repositories;
using Quabevo.Module.Repository.Interface;

namespace Quabevo.Module.Infrastructure.Repositories
{
    public class StatisticCountRepository : ModuleRepository,IStatisticCountRepository
    {
        #region IStatisticCountRepository 成员

        /// <summary>
        /// Each read issues a fresh query. IsDemo!=1 also drops rows whose IsDemo is NULL, because
        /// a comparison with NULL is not true in SQL.
        /// </summary>
        public long InfraInfoNum
        {
            get
            {
                return CreateSQLQuery(@"select count(*) from INFRA_OUR_INFO where IsDeleted = 0 and IsDemo!=1").UniqueResult<long>();
            }
        }

        public long ProdNum
        {
            get
            {
                return CreateSQLQuery(@"select count(*) from PROD_INFO where IsDeleted = 0 and IsDemo!=1").UniqueResult<long>();
            }
        }

        /// <summary>
        /// Levels 1, 2 and 3 are counted by three separate properties, and each one is a full
        /// query.
        /// </summary>
        public long ProdCategoryFirstNum
        {
            get
            {
                return CreateSQLQuery(@"select count(*) from PROD_CATEGORY_INFO where Level = 1 and IsDeleted = 0 and IsDemo!=1").UniqueResult<long>();
            }
        }

        public long ProdCategorySecondNum
        {
            get
            {
                return CreateSQLQuery(@"select count(*) from PROD_CATEGORY_INFO where Level = 2 and IsDeleted = 0 and IsDemo!=1").UniqueResult<long>();
            }
        }

        public long ProdCategoryThirdNum
        {
            get
            {
                return CreateSQLQuery(@"select count(*) from PROD_CATEGORY_INFO where Level = 3 and IsDeleted = 0 and IsDemo!=1").UniqueResult<long>();
            }
        }

        public long SupplierNum
        {
            get
            {
                return CreateSQLQuery(@"select count(*) from SUPPLIER_INFO where IsDeleted = 0 and IsDemo!=1").UniqueResult<long>();
            }
        }

        public long SupplierGroupNumodNum
        {
            get
            {
                return CreateSQLQuery(@"select count(*) from SUPPLIER_GROUP_INFO where IsDeleted = 0 and IsDemo!=1").UniqueResult<long>();
            }
        }

        /// <summary>
        /// Counts product lines, not contracts: a BILL_PROD_INFO row counts when its FK_BILL_NO is
        /// a contract that is neither deleted nor demo. Only the parent bill is filtered, and the
        /// lines' own IsDeleted is not checked. The five properties below follow the same pattern
        /// for other bill tables.
        /// </summary>
        public long ContractProdNum
        {
            get
            {
                return CreateSQLQuery(@"select count(*) from BILL_PROD_INFO where FK_BILL_NO in ( select BillNo from BILL_CONTRACT where  IsDeleted = 0 and IsDemo!=1)").UniqueResult<long>();

            }
        }

        public long PurchaseRequisitionProdNum
        {
            get
            {
                return CreateSQLQuery(@"select count(*) from BILL_PROD_INFO where FK_BILL_NO in ( select BillNo from BILL_PURCHASE_REQUISITION where  IsDeleted = 0 and IsDemo!=1)").UniqueResult<long>();
            }
        }

        public long InquireProdNum
        {
            get
            {
                return CreateSQLQuery(@"select count(*) from BILL_PROD_INFO where FK_BILL_NO in ( select BillNo from BILL_INQUIRE where  IsDeleted = 0 and IsDemo!=1)").UniqueResult<long>();
            }
        }

        public long QuoteProdNum
        {
            get
            {
                return CreateSQLQuery(@"select count(*) from BILL_PROD_INFO where FK_BILL_NO in ( select BillNo from BILL_QUOTE where  IsDeleted = 0 and IsDemo!=1)").UniqueResult<long>();
            }
        }

        public long PurchaseOrderProdNum
        {
            get
            {
                return CreateSQLQuery(@"select count(*) from BILL_PROD_INFO where FK_BILL_NO in ( select BillNo from BILL_PURCHASE_ORDER where  IsDeleted = 0 and IsDemo!=1)").UniqueResult<long>();
            }
        }

        public long ReceivedProdNum
        {
            get
            {
                return CreateSQLQuery(@"select count(*) from BILL_PROD_INFO where FK_BILL_NO in ( select BillNo from BILL_RECEIVER where  IsDeleted = 0 and IsDemo!=1)").UniqueResult<long>();
            }
        }

        public long ReturnedProdNum
        {
            get
            {
                return CreateSQLQuery(@"select count(*) from BILL_PROD_INFO where FK_BILL_NO in ( select BillNo from BILL_RETURNED where  IsDeleted = 0 and IsDemo!=1)").UniqueResult<long>();
            }
        }

        /// <summary>
        /// Counts one row per bill header. Every bill-count property down to OutWarehouseNum
        /// applies the same IsDeleted = 0 and IsDemo!=1 filter to its own table.
        /// </summary>
        public long ContractNum
        {
            get
            {
                return CreateSQLQuery(@"select count(*) from BILL_CONTRACT where IsDeleted = 0 and IsDemo!=1").UniqueResult<long>();
            }
        }

        public long PurchaseRequisitionNum
        {
            get
            {
                return CreateSQLQuery(@"select count(*) from BILL_PURCHASE_REQUISITION where IsDeleted = 0 and IsDemo!=1").UniqueResult<long>();
            }
        }

        public long InquireNum
        {
            get
            {
                return CreateSQLQuery(@"select count(*) from BILL_INQUIRE where IsDeleted = 0 and IsDemo!=1").UniqueResult<long>();
            }
        }

        public long QuoteNum
        {
            get
            {
                return CreateSQLQuery(@"select count(*) from BILL_QUOTE where IsDeleted = 0 and IsDemo!=1").UniqueResult<long>();
            }
        }

        public long PurchaseOrderNum
        {
            get
            {
                return CreateSQLQuery(@"select count(*) from BILL_PURCHASE_ORDER where IsDeleted = 0 and IsDemo!=1").UniqueResult<long>();
            }
        }

        public long ReceivedNum
        {
            get
            {
                return CreateSQLQuery(@"select count(*) from BILL_RECEIVER where IsDeleted = 0 and IsDemo!=1").UniqueResult<long>();
            }
        }

        public long ReturnedNum
        {
            get
            {
                return CreateSQLQuery(@"select count(*) from BILL_RETURNED where IsDeleted = 0 and IsDemo!=1").UniqueResult<long>();
            }
        }

        public long PaymentRecordNum
        {
            get
            {
                return CreateSQLQuery(@"select count(*) from BILL_PAYMENTRECORD where IsDeleted = 0 and IsDemo!=1").UniqueResult<long>();
            }
        }

        public long EnterWarehouseNum
        {
            get
            {
                return CreateSQLQuery(@"select count(*) from BILL_ENTERWAREHOUSE where IsDeleted = 0 and IsDemo!=1").UniqueResult<long>();
            }
        }

        public long OutWarehouseNum
        {
            get
            {
                return CreateSQLQuery(@"select count(*) from BILL_OUTWAREHOUSE where IsDeleted = 0 and IsDemo!=1").UniqueResult<long>();
            }
        }

        #region 日程安排数目统计
        /// <summary>
        /// Unlike the other counts, only IsDeleted is checked here, so demo schedule rows are
        /// included.
        /// </summary>
        public long ScheduleInfoNum
        {
            get
            {
                return CreateSQLQuery(@"select count(*) from SCHEDULE_INFO where IsDeleted = 0 ").UniqueResult<long>();
            }
        }

        /// <summary>
        /// Counts receivers created with IsQuickNew=1 from a purchase order. The purchase order
        /// only has to exist in BILL_PURCHASE_ORDER, and neither side is filtered on IsDeleted or
        /// IsDemo. The three properties below repeat this for other source and target bills.
        /// </summary>
        public long PurchaseOrderToReceiverNum
        {
            get
            {
                return CreateSQLQuery(@"select count(*) from BILL_RECEIVER t1 where t1.[FK_PURCHASE_ORDER_BILL_NO] in (select t2.[BillNo] from BILL_PURCHASE_ORDER t2) and t1.[IsQuickNew]=1").UniqueResult<long>();
            }
        }

        public long PurchaseOrderToEnterWarehouseNum
        {
            get
            {
                return CreateSQLQuery(@"select count(*) from BILL_ENTERWAREHOUSE t1 where t1.[FK_PURCHASE_ORDER_BILL_NO] in (select t2.[BillNo] from BILL_PURCHASE_ORDER t2) and t1.[IsQuickNew]=1").UniqueResult<long>();
            }
        }

        public long ReceiverToEnterWarehouseNum
        {
            get
            {
                return CreateSQLQuery(@"select count(*) from BILL_ENTERWAREHOUSE t1 where t1.[FK_RECEIVER_BILL_NO] in (select t2.[BillNo] from BILL_RECEIVER t2) and t1.[IsQuickNew]=1").UniqueResult<long>();
            }
        }

        public long EnterToOutWarehouseNum
        {
            get
            {
                return CreateSQLQuery(@"select count(*) from BILL_OUTWAREHOUSE t1 where t1.[EnterWarehouseBillNo] in (select t2.[BillNo] from BILL_ENTERWAREHOUSE t2) and t1.[IsQuickNew]=1").UniqueResult<long>();
            }
        }
        #region 工作日程--预计到货
        /// <summary>
        /// Counts purchase orders, not lines. The group by FK_BILL_NO yields one row per order that
        /// has at least one non-deleted line, and the outer count counts those rows. An order
        /// qualifies when (deadline + 1 day) − now lies strictly between 0 and 4 days, where now is
        /// local time cut to the minute. Example with now at noon on day D: a deadline of D gives
        /// 0.5 and counts, D+3 gives 3.5 and counts, D+4 gives 4.5 and does not, and D−1 gives −0.5
        /// and does not.
        /// </summary>
        public long threedaysAllcount
        {
            get
            {
                return CreateSQLQuery(@"select count(*) from
(
select FK_BILL_NO as cnt from  BILL_PROD_INFO  as t1 left join BILL_PROD_INFO_OF_PURCHASE_ORDER as t2 on t1.ID=t2.ID  where t1.IsDeleted=0 and  FK_BILL_NO in 
(
select BillNo from BILL_PURCHASE_ORDER where ((julianday( datetime(DeliveryDeadlineDate,'+1 day') )- julianday

(strftime('%Y-%m-%d %H:%M',datetime('now','localtime')))))>0 and ((julianday( datetime(DeliveryDeadlineDate,'+1 

day') )- julianday(strftime('%Y-%m-%d %H:%M',datetime('now','localtime')))))<4 and IsDeleted=0 
) group by FK_BILL_NO 
) t").UniqueResult<long>();
            }
        }
        /// <summary>
        /// Takes the same orders as threedaysAllcount and keeps one only when the having clause
        /// holds: either DeliveryCompletedQuantity is not null, or the summed ordered Quantity is
        /// at most the summed ReceiverQuantity. The left join leaves ReceiverQuantity NULL for
        /// lines with no matching row. SUM skips NULLs and is NULL when all are, which fails the
        /// comparison. Example: lines of 5 and 3 received as 5 and 3 give 8 ≤ 8 and count; received
        /// as 5 and nothing, they give 8 ≤ 5 and do not.
        /// </summary>
        public long threedaysdeliverycount
        {
            get
            {
                return CreateSQLQuery(@"select count(*) from
(
select FK_BILL_NO as cnt from  BILL_PROD_INFO  as t1 left join BILL_PROD_INFO_OF_PURCHASE_ORDER as t2 on t1.ID=t2.ID  where t1.IsDeleted=0 and  FK_BILL_NO in 
(
select BillNo from BILL_PURCHASE_ORDER where ((julianday( datetime(DeliveryDeadlineDate,'+1 day') )- julianday

(strftime('%Y-%m-%d %H:%M',datetime('now','localtime')))))>0 and ((julianday( datetime(DeliveryDeadlineDate,'+1 

day') )- julianday(strftime('%Y-%m-%d %H:%M',datetime('now','localtime')))))<4 and IsDeleted=0 
) group by FK_BILL_NO having(DeliveryCompletedQuantity is not null or sum(t1.Quantity)<=sum(t2.ReceiverQuantity)  )
) t").UniqueResult<long>();
            }
        }

        /// <summary>
        /// Counts overdue orders: the deadline itself, with no +1 day, must be more than one day
        /// before now, and orders with IsIgnoreRemind set are left out. The result depends on the
        /// time of day. At noon on day D a deadline of D−1 gives −1.5 and counts, while at midnight
        /// of D it gives exactly −1 and does not.
        /// </summary>
        public long beforetodayAllRemindcount
        {
            get
            {
                return CreateSQLQuery(@"select count(*) from
(
select FK_BILL_NO as cnt from  BILL_PROD_INFO  as t1 left join BILL_PROD_INFO_OF_PURCHASE_ORDER as t2 on t1.ID=t2.ID  where t1.IsDeleted=0 and  FK_BILL_NO in 
(
select BillNo from BILL_PURCHASE_ORDER where ((julianday( datetime(DeliveryDeadlineDate) )- julianday(strftime('%Y-%m-%d %H:%M',datetime('now','localtime')))))<-1 and IsDeleted=0 and IsIgnoreRemind=0
) group by FK_BILL_NO 
) t").UniqueResult<long>();
            }
        }
        /// <summary>
        /// The delivered subset of beforetodayAllRemindcount, using the same having clause as
        /// threedaysdeliverycount.
        /// </summary>
        public long beforetodayAlldeliveryRemindcount
        {
            get
            {
                return CreateSQLQuery(@"select count(*) from
(
select FK_BILL_NO as cnt from  BILL_PROD_INFO  as t1 left join BILL_PROD_INFO_OF_PURCHASE_ORDER as t2 on t1.ID=t2.ID  where t1.IsDeleted=0 and  FK_BILL_NO in 
(
select BillNo from BILL_PURCHASE_ORDER where ((julianday( datetime(DeliveryDeadlineDate) )- julianday(strftime('%Y-%m-%d %H:%M',datetime('now','localtime')))))<-1 and IsDeleted=0 and IsIgnoreRemind=0
) group by FK_BILL_NO having(DeliveryCompletedQuantity is not null or sum(t1.Quantity)<=sum(t2.ReceiverQuantity)  )
) t").UniqueResult<long>();
            }
        }

        /// <summary>
        /// Works as beforetodayAllRemindcount but without the IsIgnoreRemind filter, so its set of
        /// orders contains that one and the count is never smaller.
        /// </summary>
        public long beforetodayAllcount
        {
            get
            {
                return CreateSQLQuery(@"select count(*) from
(
select FK_BILL_NO as cnt from  BILL_PROD_INFO  as t1 left join BILL_PROD_INFO_OF_PURCHASE_ORDER as t2 on t1.ID=t2.ID  where t1.IsDeleted=0 and  FK_BILL_NO in 
(
select BillNo from BILL_PURCHASE_ORDER where ((julianday( datetime(DeliveryDeadlineDate) )- julianday(strftime('%Y-%m-%d %H:%M',datetime('now','localtime')))))<-1 and IsDeleted=0
) group by FK_BILL_NO 
) t").UniqueResult<long>();
            }
        }

        /// <summary>
        /// The delivered subset of beforetodayAllcount, using the same having clause.
        /// </summary>
        public long beforetodayAlldeliverycount
        {
            get
            {
                return CreateSQLQuery(@"select count(*) from
(
select FK_BILL_NO as cnt from  BILL_PROD_INFO  as t1 left join BILL_PROD_INFO_OF_PURCHASE_ORDER as t2 on t1.ID=t2.ID  where t1.IsDeleted=0 and  FK_BILL_NO in 
(
select BillNo from BILL_PURCHASE_ORDER where ((julianday( datetime(DeliveryDeadlineDate) )- julianday(strftime('%Y-%m-%d %H:%M',datetime('now','localtime')))))<-1 and IsDeleted=0
) group by FK_BILL_NO having(DeliveryCompletedQuantity is not null or sum(t1.Quantity)<=sum(t2.ReceiverQuantity)  )
) t").UniqueResult<long>();
            }
        }

        #endregion
        #endregion
        /// <summary>
        /// Returns true only when at least one demo contract exists with AddedTime below the fixed
        /// bound and the DemoDeleteFlagTable marker is absent from sqlite_master. Any exception
        /// from the query is caught and reported as false, so a failing query reads as having no
        /// demo data to show.
        /// </summary>
        public bool IsDemoShow()
        {
            try
            {
                string demoIsExist =@"select case when 
	                                exists(select * from BILL_CONTRACT where IsDemo=1 and AddedTime<datetime('9999-12-31')) and not 
	                                exists (select * from sqlite_master where type='table' and name='DemoDeleteFlagTable')
                                then 1 else 0 end " ;
                var isExist = Session.CreateSQLQuery(demoIsExist).UniqueResult<long>();
                return isExist > 0;
            }
            catch(Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Soft-deletes demo rows by setting IsDeleted=1 where isDemo=1 in each listed table, then
        /// creates DemoDeleteFlagTable, all inside one BeginTransaction callback. The marker is
        /// what turns IsDemoShow to false, which is why it is created after the updates. The create
        /// statement has no IF NOT EXISTS, so SQLite raises an error when the marker is already
        /// there; the effect on the earlier updates depends on BeginTransaction.
        /// </summary>
        public void DeleteDemoData()
        {
            // Holds table names, not full statements. Each name is formatted into the update
            // below, where its trailing space does no harm.
            IList<string> sqls = new List<string>();
            sqls.Add(@"BILL_CONTRACT ");
            sqls.Add(@"BILL_ENTERWAREHOUSE ");
            sqls.Add(@"BILL_INQUIRE ");
            sqls.Add(@"BILL_OUTWAREHOUSE ");
            sqls.Add(@"BILL_PAYMENTRECORD ");
            sqls.Add(@"BILL_PURCHASE_ORDER ");
            sqls.Add(@"BILL_PURCHASE_REQUISITION ");
            sqls.Add(@"BILL_QUOTE ");
            sqls.Add(@"BILL_RECEIVER ");
            sqls.Add(@"BILL_RETURNED ");
            sqls.Add(@"BILL_WAREHOUSE_INFO ");
            sqls.Add(@"PROD_CATEGORY_INFO ");
            sqls.Add(@"PROD_INFO ");
            sqls.Add(@"SUPPLIER_CONTRACTER_INFO ");
            sqls.Add(@"SUPPLIER_GROUP_INFO ");
            sqls.Add(@"SUPPLIER_INFO ");
            sqls.Add(@"INFRA_EMPLOYEE");
            sqls.Add(@"INFRA_OUR_INFO");
            BeginTransaction(() =>
            {
                foreach (var sql in sqls)
                {
                    Session.CreateSQLQuery(string.Format("update {0} set IsDeleted=1 where isDemo=1 ",sql)).ExecuteUpdate();
                }
                Session.CreateSQLQuery("create table DemoDeleteFlagTable(Id integer primary key autoincrement);").ExecuteUpdate();
                _session.Flush();
            });
            
            
        }

        /// <summary>
        /// Moves demo bill dates into the current month: the start is day 1, the usual end is day
        /// 16, and the contract end is day 1 of the same month a year later. Example: running in
        /// month M of year Y sets ContractDate to Y-M-01, ContractEndDate to (Y+1)-M-01 and the
        /// inquiry ExpectDeliveryDate to day 28. No day above 28 is used here or in
        /// UpdatePurchaseOrderTime, so the DateTime constructor is valid in every month. All
        /// statements run in one BeginTransaction callback.
        /// </summary>
        public void UpdateBillTime()
        {
            var dateStart = ConvertDateTime(new DateTime(DateTime.Now.Year,DateTime.Now.Month,1));
            var dateEnd = ConvertDateTime(new DateTime(DateTime.Now.Year,DateTime.Now.Month,16));
            var sqls = new List<string>();
            sqls.Add(string.Format("update BILL_CONTRACT set ContractDate={0},ContractStartDate={0},ContractEndDate={1} where isDemo=1 ", dateStart, ConvertDateTime(new DateTime(DateTime.Now.Year + 1, DateTime.Now.Month, 1))));
            sqls.Add(string.Format("update BILL_ENTERWAREHOUSE set EnterDate={0} where isDemo=1 ", dateStart));
            sqls.Add(string.Format("update BILL_INQUIRE set InquireDate={0},QuoteDeadlineDate={1},ExpectDeliveryDate={2} where isDemo=1 ", dateStart, dateEnd, ConvertDateTime(new DateTime(DateTime.Now.Year, DateTime.Now.Month, 28))));
            sqls.Add(string.Format("update BILL_OUTWAREHOUSE set OutDate={0} where isDemo=1 ", dateStart));
            sqls.Add(string.Format("update BILL_PAYMENTRECORD set PaymentDate={0} where isDemo=1 ",dateStart));
            // Purchase orders get a separate deadline per bill rather than the shared end date.
            sqls.AddRange(UpdatePurchaseOrderTime(dateStart));
            sqls.Add(string.Format("update BILL_PURCHASE_REQUISITION set PurchaseRequisitionDate={0},DeliveryDeadlineDate={1} where isDemo=1 ", dateStart, dateEnd));
            sqls.Add(string.Format("update BILL_QUOTE set QuoteDate={0},PriceExpiryDate={1} where isDemo=1 ", dateStart, dateEnd));
            sqls.Add(string.Format("update BILL_RECEIVER set ReceiverDate={0} where isDemo=1 ", dateStart));
            sqls.Add(string.Format("update BILL_RETURNED set ReturnedDate={0} where isDemo=1 ", dateStart));
            BeginTransaction(() =>
            {
                foreach (var sql in sqls)
                {
                    Session.CreateSQLQuery(sql).ExecuteUpdate();
                }
                _session.Flush();
            });
        }

        /// <summary>
        /// Builds one update per fixed demo purchase-order number. The order date becomes day 1,
        /// and the deadline becomes a chosen day of the current month between 3 and 28. Because the
        /// deadlines are spread across the month, the reminder counts above see some orders as
        /// upcoming and some as overdue, depending on today's day. A number with no matching demo
        /// row updates nothing.
        /// </summary>
        private  IEnumerable<string> UpdatePurchaseOrderTime(string dateStart)
        {
            IList<string> sqls = new List<string>();
            sqls.Add(string.Format("update BILL_PURCHASE_ORDER set PurchaseOrderDate={0},DeliveryDeadlineDate={1} where BillNo='DD-20140919-0002' and isDemo=1 ", dateStart, ConvertDateTime(new DateTime(DateTime.Now.Year, DateTime.Now.Month, 19))));
            sqls.Add(string.Format("update BILL_PURCHASE_ORDER set PurchaseOrderDate={0},DeliveryDeadlineDate={1} where BillNo='DD-20140919-0001' and isDemo=1 ", dateStart, ConvertDateTime(new DateTime(DateTime.Now.Year, DateTime.Now.Month, 19))));
            sqls.Add(string.Format("update BILL_PURCHASE_ORDER set PurchaseOrderDate={0},DeliveryDeadlineDate={1} where BillNo='DD-20140918-0008' and isDemo=1 ", dateStart, ConvertDateTime(new DateTime(DateTime.Now.Year, DateTime.Now.Month, 28))));
            sqls.Add(string.Format("update BILL_PURCHASE_ORDER set PurchaseOrderDate={0},DeliveryDeadlineDate={1} where BillNo='DD-20140918-0007' and isDemo=1 ", dateStart, ConvertDateTime(new DateTime(DateTime.Now.Year, DateTime.Now.Month, 22))));
            sqls.Add(string.Format("update BILL_PURCHASE_ORDER set PurchaseOrderDate={0},DeliveryDeadlineDate={1} where BillNo='DD-20140918-0006' and isDemo=1 ", dateStart, ConvertDateTime(new DateTime(DateTime.Now.Year, DateTime.Now.Month, 28))));
            sqls.Add(string.Format("update BILL_PURCHASE_ORDER set PurchaseOrderDate={0},DeliveryDeadlineDate={1} where BillNo='DD-20140918-0005' and isDemo=1 ", dateStart, ConvertDateTime(new DateTime(DateTime.Now.Year, DateTime.Now.Month, 27))));
            sqls.Add(string.Format("update BILL_PURCHASE_ORDER set PurchaseOrderDate={0},DeliveryDeadlineDate={1} where BillNo='DD-20140918-0004' and isDemo=1 ", dateStart, ConvertDateTime(new DateTime(DateTime.Now.Year, DateTime.Now.Month, 24))));
            sqls.Add(string.Format("update BILL_PURCHASE_ORDER set PurchaseOrderDate={0},DeliveryDeadlineDate={1} where BillNo='DD-20140918-0003' and isDemo=1 ", dateStart, ConvertDateTime(new DateTime(DateTime.Now.Year, DateTime.Now.Month, 21))));
            sqls.Add(string.Format("update BILL_PURCHASE_ORDER set PurchaseOrderDate={0},DeliveryDeadlineDate={1} where BillNo='DD-20140918-0002' and isDemo=1 ", dateStart, ConvertDateTime(new DateTime(DateTime.Now.Year, DateTime.Now.Month, 18))));
            sqls.Add(string.Format("update BILL_PURCHASE_ORDER set PurchaseOrderDate={0},DeliveryDeadlineDate={1} where BillNo='DD-20140918-0001' and isDemo=1 ", dateStart, ConvertDateTime(new DateTime(DateTime.Now.Year, DateTime.Now.Month, 15))));
            sqls.Add(string.Format("update BILL_PURCHASE_ORDER set PurchaseOrderDate={0},DeliveryDeadlineDate={1} where BillNo='DD-20140917-0004' and isDemo=1 ", dateStart, ConvertDateTime(new DateTime(DateTime.Now.Year, DateTime.Now.Month, 12))));
            sqls.Add(string.Format("update BILL_PURCHASE_ORDER set PurchaseOrderDate={0},DeliveryDeadlineDate={1} where BillNo='DD-20140917-0003' and isDemo=1 ", dateStart, ConvertDateTime(new DateTime(DateTime.Now.Year, DateTime.Now.Month, 9))));
            sqls.Add(string.Format("update BILL_PURCHASE_ORDER set PurchaseOrderDate={0},DeliveryDeadlineDate={1} where BillNo='DD-20140917-0002' and isDemo=1 ", dateStart, ConvertDateTime(new DateTime(DateTime.Now.Year, DateTime.Now.Month, 6))));
            sqls.Add(string.Format("update BILL_PURCHASE_ORDER set PurchaseOrderDate={0},DeliveryDeadlineDate={1} where BillNo='DD-20140917-0001' and isDemo=1 ", dateStart, ConvertDateTime(new DateTime(DateTime.Now.Year, DateTime.Now.Month, 3))));
            return sqls;
        }

        /// <summary>
        /// Returns SQLite expression text rather than a quoted value, which is why callers splice
        /// it into SQL unquoted. Example: day 5 of month M in year Y yields datetime('Y-M-05'),
        /// with a four-digit year and a two-digit month, and the time part is dropped.
        /// </summary>
        private static string ConvertDateTime(DateTime time)
        {
            return "datetime('" + time.ToString("yyyy-MM-dd") + "')";
        }

        /// <summary>
        /// Adds two 0/1 existence flags, so the query yields 0, 1 or 2. The result is true when at
        /// least one non-deleted, non-demo product or supplier has Status = -1. Demo rows are
        /// excluded here with IsDemo=0, so rows with a NULL IsDemo are not matched either.
        /// </summary>
        public bool IsExistProdAndSupplier()
        {
            var query = Session.CreateSQLQuery(@"select (select case when exists(select * from PROD_INFO t1 where t1.[IsDeleted]=0 and t1.[Status]=-1 and t1.[IsDemo]=0) then 1 else 0 end)  +
(select case when exists(select * from SUPPLIER_INFO  t2 where t2.[IsDeleted]=0 and t2.[Status]=-1 and t2.[IsDemo]=0) then 1 else 0 end)");
            return query != null && query.UniqueResult<long>() > 0;
        }

        /// <summary>
        /// The type is bound as a parameter. A null type becomes an empty string and so matches
        /// only rows whose CustomInfoType is empty.
        /// </summary>
        public IList<string> CustomProperties(string type)
        {
            var sqlStr = "select PropName from INFRA_CUSTOM_PROP_INFO where CustomInfoType=:type";
            var query = Session.CreateSQLQuery(sqlStr);
            query.SetString("type", type ?? string.Empty);
            return query.List<string>();
        }

        /// <summary>
        /// Returns untyped rows of [ProdNo, stock]. The inner union adds each non-deleted line of a
        /// live warehouse-entry bill and subtracts each line of a live warehouse-out bill.
        /// OriginalQuantity from BILL_WAREHOUSE_INFO is then added, or 0 when that row is missing.
        /// Example: entries of 10 and 5, an out of 3 and an original quantity of 2 give 14.
        /// Products with no entry or out lines produce no row.
        /// </summary>
        public System.Collections.IList GetAllWarehouseInfos()
        {
            return Session.CreateSQLQuery(@"select a.ProdNo,sum(a.Quantity)+ifnull(b.OriginalQuantity,0)  from 
                                (
	                                SELECT a.ProdNo,a.Quantity FROM BILL_PROD_INFO a
	                                inner join BILL_ENTERWAREHOUSE b on  a.FK_BILL_NO=b.BillNo and b.IsDeleted=0 
	                                where a.IsDeleted=0
	                                union all 
	                                SELECT a.ProdNo,-a.Quantity FROM BILL_PROD_INFO a
	                                inner join BILL_OUTWAREHOUSE b on  a.FK_BILL_NO=b.BillNo and b.IsDeleted=0
	                                where a.IsDeleted=0
                                ) a 
                                LEFT JOIN BILL_WAREHOUSE_INFO B ON a.PRODNO=B.PRODNO
                                group by a.ProdNo").List();
        }
        #endregion
    }
}
