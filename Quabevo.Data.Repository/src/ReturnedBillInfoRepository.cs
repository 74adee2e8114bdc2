/*
 * Reads and writes returned bills in BILL_RETURNED. GetViewList loads undeleted bills joined to
 * their supplier and product lines, then folds the one-row-per-product result back into one bill
 * per Id with a ProdInfos list, sorted by BillNo. Other methods follow a bill's related bill
 * numbers, count user bills, fetch a scalar for today's bill numbering through SQLBuilder, and
 * pass inserts, updates and deletes to the base class.
 */
using System;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository.Base;
using System.Collections.Generic;
using Quabevo.Data.Entity.Returned;
using System.Linq;

namespace Quabevo.Data.Repository
{
    //退货单接口实现
    public class ReturnedBillInfoRepository : Respository<ReturnedBillInfo>, IReturnedBillInfoRepository, IRespository
    {
        /// <summary>
        /// Paging applies to bills before the joins, so a page holds at most resultsPerPage bills
        /// even when each expands to several product rows; page is zero-based, so page 2 with 1000
        /// per page skips 2000 bills.
        /// </summary>
        public IEnumerable<ReturnedBillInfo> GetViewList(bool ispage = false, int page = 0, int resultsPerPage = 1000)
        {
            List<ReturnedBillInfo> returnedBillInfos = null;
            // In both branches the inner join drops bills whose supplier is missing, deleted or
            // has a status other than -1.
            if (ispage)
            {
                int startValue = page * resultsPerPage;
                returnedBillInfos = this.GetList(@"
            SELECT   t1.*,
                     s.[suppliercustomno],
                     p.[prodcustomno],
                     p.[prodname]
            FROM     (select * from bill_returned where isdeleted = 0 ORDER BY BillNo desc LIMIT @startValue, @resultsPerPage )t1
                     INNER JOIN supplier_info s
                       ON s.[supplierno] = t1.[fk_supplier_no]
                          AND s.[isdeleted] = 0
                          AND s.[status] = -1
                     LEFT JOIN bill_prod_info p
                       ON p.[prod_type] = 'ProdInfoOfReturnedBillInfo'
                          AND p.[fk_bill_no] = t1.[billno]
                          AND p.[isdeleted] = 0 ", new { startValue, resultsPerPage }).ToList();
            }
            else
            {
                returnedBillInfos = this.GetList(@"
            SELECT   t1.*,
                     s.[suppliercustomno],
                     p.[prodcustomno],
                     p.[prodname]
            FROM     bill_returned t1
                     INNER JOIN supplier_info s
                       ON s.[supplierno] = t1.[fk_supplier_no]
                          AND s.[isdeleted] = 0
                          AND s.[status] = -1
                     LEFT JOIN bill_prod_info p
                       ON p.[prod_type] = 'ProdInfoOfReturnedBillInfo'
                          AND p.[fk_bill_no] = t1.[billno]
                          AND p.[isdeleted] = 0
            WHERE    t1.[isdeleted] = 0 ").ToList();
            }
            // Each joined row is a full bill plus one product; the first row seen for an Id
            // becomes the bill kept, and every row for that Id adds one product entry from its
            // ProdName and ProdCustomNo.
            Dictionary<long, ReturnedBillInfo> dict = new Dictionary<long, ReturnedBillInfo>();
            foreach (var item in returnedBillInfos)
            {
                var bill = item;
                if (null != bill && bill.Id > 0)
                {
                    if (!dict.ContainsKey(bill.Id))
                    {
                        dict.Add(bill.Id, bill);
                    }
                    if (dict[bill.Id].ProdInfos == null)
                    {
                        dict[bill.Id].ProdInfos = new List<ProdInfoOfReturnedBillInfo>();
                    }
                    var prods = dict[bill.Id].ProdInfos;
                    // A bill with no product lines still gets one entry here, holding the nulls
                    // from the left join.
                    prods.Add(new ProdInfoOfReturnedBillInfo() { ProdName = bill.ProdName, ProdCustomNo = bill.ProdCustomNo });
                }
            }
            // Sorted ascending by BillNo, so a page fetched newest first comes back in ascending
            // order.
            returnedBillInfos = dict.Values.OrderBy(bill => bill.BillNo).ToList();
            return returnedBillInfos;
        }

        /// <summary>
        /// The bill chain of a returned bill: 7 is this bill, 5 the receiver bill it returns goods
        /// of, 4 that receiver's purchase order; missing links give no row.
        /// </summary>
        public List<LightBillInfo> GetLightBillInfo(string billNo)
        {
            return GetList<LightBillInfo>(
                @"select BillNo as BillNO,7 as BillType from  BILL_RETURNED  where BillNo=@BillNO and IsDeleted=0
union all
select FK_RECEIVER_BILL_NO as BillNO,5 as BillType from  BILL_RETURNED  where BillNo=@BillNO and IsDeleted=0 and FK_RECEIVER_BILL_NO is not null
union all
select t2.FK_PURCHASE_ORDER_BILL_NO as BillNO,4 as BillType from  BILL_RETURNED t1 join BILL_RECEIVER t2 on t1.FK_RECEIVER_BILL_NO=t2.BillNo
where t1.BillNo=@BillNO and t1.IsDeleted=0 and t2.IsDeleted=0 and t2.FK_PURCHASE_ORDER_BILL_NO is not null", new { BillNO = billNo }).ToList();
        }

        //获取退货单最大号
        public long? GetMaxCount()
        {
            // Today's date as yyyyMMdd is passed as curDate to the SQL that SQLBuilder builds.
            string newBillNo = DateTime.Now.ToString("yyyyMMdd");
            return GetDataByScalar<long>(SQLBuilder.GetMaxCountSQL("BILL_RETURNED", "BILLNO"), new { curDate = newBillNo });
        }

        /// <summary>
        /// Undeleted bills whose IsDemo is not set; a null IsDemo counts as user data.
        /// </summary>
        public int GetRowUserDataCount()
        {
            // A null scalar becomes 0, and the count is read as long and then cast to int.
            return (int)(GetDataByScalar<long>("select count(*) from BILL_RETURNED where IsDeleted=0 and ifnull(IsDemo,0)=0") ?? 0);
        }

        //添加退货单
        public object InsertReturnedBillInfo(ReturnedBillInfo returnedBillInfo)
        {
            return this.Add(returnedBillInfo);
        }

        //更新退货单
        public void UpdateReturnedBillInfo(ReturnedBillInfo returnedBillInfo)
        {
            this.Modify(returnedBillInfo);
        }

        //删除退货单
        public void DeleteReturnedBillInfo(ReturnedBillInfo returnedBillInfo)
        {
            this.Remove(returnedBillInfo);
        }
    }
}
