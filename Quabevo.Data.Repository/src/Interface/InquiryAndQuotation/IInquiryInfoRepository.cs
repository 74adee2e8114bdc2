/*
 * Declares a repository for InquiryInfo that extends IRespository: full and paged lists, insert,
 * update and delete, lookups by long id or bill number string, a long count, and a list by user
 * id.
 */
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity.InquiryAndQuotation;
using System.Collections.Generic;

namespace Quabevo.Data.Repository.Interface.InquiryAndQuotation
{
    public interface IInquiryInfoRepository : IRespository
    {
        IEnumerable<InquiryInfo> GetList();

        IEnumerable<InquiryInfo> GetViewList(int page, int resultsPerPage);

        /// <summary>
        /// Returns object, which callers must cast.
        /// </summary>
        object InsertInquireBillInfo(InquiryInfo billInfo);

        void UpdateInquireBillInfo(InquiryInfo billInfo);

        void DeleteInquireBillInfo(InquiryInfo billInfo);

        /// <summary>
        /// Overloaded with a string billNo version below; passing a long selects this one.
        /// </summary>
        InquiryInfo GetInquireBillInfo(long id);

        InquiryInfo GetInquireBillInfo(string billNo);

        long GetNoQuoteCount(); // 获得待报价的数量

        /// <summary>
        /// Takes a long user id and returns a sequence.
        /// </summary>
        IEnumerable<InquiryInfo> GetQuabevoNeedDelList(long quabevoUserId);
    }
}
