/*
 * Reads and writes supplier payment records in BILL_PAYMENTRECORD and the order, invoice and
 * supplier rows linked to them, mostly through hand-written SQL run by the repository base.
 * Deleting a payment only sets IsDeleted, and most queries here filter on IsDeleted=0, so a
 * deleted payment drops out of the list, totals and lookups but stays readable through GetMirror.
 * GetViewList flattens joined rows and regroups them by payment Id. CopyOrderRecond builds new
 * payment lines for the current payment from one of three source kinds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository.Interface;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Repository.Base;

namespace Quabevo.Data.Repository
{
    public class PaymentrecordInfoRepository : Respository<PaymentrecordInfo>, IPaymentrecordInfoRepository
    {
        #region 查询

        /// <summary>
        /// When ispage is false, page and resultsPerPage are ignored and every non-deleted payment
        /// is loaded.
        /// </summary>
        public IList<PaymentrecordInfo> GetViewList(bool ispage=false,int page = 0, int resultsPerPage = 1000)
        {
            var list = new List<PaymentrecordInfo>();
            if (ispage)
            {
                // Pages are zero-based, so page 2 with 1000 per page skips 2000 payments. The
                // LIMIT sits inside the subquery, so it counts payments rather than joined rows,
                // and it picks them by BillNo descending.
                var startValue = page * resultsPerPage;
                // Each payment yields one row per linked non-deleted order line, and a payment
                // with no lines still yields one row with null order columns. The INNER JOIN drops
                // payments whose supplier number has no match. Substr(billno,3) keeps the order
                // number from its third character, so custom part AB with billno XY123 gives
                // AB123.
                list = GetList(
                 @"SELECT a.*,
	   b.suppliercustomno,
	   c.billno orderbillno,
	   Ifnull(d.billnocustompart
			  ||Substr(d.billno,3),'') ordercustombillno,
	   cast(Ifnull(e.invoiceamount,0.0) as float) invoiceamount
FROM    (select * from bill_paymentrecord where isdeleted = 0 ORDER BY BillNo desc LIMIT @startValue, @resultsPerPage )  a
	   INNER JOIN supplier_info b
		 ON a.fk_supplier_no = b.supplierno
	   LEFT JOIN bill_record_info_of_paymentrecord c
		 ON a.billno = c.fk_bill_no
			AND c.isdeleted = 0
	   LEFT JOIN bill_purchase_order d
		 ON c.billno = d.billno
			AND d.isdeleted = 0
	   LEFT JOIN (SELECT   a.fk_bill_no,
						   CAST(Total(a.amount) as float )  invoiceamount
				  FROM     bill_invoice_info_of_paymentrecord a
				  WHERE    a.isdeleted = 0
				  GROUP BY a.fk_bill_no) e
		 ON a.billno = e.fk_bill_no
", new { startValue = startValue, resultsPerPage = resultsPerPage }).ToList();
            }
            else
            {
                list = GetList(
                 @"SELECT a.*,
	   b.suppliercustomno,
	   c.billno orderbillno,
	   Ifnull(d.billnocustompart
			  ||Substr(d.billno,3),'') ordercustombillno,
	   cast(Ifnull(e.invoiceamount,0.0) as float) invoiceamount
FROM   bill_paymentrecord a
	   INNER JOIN supplier_info b
		 ON a.fk_supplier_no = b.supplierno
	   LEFT JOIN bill_record_info_of_paymentrecord c
		 ON a.billno = c.fk_bill_no
			AND c.isdeleted = 0
	   LEFT JOIN bill_purchase_order d
		 ON c.billno = d.billno
			AND d.isdeleted = 0
	   LEFT JOIN (SELECT   a.fk_bill_no,
						   CAST(Total(a.amount) as float )  invoiceamount
				  FROM     bill_invoice_info_of_paymentrecord a
				  WHERE    a.isdeleted = 0
				  GROUP BY a.fk_bill_no) e
		 ON a.billno = e.fk_bill_no
WHERE  a.isdeleted = 0").ToList();
            }
            
            // The first row seen for an Id becomes the returned payment. Every row, that first one
            // included, adds one order entry to that payment's Records.
            var records = new Dictionary<long, PaymentrecordInfo>();
            foreach (var item in list)
            {
                if (!records.ContainsKey(item.Id))
                {
                    records.Add(item.Id, item);
                    if (item.SupplierInfo == null)
                    {
                        item.SupplierInfo=new SupplierInfo();
                    }
                    item.SupplierInfo.SupplierNo = item.FK_SUPPLIER_NO;
                    item.SupplierInfo.SupplierCustomNo = item.SupplierCustomNo;
                }
                if (records[item.Id].Records == null)
                {
                    records[item.Id].Records = new List<RecordInfoOfPayment>();
                }
                // A payment with no linked lines still gets one entry here, with both numbers set
                // to empty strings by the null fallbacks.
                records[item.Id].Records.Add(new RecordInfoOfPayment
                {
                    CustomBillNo = item.OrderCustomBillNo??string.Empty,
                    BillNo = item.OrderBillNo??string.Empty
                });
            }
            // Dictionary order is not guaranteed, so the result is re-sorted by PaymentDate with
            // the newest first, which replaces the paged query's BillNo order.
            list = records.Values.ToList().OrderByDescending(tr => tr.PaymentDate).ToList();
            return list;
        }



        #endregion

        /// <summary>
        /// Returns the sum of Amount over non-deleted payments as a string. The aggregate always
        /// produces one row, which holds zero when nothing matches. When hasDemoDate is false, rows
        /// with a non-zero IsDemo are left out, and a null IsDemo counts as 0.
        /// </summary>
        public string PaymentrecordAmount(bool hasDemoDate)
        {
            string sql = @"SELECT cast(ifnull(Total(Amount),0) as decimal) AS PAYMENTRORDERAMOUNT FROM BILL_PAYMENTRECORD where IsDeleted=0  {0}";

            return GetList<string>(string.Format(sql, hasDemoDate ? "" : "and ifnull(IsDemo,0)=0")).SingleOrDefault();
        }

        /// <summary>
        /// 根据ID获取台账
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public PaymentrecordInfo GetMirror(Int64 Id)
        {
            // There is no IsDeleted filter here, so soft-deleted payments are still returned.
            // Returns null when the Id is absent.
            string sql = "select * from BILL_PAYMENTRECORD where ID=@ID";
            return GetList(sql, new { ID = Id }).FirstOrDefault();
        }

        public Int64 GetMaxCount()
        {
            // Today's local date as an eight-digit yyyyMMdd string is bound as @curDate into the
            // SQL that SQLBuilder builds. A null scalar becomes 0.
            string count = DateTime.Now.ToString("yyyyMMdd");
            string strSql = SQLBuilder.GetMaxCountSQL("BILL_PAYMENTRECORD", "BILLNO");
            return GetDataByScalar<Int64>(strSql, new { curDate = count }).GetValueOrDefault();
        }

        /// <summary>
        /// 保存付款台账
        /// </summary>
        /// <param name="billInfo"></param>
        public void InsertPaymentrecord(PaymentrecordInfo billInfo)
        {
            Add(billInfo);
        }

        /// <summary>
        /// 更新付款台账
        /// </summary>
        /// <param name="billInfo"></param>
        public void UpdatePaymentRecord(PaymentrecordInfo billInfo)
        {
            Modify(billInfo);
        }

        /// <summary>
        /// 删除付款台账
        /// </summary>
        /// <param name="billInfo"></param>
        public void DeletePaymentRecord(PaymentrecordInfo billInfo)
        {
            // The row stays in the table, and the IsDeleted=0 filters elsewhere in this class hide
            // it.
            billInfo.IsDeleted = true;
            Modify(billInfo);
        }

        public PaymentrecordInfo GetLastestInfo(string SupplierName)
        {
            string sql = "select * from BILL_PAYMENTRECORD where SupplierName=@SupplierName AND Isdeleted=0 order by UpdatedTime desc limit 1";
            return GetList(sql, new { SupplierName = SupplierName }).FirstOrDefault();

        }

        /// <summary>
        /// 判定是否为全支付供应商（true，存在支付金额为0的记录；false 存在应付小于支付）
        /// </summary>
        /// <returns></returns>
        public bool HasAllPayed(string orderBillNo)
        {
            // orderamount is this order's line Amount on the most recently updated non-deleted
            // payment linking it. payamount totals PaymentAmount over all non-deleted lines for
            // the order. The query returns 1 when nothing is paid or when orderamount exceeds
            // payamount. For example, 100 against payments of 40 and 30 gives 1, and 100 against
            // 60 and 40 gives 0. One row is always returned.
            string sql = @"SELECT CASE 
		 WHEN Ifnull(payamount,0) = 0 THEN 1
		 ELSE CASE 
				WHEN Ifnull(orderamount,0) > Ifnull(payamount,0) THEN 1
				ELSE 0
			  END
	   END
FROM   (SELECT (SELECT a.amount
				FROM   (select * from BILL_RECORD_INFO_OF_PAYMENTRECORD where IsDeleted=0 and BillNo=@orderBillNo) a
					   INNER JOIN (SELECT   a.billno
								   FROM     bill_paymentrecord a
											INNER JOIN bill_record_info_of_paymentrecord b
											  ON b.billno = @orderBillNo
												 AND a.billno = b.fk_bill_no
												 AND b.isdeleted = 0
								   WHERE    a.isdeleted = 0
								   ORDER BY a.updatedtime DESC
								   LIMIT    1) b
						 ON a.fk_bill_no = b.billno) orderamount,
			   (SELECT CAST(Total(a.paymentamount) as float ) 
				FROM   bill_record_info_of_paymentrecord a
				WHERE  a.billno = @orderBillNo
					   AND a.isdeleted = 0) payamount)

";
            return GetList<int>(sql, new { orderBillNo = orderBillNo }).FirstOrDefault() == 1;
        }

        /// <summary>
        /// A payment linked by two such rows is returned twice, because the subquery is not made
        /// distinct.
        /// </summary>
        public List<PaymentrecordInfo> GetPaymentInfoByInvoice(string InvoiceNo)
        {
            var sql = @"SELECT a.*
FROM   bill_paymentrecord a
	   INNER JOIN (SELECT fk_bill_no
				   FROM   bill_invoice_info_of_paymentrecord
				   WHERE  IsDeleted=0 and billno = @InvoiceNo) b
		 ON a.billno = b.fk_bill_no
WHERE  a.isdeleted = 0
";
            return GetList<PaymentrecordInfo>(sql, new {InvoiceNo = InvoiceNo}).ToList();
        }
        /// <summary>
        /// Each built line gets FK_BILL_NO set to currentInfo.BillNo and CurrentAmount set to the
        /// amount already paid on its order number. A null argument, or a source that is none of
        /// the three handled types, gives null.
        /// </summary>
        public IList<RecordInfoOfPayment> CopyOrderRecond(PaymentrecordInfo currentInfo, object sourceInfo)
        {
            IList<RecordInfoOfPayment> list = null;
            if (currentInfo == null || sourceInfo == null) return null;

            string recordBillNo = currentInfo.BillNo;
            if (sourceInfo is PaymentrecordInfo)
            {

                    var record = sourceInfo as PaymentrecordInfo;
                    if (record == null) return null;
                    var billNos = string.Empty;
                    if ((sourceInfo as PaymentrecordInfo).Records != null)
                    {
                        // Order numbers A1 and O'B become 'A1','O''B' once the trailing comma is
                        // cut below.
                        billNos = (sourceInfo as PaymentrecordInfo).Records.Where(@record => @record.BillNo.IsNotNullOrEmpty()).Aggregate(string.Empty, (current, @record) => current + "'"+@record.BillNo.Replace("'","''") + "',");
                    }
                    if (billNos.Length > 0)
                    {
                        billNos = billNos.Substring(0, billNos.Length - 1);
                    }
                    var sourcePaymentBillNo = record.BillNo;
                    // Copies every non-deleted line of the source payment and rounds Amount to two
                    // places. The number list narrows only subquery c, so lines outside it get
                    // CurrentAmount 0, and an empty list leaves c unrestricted.
                    string sql = string.Format(@"select
a.IsDeleted,
CURRENT_TIME AddedTime,
CURRENT_TIME UpdatedTime,
a.BillNo,
round(a.Amount,2) Amount,
a.PaymentAmount PaymentAmount,
a.Remarks,
@BillNo FK_BILL_NO,
a.IsDemo,
a.CustomBillNo,cast(ifnull(round(c.CurrentAmount,2),0) as float) CurrentAmount
from BILL_RECORD_INFO_OF_PAYMENTRECORD a
inner join BILL_PAYMENTRECORD b on a.FK_BILL_NO=b.BillNo and b.IsDeleted=0
Left join 
(
	select a.BillNo,CAST(total(a.PaymentAmount) as float )   CurrentAmount
	from BILL_RECORD_INFO_OF_PAYMENTRECORD a
    inner join BILL_PAYMENTRECORD b on a.FK_BILL_NO=b.BillNo and b.IsDeleted=0
    where a.isdeleted=0 
    {0} 
	group by a.BillNo  
) c on a.BillNo=c.BillNo
where a.isdeleted=0 and b.billno=@sourcePaymentBillNo",billNos.IsNotNullOrEmpty()? string.Format("and   a.BillNo in ({0})",billNos):billNos);
                    list = GetList<RecordInfoOfPayment>(sql, new { BillNo = recordBillNo, sourcePaymentBillNo = sourcePaymentBillNo }).ToList();
                
            }
            if (sourceInfo is PurchaseOrderBillInfo)
            {
                var orderbillNo = (sourceInfo as PurchaseOrderBillInfo).BillNo;

                // Yields at most one line, for the order itself. Amount comes from its line on the
                // latest payment, ordered by PaymentDate and then ID, and falls back to
                // AggregateAmount only when no such line exists.
                string sql =
                           @"
select a.IsDeleted,
	CURRENT_TIMESTAMP AddedTime,
	CURRENT_TIMESTAMP UpdatedTime,
	a.BillNo,
	round(ifnull(d.Amount, a.AggregateAmount), 2) Amount,
	null PaymentAmount,
	'' Remarks,
	@BillNo FK_BILL_NO,
	a.IsDemo,
	Ifnull(a.billnocustompart || Substr(a.billno, 3), '') CustomBillNo,
	cast(ifnull(round(c.CurrentAmount, 2), 0) as float) CurrentAmount
from BILL_PURCHASE_ORDER a
Left join 
(
	select a.BillNo,CAST(total(a.PaymentAmount) as float)  CurrentAmount from BILL_RECORD_INFO_OF_PAYMENTRECORD a, BILL_PAYMENTRECORD b
  where a.FK_BILL_NO=b.BillNo and a.IsDeleted=0 and b.IsDeleted=0 and a.BillNo=@orderbillNo
  group by a.BillNo  
) c 
on a.BillNo=c.BillNo
Left join 
(
	select a.[BillNo], a.[Amount] from BILL_RECORD_INFO_OF_PAYMENTRECORD a, BILL_PAYMENTRECORD b
  where a.FK_BILL_NO=b.BillNo and a.IsDeleted=0 and b.IsDeleted=0 and a.BillNo=@orderbillNo
  order by b.[PaymentDate] desc, b.[ID] desc
  limit 1 
) d 
on a.BillNo=d.BillNo
where a.BillNo=@orderbillNo";
                    list = GetList<RecordInfoOfPayment>(sql, new { BillNo = recordBillNo, orderbillNo = orderbillNo }).ToList();
                
            }
            if (sourceInfo is InvoiceBillInfo)
            {
                var record = sourceInfo as InvoiceBillInfo;
                if (record == null) return null;
                var originalBillNos = string.Empty;
                if ((sourceInfo as InvoiceBillInfo).BillInfoOfInvoices != null)
                {
                    originalBillNos = (sourceInfo as InvoiceBillInfo).BillInfoOfInvoices.Where(invoice => invoice.BillNo.IsNotNullOrEmpty()).Aggregate(string.Empty, (current, invoice) => current + "'" + invoice.BillNo.Replace("'", "''") + "',");
                }
                if (originalBillNos.Length > 0)
                {
                    originalBillNos = originalBillNos.Substring(0, originalBillNos.Length - 1);
                }
                var sourcePaymentBillNo = record.BillNo;
                // Produces one line per order line of the source invoice, with Amount taken from
                // DiffrenceAmount and PaymentAmount left null.
                string sql = string.Format(@"select
a.IsDeleted,
CURRENT_TIME AddedTime,
CURRENT_TIME UpdatedTime,
a.BillNo,
round(a.DiffrenceAmount,2) Amount,
null PaymentAmount,
a.Remarks,
@BillNo FK_BILL_NO,
a.IsDemo,
a.CustomBillNo,cast(ifnull(round(c.CurrentAmount,2),0) as float) CurrentAmount
from BILL_RECORD_INFO_OF_INVOICE a
inner join BILL_INVOICE b on a.FK_BILL_NO=b.BillNo and b.IsDeleted=0
Left join 
(
	select a.BillNo,CAST(total(a.PaymentAmount) as float ) CurrentAmount
	from (select * from BILL_RECORD_INFO_OF_PAYMENTRECORD where IsDeleted=0) a
    inner join BILL_PAYMENTRECORD b on a.FK_BILL_NO=b.BillNo and b.IsDeleted=0
    {0} 
	group by a.BillNo  
) c on a.BillNo=c.BillNo
where b.billno=@sourcePaymentBillNo",originalBillNos.IsNotNullOrEmpty()? string.Format("where  a.BillNo in ({0})",originalBillNos):originalBillNos);
                list = GetList<RecordInfoOfPayment>(sql, new { BillNo = recordBillNo, sourcePaymentBillNo = sourcePaymentBillNo ,originalBillNos=originalBillNos}).ToList();
                
            }

            return list;
        }


        /// <summary>
        /// Physically deletes the non-deleted invoice link rows for this number, and leaves rows
        /// already flagged deleted in place.
        /// </summary>
        public void DeleteInvoiceByInvoiceNo(string InvoiceNo)
        {
            var sql = @"delete from BILL_INVOICE_INFO_OF_PAYMENTRECORD where IsDeleted=0 and BillNo=@InvoiceNo";
            Execute(sql, new {InvoiceNo = InvoiceNo});
        }
        /// <summary>
        /// Returns true when at least one non-deleted link row for this invoice belongs to a
        /// non-deleted payment.
        /// </summary>
        public bool HasInvoice(string InvoiceNo)
        {
            var sql = @"SELECT count(*)
FROM   bill_paymentrecord a
inner join bill_invoice_info_of_paymentrecord b on a.billno=b.fk_bill_no and b.isdeleted=0 and b.billno=@InvoiceNo
WHERE  a.isdeleted = 0";
            var count= GetList<int>(sql, new { InvoiceNo = InvoiceNo }).SingleOrDefault();
            return count>0;
        }
    }
}
