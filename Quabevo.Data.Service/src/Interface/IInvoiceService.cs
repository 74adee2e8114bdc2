using System.Collections.Generic;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Service.Interface
{
    /// <summary>
    /// Contract for invoice bills and their bill records.
    /// </summary>
    public interface IInvoiceService:ICommonHandler<Quabevo.Data.Entity.InvoiceBillInfo>
    {
        /// <summary>
        /// Here resultsPerPage defaults to 0, unlike the 1000 used by receipt and return listings.
        /// isForRowCount is taken from callers that name it; the rows fetched do not depend on it.
        /// </summary>
        IList<InvoiceBillInfo> GetViewList(bool ispage = false, int page = 0, int resultsPerPage = 0, bool isForRowCount = true);
        /// <summary>
        /// Returns whether the purchase order with this bill number has been invoiced.
        /// </summary>
        bool GetInvoiceStatus(string orderBillNo);
        IList<BillRecordInfoOfInvoice> GetBillRecordInfoOfInvoices();
        IList<BillRecordInfoOfInvoice> GetBillRecordInfoOfInvoicesByBillNo(string BillNo);
        IList<AttachmentInfoOfBill> GetAttachmentInfoByBillNo(string BillNo);
        /// <summary>
        /// Checks whether another invoice in normal state already uses the same number.
        /// </summary>
        bool IsSameNoInNormal(Entity.InvoiceBillInfo info);
        InvoiceBillInfo GetLastestInfo(string SupplierName);
        /// <summary>
        /// sourceInfo is typed as object, so the caller must pass a type the implementation
        /// accepts.
        /// </summary>
        IList<BillRecordInfoOfInvoice> CopyOrderRecond(InvoiceBillInfo currentInfo, object sourceInfo);
        /// <summary>
        /// Returns the most recent invoice bill record for the given purchase order.
        /// </summary>
        BillRecordInfoOfInvoice GetLatestBillRecord(string purchaseOrderBillNo);
        InvoiceBillInfo GetInvoiceInfoByBillNo(string BillNo);
        long GetMaxCount();
        void Save(InvoiceBillInfo item);
    }
}
