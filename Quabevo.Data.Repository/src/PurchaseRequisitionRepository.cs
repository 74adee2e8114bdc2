/*
 * Handles purchase requisition bills in BILL_PURCHASE_REQUISITION and works out how far each one
 * has been ordered. A requisition counts as ordered through either of two links: a purchase order
 * that names it directly in FK_PURCHASE_REQUISITION_BILL_NO, or an order whose quote points to an
 * inquiry that names it. The bool lookup, the dictionary lookup and the quantity count combine
 * these two paths with UNION ALL and skip rows flagged IsDeleted. TempModel carries the
 * requisition and order bill numbers read by the dictionary query.
 */
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository.Base;


namespace Quabevo.Data.Repository
{
    /// <summary>
    /// 采购申请单操作类
    /// </summary>
    public class PurchaseRequisitionRepository : Respository<PurchaseRequisitionBillInfo>, IPurchaseRequisitionRepository, IRespository
    {
        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public PurchaseRequisitionRepository()
            : base()
        {

        }

        #endregion

        #region 函数

        /// <summary>
        /// 获取最大值
        /// </summary>
        /// <returns></returns>
        public long? GetMaxCount()
        {
            // Today's date as an eight-digit yyyyMMdd string is bound as curDate for the SQL that
            // SQLBuilder builds over BILLNO. The nullable result is passed on unchanged.
            string date=System.DateTime.Now.ToString("yyyyMMdd");
            return GetDataByScalar<long>(SQLBuilder.GetMaxCountSQL("BILL_PURCHASE_REQUISITION", "BILLNO"),
                new { curDate = date });
        }

        /// <summary>
        /// 统计采购申请单的数量
        /// </summary>
        /// <returns></returns>
        public long GetBillInfoOfOrdersCount()
        {
            // This counts joined pairs, not requisitions. A requisition named by two live orders
            // adds 2, and one named by none adds 0. Only the direct order link is joined here.
            return GetList<long>(@"select count(*) from BILL_PURCHASE_REQUISITION o
inner join BILL_PURCHASE_ORDER b on o.BillNo=b.FK_BILL_NO and o.IsDeleted=0 and b.IsDeleted=0").Single();
        }


        public string GetOrderStatus(string billNo)
        {
            // Returns true when at least one live order reaches the bill by either path.
            // Quantities are not compared here, unlike in GetCompletePRcount, so a single order
            // already gives the first string.
            if (GetOrderedBillNos(billNo))
            {
                return "全部订购";
            }
            else
            {
                return "未订购";
            }
        }

        #endregion

        #region IPurchaseRequisitionRepository 成员

        /// <summary>
        /// A negative page returns every row. Otherwise LIMIT takes an offset and a count, and
        /// pages start at 0: for example, page 2 with 20 per page gives LIMIT 40, 20.
        /// </summary>
        public IEnumerable<PurchaseRequisitionBillInfo> GetViewList(int page = -1, int resultsPerPage = 0)
        {
            string sql = "select * from BILL_PURCHASE_REQUISITION where IsDeleted=0 order by BillNo desc ";
            if (page >= 0)
                sql = string.Format("{0} LIMIT {1}, {2} ", sql, page * resultsPerPage, resultsPerPage);

            return GetList(sql);
        }

        public IEnumerable<PurchaseRequisitionBillInfo> GetList()
        {
            return GetList("select * from BILL_PURCHASE_REQUISITION where IsDeleted=0");
        }

        /// <summary>
        /// 获得采购申请对象
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public PurchaseRequisitionBillInfo GetPurchaseRequisitionBillInfo(long id)
        {
            // There is no IsDeleted filter here, so flagged bills are found as well. The result is
            // null when no row matches.
            return GetList("select * from BILL_PURCHASE_REQUISITION where ID=@ID", new { @ID = id }).FirstOrDefault();
        }

        /// <summary>
        /// 获得采购申请对象
        /// </summary>
        /// <param name="billNo"></param>
        /// <returns></returns>
        public PurchaseRequisitionBillInfo GetPurchaseRequisitionBillInfo(string billNo)
        {
            return GetList("select * from BILL_PURCHASE_REQUISITION where billNo=@billNo", new { @billNo = billNo }).FirstOrDefault();
        }

        public object InsertPurchaseRequisitionBillInfo(PurchaseRequisitionBillInfo billInfo)
        {
            return Add(billInfo);
        }

        public void UpdatePurchaseRequisitionBillInfo(PurchaseRequisitionBillInfo billInfo)
        {
            Modify(billInfo);
        }

        public void DeletePurchaseRequisitionBillInfo(PurchaseRequisitionBillInfo billInfo)
        {
            Remove(billInfo);
        }

        /// <summary>
        /// Builds a map from requisition bill number to order bill numbers. For example, order O1
        /// reaching R1 through its quote and inquiry, plus order O2 naming R1 directly, gives {R1:
        /// [O1, O2]}. Because of UNION ALL, an order linked both ways is listed twice.
        /// </summary>
        public Dictionary<string, List<string>> GetOrderedBillNos()
        {
            List<TempModel> temp = GetList<TempModel>("select c.FK_PURCHASE_REQUISITION_BILL_NO prbillno,a.BillNo orderbillno  from BILL_PURCHASE_ORDER a,BILL_QUOTE b,BILL_INQUIRE c" +
                " where a.[isdeleted] = 0 and b.[isdeleted] = 0 and c.[isdeleted] = 0" +
                " and a.FK_QUOTE_BILL_NO is not null and b.FK_INQUIRE_BILL_NO is not null and c.FK_PURCHASE_REQUISITION_BILL_NO is not null" +
                " and a.FK_QUOTE_BILL_NO=b.BillNo and b.FK_INQUIRE_BILL_NO=c.BillNo  union all select a.FK_PURCHASE_REQUISITION_BILL_NO prbillno,a.BillNo orderbillno  from BILL_PURCHASE_ORDER a where a.[isdeleted] = 0 and a.FK_PURCHASE_REQUISITION_BILL_NO is not null").ToList();
            Dictionary<string, List<string>> result = new Dictionary<string, List<string>>();
            foreach (var item in temp)
            {
                if (!result.ContainsKey(item.prbillno))
                {
                    result.Add(item.prbillno, new List<string> { item.orderbillno });
                }
                else
                {
                    result[item.prbillno].Add(item.orderbillno);
                }
            }
            return result;

        }

        #endregion           

        #region private Method
        /// <summary>
        /// Uses the same two paths as the dictionary version, narrowed to one bill number. Any
        /// returns true as soon as one row exists.
        /// </summary>
        private bool GetOrderedBillNos(string billNo)
        {
            return GetList("select c.FK_PURCHASE_REQUISITION_BILL_NO  from BILL_PURCHASE_ORDER a,BILL_QUOTE b,BILL_INQUIRE c" +
                " where a.[isdeleted] = 0 and b.[isdeleted] = 0 and c.[isdeleted] = 0" +
                " and a.FK_QUOTE_BILL_NO is not null and b.FK_INQUIRE_BILL_NO is not null" +
                " and a.FK_QUOTE_BILL_NO=b.BillNo and b.FK_INQUIRE_BILL_NO=c.BillNo  and c.FK_PURCHASE_REQUISITION_BILL_NO=@BillNO" +
                " union all" +
                " select a.FK_PURCHASE_REQUISITION_BILL_NO  from BILL_PURCHASE_ORDER a where a.[isdeleted] = 0 and a.FK_PURCHASE_REQUISITION_BILL_NO=@BillNO ",
                new { @BillNO = billNo }).Any();
        }

        /// <summary>
        /// Counts requisitions whose requested quantity is covered by ordered quantity. For each
        /// path separately, the column named prbillno holds the total Quantity of the requisition's
        /// live lines, and orderbillno holds the summed Quantity of the linked orders' lines. A
        /// requisition is counted once if either path alone has requested ≤ ordered. Example: 10
        /// requested, 6 ordered via quotes and 5 ordered directly; neither path reaches 10, so it
        /// is not counted.
        /// </summary>
        private long GetCompletePRcount()
        {
            return GetList<long>(
                                    @" select count(*) from (
select distinct FK_PURCHASE_REQUISITION_BILL_NO from
(
select c.FK_PURCHASE_REQUISITION_BILL_NO,
( select  total(Quantity) from BILL_PROD_INFO t where t.FK_BILL_NO= c.FK_PURCHASE_REQUISITION_BILL_NO and t.IsDeleted=0) prbillno , total(( select total(Quantity) from BILL_PROD_INFO t where t.FK_BILL_NO= a.BillNo and t.IsDeleted=0 ) ) orderbillno from BILL_PURCHASE_ORDER a,BILL_QUOTE b,BILL_INQUIRE c
                where a.[isdeleted] = 0 and b.[isdeleted] = 0 and c.[isdeleted] = 0 
                and a.FK_QUOTE_BILL_NO is not null and b.FK_INQUIRE_BILL_NO is not null and c.FK_PURCHASE_REQUISITION_BILL_NO is not null 
                and a.FK_QUOTE_BILL_NO=b.BillNo and b.FK_INQUIRE_BILL_NO=c.BillNo  group by  c.FK_PURCHASE_REQUISITION_BILL_NO
                union all 
                select  FK_PURCHASE_REQUISITION_BILL_NO, ( select total(Quantity) from BILL_PROD_INFO t where t.FK_BILL_NO=FK_PURCHASE_REQUISITION_BILL_NO and t.IsDeleted=0) prbillno,total(( select total(Quantity) from BILL_PROD_INFO t where t.FK_BILL_NO= a.BillNo and t.IsDeleted=0)) orderbillno   from BILL_PURCHASE_ORDER a 
                where a.[isdeleted] = 0 and a.FK_PURCHASE_REQUISITION_BILL_NO is not null   group by  FK_PURCHASE_REQUISITION_BILL_NO ) where prbillno<=orderbillno) ").SingleOrDefault();
        }
        /// <summary>
        /// 统计未全部订购的采购申请单数量
        /// </summary>
        /// <returns></returns>
        public int GetNotOrdersCount()
        {
            // Subtracts the covered requisitions from GetRowCount(false), casting the long to int.
            // For example, 12 and 5 give 7.
            return GetRowCount(false) - (int)GetCompletePRcount();
        }

        #endregion


        public bool HasRelevantBill(string billNo)
        {
            // Returns true when a live inquiry or a live purchase order names the bill directly.
            // Only these two direct references are counted.
            return GetDataByScalar<long>(@"select count(1) from 
                    (select FK_PURCHASE_REQUISITION_BILL_NO from BILL_INQUIRE where [Isdeleted] = 0 and FK_PURCHASE_REQUISITION_BILL_NO=@BillNO
                    union all
                    select FK_PURCHASE_REQUISITION_BILL_NO from BILL_PURCHASE_ORDER  where [Isdeleted] = 0 and FK_PURCHASE_REQUISITION_BILL_NO=@BillNO)",new { @BillNO=billNo})>0;
        }
    }

    /// <summary>
    /// Holds one row of the dictionary query in GetOrderedBillNos: prbillno is the requisition bill
    /// number, and orderbillno is the order bill number.
    /// </summary>
    public class TempModel
    {
        public string orderbillno
        {
            get;
            set;
        }

        public string prbillno
        {
            get;
            set;
        }

        /// <summary>
        /// Equality looks only at prbillno, so two rows for the same requisition but different
        /// orders compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            TempModel item = obj as TempModel;
            return item != null && this.prbillno == item.prbillno;
        }

        public override int GetHashCode()
        {
            // Hashing is consistent with Equals. prbillno must be non-null, or this throws.
            return this.prbillno.GetHashCode();
        }
    }
}
