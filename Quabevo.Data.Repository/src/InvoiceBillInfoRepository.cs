/*
 * Queries the BILL_INVOICE table and saves invoices through the base repository's Add, Modify and
 * Remove. GetViewList joins each invoice to its supplier, its live bill links and the linked
 * purchase orders. It then folds the resulting one-row-per-link result back into one
 * InvoiceBillInfo per invoice Id. Other reads check whether an invoice number is used twice,
 * whether an order still has an unpaid balance, and what the latest or next bill number is.
 */
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository.Base;
using Quabevo.Data.Repository.Interface;

namespace Quabevo.Data.Repository
{
    public class InvoiceBillInfoRepository : Respository<Quabevo.Data.Entity.InvoiceBillInfo>, IInvoiceBillInfoRepository, IRespository
    {
        #region Public Methods

        public IList<Quabevo.Data.Entity.InvoiceBillInfo> GetViewList(bool ispage = false, int page = 0, int resultsPerPage = 1000)
        {
            List<Quabevo.Data.Entity.InvoiceBillInfo> entities = null;
            if (ispage)
            {
                // Pages count from 0, and SQLite's "LIMIT offset, count" form is used. For
                // example, page 2 with 1000 per page skips 2000 invoices. The limit applies to
                // invoices before the joins, so a page can yield more rows than resultsPerPage.
                int startValue = page*resultsPerPage;
                entities = GetList(@"SELECT a.*,
	   b.suppliercustomno,
	   Ifnull(d.billnocustompart
			  ||Substr(d.billno,3),'') ordercustombillno
FROM   (select * from bill_invoice where isdeleted = 0 ORDER BY BillNo desc LIMIT @startValue, @resultsPerPage )   a
	   INNER JOIN supplier_info b
		 ON a.fk_supplier_no = b.supplierno
	   LEFT JOIN bill_record_info_of_invoice c
		 ON a.billno = c.fk_bill_no
			AND c.isdeleted = 0
	   LEFT JOIN bill_purchase_order d
		 ON c.billno = d.billno
			AND d.isdeleted = 0	  
WHERE  a.isdeleted = 0", new { startValue, resultsPerPage }).ToList();
            }
            else
            {
                entities = GetList(@"SELECT a.*,
	   b.suppliercustomno,
	   Ifnull(d.billnocustompart
			  ||Substr(d.billno,3),'') ordercustombillno
FROM   bill_invoice a
	   INNER JOIN supplier_info b
		 ON a.fk_supplier_no = b.supplierno
	   LEFT JOIN bill_record_info_of_invoice c
		 ON a.billno = c.fk_bill_no
			AND c.isdeleted = 0
	   LEFT JOIN bill_purchase_order d
		 ON c.billno = d.billno
			AND d.isdeleted = 0	  
WHERE  a.isdeleted = 0").ToList();
            }

            // The joins repeat an invoice once per linked record, so the first row for each Id is
            // kept and gets its SupplierInfo filled in. Every row, including the first, then adds
            // one BillRecordInfoOfInvoice. An invoice with no links still gets one entry, whose
            // CustomBillNo is empty.
            var dictionaryjob = new Dictionary<long, InvoiceBillInfo>();

            foreach (var info in entities)
            {
                if (!dictionaryjob.ContainsKey(info.Id))
                {
                    dictionaryjob.Add(info.Id, info);
                    if (info.SupplierInfo == null) info.SupplierInfo = new SupplierInfo();
                        info.SupplierInfo.SupplierNo = info.FK_SUPPLIER_NO;
                    info.SupplierInfo.SupplierCustomNo = info.SupplierCustomNo;
                }

                if (dictionaryjob[info.Id].BillInfoOfInvoices == null)
                {
                    dictionaryjob[info.Id].BillInfoOfInvoices = new List<BillRecordInfoOfInvoice>();
                }
                dictionaryjob[info.Id].BillInfoOfInvoices.Add(new BillRecordInfoOfInvoice()
                {
                    CustomBillNo = info.OrderCustomBillNo??string.Empty,
                    BillNo = info.BillNo??string.Empty
                });
            }

            // The result is re-sorted by ReceiveDate, so within a page the order differs from the
            // BillNo order used for paging.
            entities = dictionaryjob.Values.ToList().OrderByDescending(tr => tr.ReceiveDate).ToList();

            return entities;
        }

        public bool IsSameNoInNormal(InvoiceBillInfo info)
        {
            // Leaving out the invoice's own ID lets an existing invoice be saved again without
            // matching itself. The result is 1 only when another live invoice has the same
            // InvoiceNo.
            var count = GetList<int>(@"SELECT
case when EXISTS(
select * from bill_invoice   
where isdeleted=0
and InvoiceNo=@InvoiceNo and ID<>@ID)  then 1 else 0 end",
                                      new
                                      {
                                          info.Id,
                                          info.InvoiceNo
                                      }).FirstOrDefault();
            return count == 1;
        }

        public InvoiceBillInfo GetLastestInfo(string SupplierName)
        {
            const string sql = @"select * from bill_invoice where SupplierName=@SupplierName AND Isdeleted=0 order by UpdatedTime desc limit 1";
            return
               GetList(sql,
                                     new
                                     {
                                         SupplierName
                                     }).FirstOrDefault();
        }

        /// <summary>
        /// The order amount is the DiffrenceAmount on the link from the most recently updated live
        /// invoice, and the paid amount totals PaymentAmount over every live link. For example,
        /// with an order amount of 100, paying 60 gives true and paying 100 gives false.
        /// </summary>
        public bool GetInvoiceStatus(string orderBillNo)
        {
            //返回true：存在发票的余额
            //返回false：发票的总金额已付
            var count = GetList<int>(@"SELECT CASE 
		 WHEN Ifnull(payamount,0) = 0 THEN 1
		 ELSE CASE 
				WHEN Ifnull(orderamount,0) > Ifnull(payamount,0) THEN 1
				ELSE 0
			  END
	   END
FROM   (SELECT (SELECT a.diffrenceamount
				FROM   (select * from BILL_RECORD_INFO_OF_INVOICE where IsDeleted=0 and BillNo=@orderBillNo) a
					   INNER JOIN (SELECT   a.billno
								   FROM     bill_invoice a
											INNER JOIN bill_record_info_of_invoice b
											  ON b.billno = @orderBillNo
												 AND a.billno = b.fk_bill_no
												 AND b.isdeleted = 0
								   WHERE    a.isdeleted = 0
								   ORDER BY a.updatedtime DESC
								   LIMIT    1) b
						 ON a.fk_bill_no = b.billno) orderamount,
			   (SELECT CAST(Total(a.paymentamount) as float ) 
				FROM   bill_record_info_of_invoice a
				WHERE  a.billno = @orderBillNo
					   AND a.isdeleted = 0) payamount)
", new
   {
       orderBillNo
   }).FirstOrDefault();
            return count == 1;
        }

        public void Insert(InvoiceBillInfo item)
        {
            Add(item);
        }

        public void Update(InvoiceBillInfo item)
        {
            Modify(item);
        }

        public void Delete(InvoiceBillInfo item)
        {
            Remove(item);
        }

        public long GetMaxCount()
        {
            var date = System.DateTime.Now.ToString("yyyyMMdd");
            // Binds today's date as yyyyMMdd to curDate in the SQL that SQLBuilder builds for
            // BILL_INVOICE.BILLNO. A null scalar becomes 0.
            return GetDataByScalar<long>(SQLBuilder.GetMaxCountSQL("BILL_INVOICE", "BILLNO"), new {curDate = date}).GetValueOrDefault();
        }

        /// <summary>
        /// Has no IsDeleted filter, so soft-deleted invoices are returned too.
        /// </summary>
        public InvoiceBillInfo GetMirror(long id)
        {
            return GetList<InvoiceBillInfo>(@"select * from bill_invoice where ID=@id",new{id = id}).FirstOrDefault();
        }
        #endregion
    }
}
