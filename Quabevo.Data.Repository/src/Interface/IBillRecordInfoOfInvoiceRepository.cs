using System.Collections.Generic;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Repository.Interface
{
    /// <summary>
    /// 变更记录仓储类
    /// </summary>
    public interface IBillRecordInfoOfInvoiceRepository
    {
        /// <summary>
        /// 获取进项发票中的变更记录
        /// </summary>
        /// <returns></returns>
        IList<BillRecordInfoOfInvoice> GetBillRecordInfoOfInvoices();

        /// <summary>
        /// 获取单条进项发票中的变更记录
        /// </summary>
        /// <param name="BillNo"></param>
        /// <returns></returns>
        IList<BillRecordInfoOfInvoice> GetBillRecordInfoOfInvoicesByBillNo(string BillNo);

        /// <summary>
        /// Builds change records for an invoice by copying those of the source purchase order;
        /// sourceInfo is dynamic, so its members are only checked at run time.
        /// </summary>
        IList<BillRecordInfoOfInvoice> CopyOrderRecond(InvoiceBillInfo currentInfo, dynamic sourceInfo);

        /// <summary>
        /// 获取相应的采购订单最新的单据
        /// </summary>
        /// <param name="purchaseOrderBillNo"></param>
        /// <returns></returns>
        BillRecordInfoOfInvoice GetLatestBillRecord(string purchaseOrderBillNo);

        /// <summary>
        /// 添加变更记录
        /// </summary>
        /// <param name="recordInfo"></param>
        void InsertRecordInfoOfInvoice(BillRecordInfoOfInvoice recordInfo);

        /// <summary>
        /// 删除变更记录
        /// </summary>
        /// <param name="InvoiceInfo"></param>
        void DeleteRecordInfoOfInvoice(BillRecordInfoOfInvoice InvoiceInfo);

    }
}
