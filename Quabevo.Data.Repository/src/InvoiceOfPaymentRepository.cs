/*
 * Reads and stores the invoice entries attached to a payment record in
 * BILL_INVOICE_INFO_OF_PAYMENTRECORD. Inserts skip entries that have nothing filled in, and
 * deletes only set IsDeleted.
 */
using Quabevo.Core.Infrastructure.Extensions;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Repository.Interface;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Repository
{
    public class InvoiceOfPaymentRepository : Respository<InvoiceInfoOfPayment>, IInvoiceOfPaymentRepository
    {
        #region Public Methods

        public IList<InvoiceInfoOfPayment> GetInvoiceInfoOfPaymentsByBillNo(string billno)
        {
            return
                GetList("select * from BILL_INVOICE_INFO_OF_PAYMENTRECORD where IsDeleted=0 and FK_Bill_NO=@billno",
                    new
                    {
                        BillNo =
                            billno
                    }).ToList();
        }

        public IList<InvoiceInfoOfPayment> GetInvoiceInfoOfPayments()
        {
            return GetList("select * from BILL_INVOICE_INFO_OF_PAYMENTRECORD where IsDeleted=0 ").ToList();
        }

        public void InsertInvoiceInfoOfPayment(InvoiceInfoOfPayment InvoiceInfo)
        {
            // An entry is skipped when InvoiceNo, Remarks and InvoiceType are all empty, Amount
            // and TaxRate have no value, and ReceiveDate is either missing or equal to
            // default(DateTime). Setting any one of these fields is enough for the entry to be
            // added.
            if (InvoiceInfo.InvoiceNo.IsNullOrEmpty() && InvoiceInfo.Remarks.IsNullOrEmpty() &&
                !InvoiceInfo.Amount.HasValue && InvoiceInfo.InvoiceType.IsNullOrEmpty() && !InvoiceInfo.TaxRate.HasValue &&
                (InvoiceInfo.ReceiveDate.HasValue && InvoiceInfo.ReceiveDate.GetValueOrDefault() == new System.DateTime() || !InvoiceInfo.ReceiveDate.HasValue))
                return;
            Add(InvoiceInfo);
        }

        public void DeleteInvoiceInfoOfPayment(InvoiceInfoOfPayment InvoiceInfo)
        {
            // Flags the entry and hands it to Modify, so the IsDeleted=0 reads above no longer
            // return it.
            InvoiceInfo.IsDeleted = true;
            Modify(InvoiceInfo);
        }
        #endregion
    }
}
