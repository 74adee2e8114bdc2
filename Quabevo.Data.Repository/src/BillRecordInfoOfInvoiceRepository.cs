/*
 * Reads, adds and soft-deletes the rows in BILL_RECORD_INFO_OF_INVOICE that link a bill number to
 * an invoice, and builds new link rows for an invoice by copying from another invoice or from a
 * purchase order. Every query here skips rows whose IsDeleted is set, and the copy and
 * latest-record queries also require the owning BILL_INVOICE row to be live. Amounts paid so far
 * come from summing PaymentAmount over live links per bill number. The newest link for a purchase
 * order is picked by invoice ReceiveDate, then invoice ID, both descending, and
 * GetLatestBillRecord and the purchase-order branch of CopyOrderRecond use that same ordering.
 */
using Quabevo.Core.Infrastructure.Extensions;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Repository.Interface;
using System;
using Quabevo.Data.Repository.Base;

namespace Quabevo.Data.Repository
{
    public class BillRecordInfoOfInvoiceRepository : Respository<BillRecordInfoOfInvoice>, IBillRecordInfoOfInvoiceRepository
    {
        #region Public Methods

        public IList<BillRecordInfoOfInvoice> GetBillRecordInfoOfInvoices()
        {
            return GetList("select * from BILL_RECORD_INFO_OF_INVOICE where IsDeleted=0").ToList();
        }

        public IList<BillRecordInfoOfInvoice> GetBillRecordInfoOfInvoicesByBillNo(string BillNo)
        {
            return
                GetList("select * from BILL_RECORD_INFO_OF_INVOICE where IsDeleted=0 and FK_Bill_NO=@billno",
                    new
                    {
                        billno = BillNo
                    }
                    ).ToList();
        }

        /// <summary>
        /// Returns rows ready to be attached to currentInfo, with FK_BILL_NO bound to its BillNo.
        /// It returns null when either argument is null or when sourceInfo is neither an
        /// InvoiceBillInfo nor a PurchaseOrderBillInfo.
        /// </summary>
        public IList<BillRecordInfoOfInvoice> CopyOrderRecond(InvoiceBillInfo currentInfo, object sourceInfo)
       {
           IList<BillRecordInfoOfInvoice> result=null;
            if (currentInfo == null || sourceInfo == null) return null;

            var currnetInvoiceBillNo = currentInfo.BillNo;
            if (sourceInfo is InvoiceBillInfo)
            {
                var invoice = sourceInfo as InvoiceBillInfo;
                if (invoice == null) return null;
                // Wraps each linked bill number in single quotes and doubles any quote inside it,
                // so each one forms a SQL string literal. For example, "A1" and "B'2" become
                // "'A1','B''2'," and, after the trailing comma is cut, the clause "and a.BillNo in
                // ('A1','B''2')". An empty list leaves {0} blank.
                var billNoin = (sourceInfo as InvoiceBillInfo).BillInfoOfInvoices.Aggregate(string.Empty, (current, record) => current + "'" + record.BillNo.Replace("'", "''") + "',");
                if (billNoin.Length > 0) billNoin = billNoin.Substring(0, billNoin.Length - 1);

                var sourceBillNo = invoice.BillNo;
                // Copies the source invoice's live link rows with fresh timestamps. CurrentAmount
                // is the PaymentAmount total across all live invoices for each bill number,
                // limited by the IN clause, and 0 when nothing was paid.
                var sql = string.Format(@"select * from (select
a.IsDeleted,
CURRENT_TIME AddedTime,
CURRENT_TIME UpdatedTime,
a.BillNo,
a.ProdAbstract,
round(a.DiffrenceAmount,2) DiffrenceAmount,
a.PaymentAmount PaymentAmount,
a.Remarks,
@BillNo FK_BILL_NO,
a.IsDemo,
a.CustomBillNo,cast(ifnull(round(c.CurrentAmount,2),0) as float) CurrentAmount
from (select * from BILL_RECORD_INFO_OF_INVOICE where IsDeleted=0) a
inner join BILL_INVOICE b on a.FK_BILL_NO=b.BillNo and b.IsDeleted=0
Left join 
(
	select a.BillNo,CAST(total(a.PaymentAmount) as float )   CurrentAmount
	from BILL_RECORD_INFO_OF_INVOICE a
    inner join BILL_INVOICE b on a.FK_BILL_NO=b.BillNo and b.IsDeleted=0
    where a.IsDeleted=0    
    {0}      
	group by a.BillNo  
) c on a.BillNo=c.BillNo
where b.billno=@sourceInvoiceBillNo) a",
                        !string.IsNullOrEmpty(billNoin) ? string.Format("and a.BillNo in ({0})", billNoin) : billNoin);
                result = GetList<BillRecordInfoOfInvoice>(sql,
                                                  new { BillNo = currnetInvoiceBillNo, sourceInvoiceBillNo = sourceBillNo, BillNo1 = billNoin })
                                                  .ToList();
            }
            if (sourceInfo is PurchaseOrderBillInfo)
            {
                var billinfo = sourceInfo as PurchaseOrderBillInfo;
                var sourceBillNo = billinfo.BillNo;
                // Summary text "first product 等 count 项", for example "螺丝等3项" for three products.
                // An empty ProdInfos leaves the product name blank.
                var prodAbstract = string.Format("{0}等{1}项", billinfo.ProdInfos.Select(p => p.ProdName).FirstOrDefault(), billinfo.ProdInfos.Count);
                // Builds one row for the order. DiffrenceAmount comes from the newest live link
                // (subquery d) and falls back to the order's AggregateAmount when no link exists.
                // CurrentAmount totals the payments made so far, while PaymentAmount is left null
                // and Remarks is left empty for the new invoice to fill in.
                var sql = @"
select a.IsDeleted,
	CURRENT_TIMESTAMP AddedTime,
	CURRENT_TIMESTAMP UpdatedTime,
	a.BillNo,
	@ProdAbstract ProdAbstract,
	round(ifnull(DiffrenceAmount, a.AggregateAmount), 2) DiffrenceAmount,
	null PaymentAmount,
	'' Remarks,
	@BillNo FK_BILL_NO,
	a.IsDemo,
	Ifnull(a.billnocustompart || Substr(a.billno, 3), '') CustomBillNo,
	cast(ifnull(round(c.CurrentAmount, 2), 0) as float) CurrentAmount
from BILL_PURCHASE_ORDER a
Left join 
(
	select a.BillNo,CAST(total(a.PaymentAmount) as float) CurrentAmount from BILL_RECORD_INFO_OF_Invoice a, BILL_Invoice b
    where a.FK_BILL_NO=b.BillNo and a.IsDeleted=0 and b.IsDeleted=0 and a.[BillNo]=@orderbillNo
	group by a.BillNo  
) c 
on a.BillNo=c.BillNo
Left join 
(
    select a.[BillNo], a.DiffrenceAmount from BILL_RECORD_INFO_OF_Invoice a, BILL_Invoice b
    where a.FK_BILL_NO=b.BillNo and a.IsDeleted=0 and b.IsDeleted=0 and a.[BillNo]=@orderbillNo
    order by b.[ReceiveDate] desc , b.[ID] desc
    limit 1 
) d 
on a.BillNo=d.BillNo
where a.BillNo=@orderbillNo";
                result = GetList<BillRecordInfoOfInvoice>(sql,
                    new { BillNo = currnetInvoiceBillNo, orderbillNo = sourceBillNo, ProdAbstract = prodAbstract }).ToList();
            }
            return result;
                                              }

        /// <summary>
        /// Returns the link row of the newest live invoice for this purchase order, by ReceiveDate
        /// and then ID, or null when the order has no live link.
        /// </summary>
        public BillRecordInfoOfInvoice GetLatestBillRecord(string purchaseOrderBillNo)
        {
            const string sqlReocrdInfo = @"select a.* from BILL_RECORD_INFO_OF_Invoice a, BILL_Invoice b
    where a.FK_BILL_NO=b.BillNo and a.IsDeleted=0 and b.IsDeleted=0 and a.[BillNo]=:purchaseOrderBillNo
    order by b.[ReceiveDate] desc, b.[ID] desc
    limit 1";
            return
                GetList(sqlReocrdInfo, new {purchaseOrderBillNo}).FirstOrDefault();
        }

        public void InsertRecordInfoOfInvoice(BillRecordInfoOfInvoice recordInfo)
        {
            Add(recordInfo);
        }

        /// <summary>
        /// Marks the row as deleted and hands it to Modify rather than removing it, so the
        /// IsDeleted=0 filters above stop returning it.
        /// </summary>
        public void DeleteRecordInfoOfInvoice(BillRecordInfoOfInvoice InvoiceInfo)
        {
            InvoiceInfo.IsDeleted = true;
            Modify(InvoiceInfo);
        }
        #endregion
    }
}
