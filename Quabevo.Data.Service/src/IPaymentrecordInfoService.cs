/*
 * Declares the payment-record contract over ICommonHandler for PaymentrecordInfo. It covers a
 * listing, payment and invoice rows and attachments found by bill number, and the latest record
 * for a supplier name. It also covers copying records from a source object and invoice checks and
 * deletion keyed by invoice number.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Service
{
    public interface IPaymentrecordInfoService:Quabevo.Data.Service.Interface.ICommonHandler<Quabevo.Data.Entity.PaymentrecordInfo>
    {
        string PaymentrecordAmount(bool hasDemoDate);
        /// <summary>
        /// Here resultsPerPage defaults to 0, unlike the 1000 used by inquiry and quote listings.
        /// isForRowCount is taken from callers that name it; the rows fetched do not depend on it.
        /// </summary>
        IEnumerable<PaymentrecordInfo> GetViewList(bool ispage = false, int page = 0, int resultsPerPage = 0, bool isForRowCount = true);
        List<RecordInfoOfPayment> GetRecordInfoOfPaymentsByBillNo(string billNo);
        List<InvoiceInfoOfPayment> GetInvoiceInfoOfPaymentByBillNo(string billNo);
        IList<AttachmentInfoOfBill> GetAttachmentInfoByBillNo(string BillNo);
        IList<RecordInfoOfPayment> GetRecordInfoOfPayments();
        IList<InvoiceInfoOfPayment> GetInvoiceInfoOfPayments();
        PaymentrecordInfo GetLastestInfo(string SupplierName);
        IList<RecordInfoOfPayment> CopyOrderRecond(PaymentrecordInfo currentInfo, object sourceInfo);
        /// <summary>
        /// T must be a reference type implementing IEntity. isEqual defaults to false and
        /// removeDelete to true, so a call naming only columnName and value uses those settings.
        /// </summary>
        IEnumerable<T> GetListByCondition<T>(string columnName, object value, bool isEqual = false, bool removeDelete = true) where T : class, Quabevo.Core.Common.Helpers.IEntity;
        bool HasAllPayed(string orderBillNo);
        List<PaymentrecordInfo> GetPaymentInfoByInvoice(string InvoiceNo);
        bool HasInvoice(string InvoiceNo);
        void DeleteInvoiceByInvoiceNo(string invoiceNo);
        long GetMaxCount();
        void Save(PaymentrecordInfo item);
    }
}
