/*
 * Declares a repository for QuotationInfo that extends IRespository: a list with a required
 * deleted-rows flag, full and paged views, lookups by id or bill number, insert, update and
 * delete, and several inquiry-related queries.
 */
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity.InquiryAndQuotation;
using System.Collections.Generic;

namespace Quabevo.Data.Repository.Interface.InquiryAndQuotation
{
    public interface IQuotationInfoRepository : IRespository
    {
        /// <summary>
        /// isIncludeDeleted has no default here, unlike the row-count flags elsewhere, so every
        /// caller must pass it.
        /// </summary>
        IEnumerable<QuotationInfo> GetList(bool isIncludeDeleted);

        IEnumerable<QuotationInfo> GetViewList();

        /// <summary>
        /// Paged overload of the parameterless GetViewList above.
        /// </summary>
        IEnumerable<QuotationInfo> GetViewList(int page, int resultsPerPage);

        QuotationInfo GetQuotationInfo(long id);

        QuotationInfo GetQuotationInfo(string billNo);

        /// <summary>
        /// Returns object, which callers must cast.
        /// </summary>
        object InsertQuotationInfo(QuotationInfo billInfo);

        void UpdateQuotationInfo(QuotationInfo billInfo);

        void DeleteQuotationInfo(QuotationInfo billInfo);

        /// <summary>
        /// Returns long for an inquiry bill number string, while NoReadQuoteCount below takes no
        /// argument.
        /// </summary>
        long GetQuoteMaxIndexNo(string inquireBillInfoNo);

        long NoReadQuoteCount(); // 读取待查阅报价数量

        List<QuotationInfo> NoReadQuoteInfos(); // 查询暂未阅读的报价信息

        List<QuotationInfo> GetCompareQuotesByInquireBillNo(string inquireBillNo);
    }
}
