/*
 * Declares the inquiry-bill contract on top of ICommonHandler for InquireBillInfo. It covers
 * lookups by numeric id or bill number, a listing, and the product, supplier and attachment rows
 * found by bill number. It also covers main-bill and supplier updates, and saving.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Service
{
    public interface IInquireService : Quabevo.Data.Service.Interface.ICommonHandler<Quabevo.Data.Entity.InquireBillInfo>
    {
        Quabevo.Data.Entity.InquireBillInfo GetInquireBillInfo(long id);
        Quabevo.Data.Entity.InquireBillInfo GetInquireBillInfo(string billNo);
        /// <summary>
        /// Paging is opt-in: a caller that passes nothing gets ispage false, page 0 and a page size
        /// of 1000.
        /// </summary>
        List<InquireBillInfo> GetInquireInfos(bool ispage = false, int page = 0, int resultsPerPage = 1000);
        List<InquireBillInfo> GetInquireMainInfos();
        List<ProdInfoOfInquire> GetProdInfoOfBills(string billNo);
        void UpdateMainBillInfo(Quabevo.Data.Entity.InquireBillInfo billInfo);
        IList<AttachmentInfoOfBill> GetAttachmentInfo(string billNo);
        long GetNoQuoteCount();

        List<SupplierInfoOfInquire> GetSupplierInfoOfBills(string billNo);

        void ModifySupplierInfoOfInquire(InquireBillInfo billInfo);

        // 刷新 报价报表的 报价数量
        void RefreshQuoteCount(InquireBillInfo billInfo);

        /// <summary>
        /// Lists inquiries tied to the given quabevoUserId that are candidates for deletion.
        /// </summary>
        IEnumerable<InquireBillInfo> GetQuabevoNeedDelList(long quabevoUserId);
        long GetMaxCount();
        void Save(InquireBillInfo billIndfo);
    }
}
