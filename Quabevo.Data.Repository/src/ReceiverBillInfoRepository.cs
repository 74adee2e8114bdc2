/*
 * Reads and writes receiving bills (BILL_RECEIVER) on top of the Respository base class. Its Add,
 * Modify, Remove, GetList and GetDataByScalar helpers carry the entity writes and the SQLite-style
 * queries. GetViewList joins each bill to its supplier and product rows and then folds the joined
 * rows back into one bill per Id. GetLightBillInfo walks from a receiving bill to related bills
 * through its purchase order. The count and amount queries skip soft-deleted rows (IsDeleted=0),
 * and some of them can also leave out demo rows.
 */
using System.Collections.Generic;
using System.Data;
using Quabevo.Core.DapperWrapper;
using Quabevo.Core.Common.Helpers;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository.Base;
using System;
using System.Linq;

namespace Quabevo.Data.Repository
{
    /// <summary>
    /// Besides implementing IReceiverBillInfoRepository, this class adds product-name search, a
    /// plain list, lookup by ID and a count.
    /// </summary>
    public class ReceiverBillInfoRepository : Respository<ReceiverBillInfo>,
        IReceiverBillInfoRepository
    {
        public ReceiverBillInfoRepository()
        {
        }

        public IEnumerable<ReceiverBillInfo> GetViewList(bool ispage = false, int page = 0, int resultsPerPage = 1000)
        {
            List<ReceiverBillInfo> bills = null;
            if (ispage)
            {
                // The offset is zero-based. For example, page 1 with 50 rows per page starts at
                // row 50, so that page covers rows 50–99 of the BillNo-descending order.
                int startValue = page * resultsPerPage;
                // The page is taken from bills before the joins. The inner join to bill_prod_info
                // then drops any bill on the page that has no undeleted product row. Both branches
                // keep only suppliers that are undeleted and have status -1.
                bills = GetList<ReceiverBillInfo>(@"
            SELECT   t1.*,
                     s.[suppliercustomno],
                     p.[prodcustomno],
                     p.[prodname]
            FROM     (select * from bill_receiver where isdeleted = 0 ORDER BY BillNo desc LIMIT @startValue, @resultsPerPage ) t1
                     INNER JOIN supplier_info s
                       ON s.[supplierno] = t1.[fk_supplier_no]
                          AND s.[isdeleted] = 0
                          AND s.[status] = -1
                     INNER JOIN bill_prod_info p
                       ON p.[prod_type] = 'ProdInfoOfReceiverBillInfo'
                          AND p.[fk_bill_no] = t1.[billno]
                          AND p.[isdeleted] = 0 ", new { startValue = startValue, resultsPerPage = resultsPerPage }).ToList();
            }
            else
            {
                // The left join keeps bills without products as a single row whose product columns
                // are null.
                bills = GetList<ReceiverBillInfo>(@"
            SELECT   t1.*,
                     s.[suppliercustomno],
                     p.[prodcustomno],
                     p.[prodname]
            FROM     bill_receiver t1
                     INNER JOIN supplier_info s
                       ON s.[supplierno] = t1.[fk_supplier_no]
                          AND s.[isdeleted] = 0
                          AND s.[status] = -1
                     LEFT JOIN bill_prod_info p
                       ON p.[prod_type] = 'ProdInfoOfReceiverBillInfo'
                          AND p.[fk_bill_no] = t1.[billno]
                          AND p.[isdeleted] = 0
            WHERE    t1.[isdeleted] = 0
            ORDER BY t1.[receiverdate]").ToList();
            }
            // Each joined row is one bill paired with one product, so the rows are folded by Id.
            // For example, bill Id 7 with two product rows arrives as two rows and leaves as one
            // bill with two ProdInfos.
            var dict = new Dictionary<long, ReceiverBillInfo>();

            foreach (var info in bills)
            {
                var b = info;
                // Rows with a null entry or an Id of 0 or less are skipped.
                if (b != null && b.Id > 0)
                {
                    if (!dict.ContainsKey(b.Id))
                    {
                        dict.Add(b.Id, b);
                    }

                    // The ProdInfos list from the first row seen for an Id becomes the accumulator
                    // for all later rows with that Id.
                    if (dict[b.Id].ProdInfos == null)
                    {
                        dict[b.Id].ProdInfos = new List<ProdInfoOfReceiverBillInfo>();
                    }

                    var productInfos = dict[b.Id].ProdInfos;
                    // A product entry is added for every row. In the unpaged branch, a bill with
                    // no products therefore still gets one entry whose name and custom number are
                    // null.
                    var prod = new ProdInfoOfReceiverBillInfo();
                    prod.ProdName = info.ProdName;
                    prod.ProdCustomNo = info.ProdCustomNo;
                    productInfos.Add(prod);
                }
            }
            // Dictionary order is not a sort order, so the result is re-sorted by ReceiverDate. In
            // the paged branch this replaces the BillNo-descending order within the page.
            bills = dict.Values.OrderBy(bill => bill.ReceiverDate).ToList();
            return bills;
        }

        /// <summary>
        /// BillType tags each row's role: 5 is this bill, 4 its order number, 1 and 3 the order's
        /// requisition and quote, and 8 are warehouse-entry bills sharing the same order number.
        /// Rows with null numbers are not filtered out.
        /// </summary>
        public List<LightBillInfo> GetLightBillInfo(string billNo)
        {
            // The union all keeps duplicates, so each warehouse-entry bill on the same order adds
            // its own type-8 row.
            return GetList<LightBillInfo>(
                @"select BillNO as BillNO,5 as BillType from  BILL_RECEIVER  where BillNO=@BillNO
union all
select FK_PURCHASE_ORDER_BILL_NO  as BillNO,4 as BillType from  BILL_RECEIVER  where BillNO=@BillNO
union all
select t2.FK_PURCHASE_REQUISITION_BILL_NO  as BillNO,1 as BillType from  BILL_RECEIVER t1 join BILL_PURCHASE_ORDER t2 on t1.FK_PURCHASE_ORDER_BILL_NO=t2.BillNo where t1.BillNO=@BillNO
union all
select t2.FK_QUOTE_BILL_NO  as BillNO,3 as BillType from  BILL_RECEIVER t1  join BILL_PURCHASE_ORDER t2 on t1.FK_PURCHASE_ORDER_BILL_NO=t2.BillNo where t1.BillNO=@BillNO
union all
select t1.BillNo  as BillNO,8  as BillType from  BILL_ENTERWAREHOUSE t1 inner join 
(
 select FK_PURCHASE_ORDER_BILL_NO,3 from  BILL_RECEIVER  where BillNO=@BillNO
) c on c.FK_PURCHASE_ORDER_BILL_NO=t1.FK_PURCHASE_ORDER_BILL_NO", new {BillNO = billNo}).ToList();
        }

        public long? GetMaxCount()
        {
            // Today's local date in yyyyMMdd form.
            var maxRuleString = DateTime.Now.ToString("yyyyMMdd");

            return
                GetDataByScalar<long>(SQLBuilder.GetMaxCountSQL("BILL_RECEIVER", "BILLNO"),
                                     new
                                     {
                                         curDate = maxRuleString,
                                     });
        }

        public object InsertReceiverBillInfo(ReceiverBillInfo receiverBillInfo)
        {
            return Add(receiverBillInfo);
        }

        public void UpdateReceiverBillInfo(ReceiverBillInfo receiverBillInfo)
        {
            Modify(receiverBillInfo);
        }

        public void DeleteReceiverBillInfo(ReceiverBillInfo receiverBillInfo)
        {
            Remove(receiverBillInfo);
        }

        public string ReceiverAmount(bool hasDemoDate)
        {
            // SQLite's total() gives 0 rather than null when there are no rows, and the aggregate
            // always yields exactly one row, so SingleOrDefault returns that row as a string.
            return
                GetList<string>(string.Format("SELECT cast(ifnull(total(AggregateAmount),0) as decimal)  FROM BILL_RECEIVER where IsDeleted=0 {0}",hasDemoDate?"":"and ifnull(IsDemo,0)=0"))
                    .
                    SingleOrDefault();
        }

        /// <summary>
        /// Undeleted bills whose IsDemo is not set; a null IsDemo counts as user data.
        /// </summary>
        public int GetRowUserDataCount()
        {
            // A null scalar result becomes 0, and the long count is narrowed to int.
            return (int)(GetDataByScalar<long>("select count(*) from BILL_RECEIVER where IsDeleted=0 and ifnull(IsDemo,0)=0") ?? 0);
        }

        public IEnumerable<ReceiverBillInfo> GetViewListSearchByProduct(string ProdName)
        {
            // A bill with several rows of the same product name would appear once per row, so
            // distinct collapses them. The join does not filter on the product row's type or
            // deleted flag.
            string strSQL =
                   "select distinct t1.* from [BILL_RECEIVER] t1 inner join [BILL_PROD_INFO] t2 " +
                   " on t1.[BillNo]=t2.[FK_BILL_NO] where t1.[IsDeleted]=0 and t2.[ProdName]=@ProdName";
            return GetList<ReceiverBillInfo>(strSQL,new {ProdName = ProdName});
        }

        public IEnumerable<ReceiverBillInfo> GetList()
        {
            string sql = "select * from BILL_RECEIVER where IsDeleted=0";
            return GetList<ReceiverBillInfo>(sql);
        }

        public ReceiverBillInfo GetReceiverBillInfo(int ID)
        {
			string strSQL = "select * from BILL_RECEIVER where IsDeleted=0 and ID=@ID";
			// Returns null when the ID is missing or the bill is deleted, and throws if more than
			// one row matches.
			return GetList<ReceiverBillInfo>(strSQL, new { ID = ID }).SingleOrDefault();
        }

        public long? GetReceiverBillInfoCount()
        {
			string strSQL = "select count(*) from BILL_RECEIVER where IsDeleted=0";
			// Counts undeleted receiving bills without any parameters. Unlike GetRowUserDataCount,
			// it includes demo bills.
			return GetDataByScalar<long>(strSQL, null);
        }
    }
}
