using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository.Interface;

namespace Quabevo.Data.Repository.Home
{
    public class TodoInfoRepository : Respository<TodoInfo>, ITodoInfoRepository
    {
        /// <summary>
        /// 快速刷新代办事项(原功能)
        /// </summary>
        public void RefreshTodoInfoList(DateTime? CheckDate, long? daysnum)
        {
            var builder = new StringBuilder();
            // One timestamp is shared by every insert in this run. Its format is one that SQLite's
            // datetime() parses.
            string time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // The insert skips keys that already have a live row of the same type. Reminders that
            // persist therefore keep their original AddedTime and IsIgnoreRemind. A reminder is
            // only created fresh after its condition has cleared and come back.
            builder.AppendLine(string.Format(@"--删除当前库存高于库存上线的提醒
DELETE FROM TODOLIST_INFO where BillKey not in (select FK_PROD_NO from  BILL_WAREHOUSE_INFO where IsDeleted=0 and ifnull(NowQuantity,0.0)>UpperQuantity)
AND BillType='overUpperQuantity';
--插入新增的高于库存上线的提醒
INSERT INTO TODOLIST_INFO(BillKey,BillType,IsIgnoreRemind,IsDeleted,AddedTime,UpdatedTime)
select FK_PROD_NO,'overUpperQuantity',0,0,datetime('{0}'),datetime('{0}') 
from  BILL_WAREHOUSE_INFO where IsDeleted=0 and ifnull(NowQuantity,0)>UpperQuantity 
and FK_PROD_NO not in (select BillKey from TODOLIST_INFO where BillType='overUpperQuantity' and isdeleted=0);", time));

            // A null lower limit is treated as 0.0, so a product with no limit and zero stock is
            // not flagged, because 0 < 0 is false.
            builder.AppendLine(string.Format(@"--删除当前库存低库存下限的提醒
DELETE FROM TODOLIST_INFO where BillKey not in (select FK_PROD_NO from  BILL_WAREHOUSE_INFO where IsDeleted=0 and ifnull(NowQuantity,0.0)<ifnull(LowerQuantity,0.0)) 
AND BillType='underLowerQuantity';
--插入新增的存低库存下限的提醒
INSERT INTO TODOLIST_INFO(BillKey,BillType,IsIgnoreRemind,IsDeleted,AddedTime,UpdatedTime)
select FK_PROD_NO,'underLowerQuantity',0,0,datetime('{0}'),datetime('{0}') 
from  BILL_WAREHOUSE_INFO where IsDeleted=0 and ifnull(NowQuantity,0)<ifnull(lowerQuantity,0)
and FK_PROD_NO not in (select BillKey from TODOLIST_INFO where BillType='underLowerQuantity' and isdeleted=0);
", time));

            // The stocktaking reminder is kept only when CheckDate falls on today, compared by
            // date text. A null or different CheckDate takes the else branch, which removes every
            // checkWarehouse row.
            if (CheckDate != null && CheckDate.Value.ToString("yyyy-MM-dd") == DateTime.Now.ToString("yyyy-MM-dd"))
            {
                // Removes reminders keyed to other days. It also removes today's reminder once a
                // live BILL_CHECK_INFO row is dated in [today, today +1 day).
                builder.AppendLine(string.Format(@"
DELETE FROM TODOLIST_INFO where BillType='checkWarehouse' 
and (BillKey<>'{0}' Or (BillKey='{0}' and EXISTS (
  select * from BILL_CHECK_INFO where CheckDate>=date('{0}') and CheckDate<date('{0}','+1 day') and IsDeleted=0
  )));",DateTime.Now.ToString("yyyy-MM-dd")));

                // A SELECT with no FROM yields a single row. Today's reminder is inserted only if
                // none exists yet and no stocktaking has been recorded today.
                builder.AppendLine(string.Format(@"INSERT INTO TODOLIST_INFO(BillKey,BillType,IsIgnoreRemind,IsDeleted,AddedTime,UpdatedTime)
select distinct '{0}','checkWarehouse',0,0,datetime('{1}'),datetime('{1}') 
where not EXISTS(select * from TODOLIST_INFO where BillType='checkWarehouse' and BillKey='{0}' and IsDeleted=0) and not EXISTS (select * from BILL_CHECK_INFO where CheckDate>=date('{0}') and CheckDate<date('{0}','+1 day') and IsDeleted=0 )  ;", DateTime.Now.ToString("yyyy-MM-dd"), time));
            }
            else
            {
                builder.AppendLine(string.Format(@"DELETE FROM TODOLIST_INFO where  BillType='checkWarehouse';"));
            }
            // Quantities are summed per order and per product with total(), which gives 0.0 for
            // nulls. An order counts as overdue if any product is still short and its deadline is
            // before today. Example: product A ordered 10 and received 6 makes 10 > 6, so the
            // order is kept or inserted.
            builder.AppendLine(string.Format(@"
DELETE FROM TODOLIST_INFO where BillKey not in 
(
	select DISTINCT a.BillNo from 
	(
		select a.BillNo,b.FK_PROD_NO,total(b.Quantity) orderQty,total(b.ReceiverQuantity) reQty from BILL_PURCHASE_ORDER a
		inner join BILL_PROD_INFO_OF_PURCHASE_ORDER b on a.BillNo=b.FK_BILL_NO and b.IsDeleted=0
		where a.IsDeleted=0 and a.DeliveryDeadlineDate<date('{1}')
		group by a.BillNo,b.FK_PROD_NO
	) a
	where  a.orderQty>a.reQty
) 
AND BillType='{2}';

INSERT INTO TODOLIST_INFO(BillKey,BillType,IsIgnoreRemind,IsDeleted,AddedTime,UpdatedTime)
select DISTINCT a.BillNo,'{2}',0,0,datetime('{0}'),datetime('{0}') from 
(
	select a.BillNo,b.FK_PROD_NO,total(b.Quantity) orderQty,total(b.ReceiverQuantity) reQty from BILL_PURCHASE_ORDER a
	inner join BILL_PROD_INFO_OF_PURCHASE_ORDER b on a.BillNo=b.FK_BILL_NO and b.IsDeleted=0
	where a.IsDeleted=0 and a.DeliveryDeadlineDate<date('{1}')
	group by a.BillNo,b.FK_PROD_NO
) a
where  a.orderQty>a.reQty
and a.BillNo not in (select BillKey from TODOLIST_INFO where BillType='{2}' and isdeleted=0);",
                                           time, DateTime.Now.ToString("yyyy-MM-dd"), "HasDeliveryDeadline"));

            // Covers orders due from today up to, but not including, today plus daysnum, which
            // defaults to 3. With 3, the deadlines included are today and the next two days.
            // Orders already overdue fall under HasDeliveryDeadline instead.
            builder.AppendLine(string.Format(@"
DELETE FROM TODOLIST_INFO where BillKey not in 
(
	select DISTINCT a.BillNo from 
	(
		select a.BillNo,b.FK_PROD_NO,total(b.Quantity) orderQty,total(b.ReceiverQuantity) reQty from BILL_PURCHASE_ORDER a
		inner join BILL_PROD_INFO_OF_PURCHASE_ORDER b on a.BillNo=b.FK_BILL_NO and b.IsDeleted=0
		where a.IsDeleted=0 and a.DeliveryDeadlineDate>= date('{3}') and a.DeliveryDeadlineDate<date('{1}')
		group by a.BillNo,b.FK_PROD_NO
	) a
	where  a.orderQty>a.reQty
) 
AND BillType='{2}';

INSERT INTO TODOLIST_INFO(BillKey,BillType,IsIgnoreRemind,IsDeleted,AddedTime,UpdatedTime)
select DISTINCT a.BillNo,'{2}',0,0,datetime('{0}'),datetime('{0}') from 
(
	select a.BillNo,b.FK_PROD_NO,total(b.Quantity) orderQty,total(b.ReceiverQuantity) reQty from BILL_PURCHASE_ORDER a
	inner join BILL_PROD_INFO_OF_PURCHASE_ORDER b on a.BillNo=b.FK_BILL_NO and b.IsDeleted=0
	where a.IsDeleted=0 and  a.DeliveryDeadlineDate>= date('{3}') and a.DeliveryDeadlineDate<date('{1}')
	group by a.BillNo,b.FK_PROD_NO
) a
where  a.orderQty>a.reQty
and a.BillNo not in (select BillKey from TODOLIST_INFO where BillType='{2}' and isdeleted=0);",
                                            time, DateTime.Now.AddDays(daysnum ?? 3).ToString("yyyy-MM-dd"), "WillDeliveryDeadline",DateTime.Now.ToString("yyyy-MM-dd")));

            Execute(builder.ToString());
        }

        public IList<TodoInfo> GetViewList()
        {
            return GetList("select * from TODOLIST_INFO where isdeleted=0").ToList();
        }

        /// <summary>
        /// A null scalar is reported as 0.
        /// </summary>
        public long GetMaxCount()
        {
            var count = GetDataByScalar<long>("select count(*) from TODOLIST_INFO where isdeleted=0");
            return count ?? 0;
        }

        /// <summary>
        /// Reloads the row by the item's Id only. Deleted rows are included, and the result is null
        /// if the row is gone.
        /// </summary>
        public TodoInfo GetMirror(TodoInfo item, bool IsRelatedDataInclude = true)
        {
            return GetList("select * from TODOLIST_INFO where ID=@ID", new { item.Id }).FirstOrDefault();
        }

        /// <summary>
        /// The flag survives later refreshes, because those never reinsert an existing live row.
        /// </summary>
        public void IgnoreRemind(TodoInfo info)
        {
            info.IsIgnoreRemind = true;
            Modify(info);
        }
    }
}
