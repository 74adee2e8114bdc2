using System.Collections.Generic;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Service
{
    /// <summary>
    /// Contract for supplier quotes that answer inquiries.
    /// </summary>
    public interface IQuoteService : Quabevo.Data.Service.Interface.ICommonHandler<Quabevo.Data.Entity.QuoteBillInfo>
    {
        List<QuoteBillInfo> GetQuoteInfos(bool ispage=false,int page=0,int resultsPerPage=1000);
        List<QuoteBillInfo> GetQuoteMainInfos();
        List<ProdInfoOfQuote> GetProdInfoOfBills(string billNo);
        IList<AttachmentInfoOfBill> GetAttachmentInfo(string billNo);
        Quabevo.Data.Entity.QuoteBillInfo GetQuoteBillInfo(long id);
        Quabevo.Data.Entity.QuoteBillInfo GetQuoteBillInfo(string billNo);

        /// <summary>
        /// Finds the highest index number among quotes for one inquiry, so the next quote can be
        /// numbered after it.
        /// </summary>
        long GetQuoteMaxIndexNo(string inquireBillInfoNo);
        // 查找未读报价单的数量
        long NoReadQuoteCount();
        // 查找未读报价单的数组
        List<QuoteBillInfo> NoReadQuoteInfos();
        // 查询对比报价
        List<Entity.QuoteBillInfo> GetCompareQuotesByInquireBillNo(string inquireBillNo);
        long OrderedQuoteCount();
        void UpdateMainBillInfo(QuoteBillInfo item);
        void Save(QuoteBillInfo billIndfo);
    }

    /// <summary>
    /// Says whether data is loaded for this module itself or for another module.
    /// </summary>
    public enum LoadType
    {
        Me,
        OtherModule,
        // The module's own (first page) load, as ListDataFactory asks for it.
        Resert = Me,
        // The whole list, loaded as for the other modules.
        All = OtherModule,
        // The first page, quickly.
        Quick = Me,
        Full = OtherModule,
        // The whole product list.
        ProdInfo = OtherModule
    }
}
