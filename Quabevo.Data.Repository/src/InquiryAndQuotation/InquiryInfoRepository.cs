/*
 * Reads and writes inquiry bills in BILL_Inquire, a table that marks rows deleted with IsDeleted
 * instead of removing them. List views attach each bill's live quotation count from BILL_QUOTE,
 * joined on the bill number, and support optional paging. Inserts pass the bill number through
 * PrimaryNumChecker first. Deleted rows that still have a remote bill id and are not yet marked
 * remotely deleted can be listed per user for follow-up.
 */
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.InquiryAndQuotation;
using Quabevo.Data.Repository.Interface.InquiryAndQuotation;
using System.Collections.Generic;
using System.Linq;

namespace Quabevo.Data.Repository.InquiryAndQuotation
{
    /// <summary>
    /// 询价单数据层实现
    /// </summary>
    public class InquiryInfoRepository : Respository<InquiryInfo>, IInquiryInfoRepository, IRespository
    {
        public IEnumerable<InquiryInfo> GetViewList(int page, int resultsPerPage)
        {
            // QuotationNums counts the non-deleted quotes whose FK_INQUIRE_BILL_NO equals this
            // bill's BillNo; newest bill numbers come first.
            string sql = "select *,(select count(*) from [BILL_QUOTE] t2 where t1.[BillNo]=t2.[FK_INQUIRE_BILL_NO] and t2.[IsDeleted]=0) as QuotationNums from BILL_Inquire t1 WHERE t1.[isdeleted] = 0 order by t1.BillNo desc";
            // page is zero-based; a negative page returns every row. For page 2 with 20 per page
            // the clause is LIMIT 40, 20, giving rows 41–60.
            if (page >= 0)
                sql = string.Format("{0} LIMIT {1}, {2} ", sql, page * resultsPerPage, resultsPerPage);
            return this.GetList(sql);
        }

        /// <summary>
        /// 获取所有数据列表
        /// </summary>
        /// <returns></returns>
        public IEnumerable<InquiryInfo> GetList()
        {
            return this.GetList(@"select * from BILL_Inquire where IsDeleted=0");
        }

        /// <summary>
        /// 根据以询价单ID,获取询价单完整信息
        /// </summary>
        /// <param name="id">询价单ID</param>
        /// <returns></returns>
        public InquiryInfo GetInquireBillInfo(long id)
        {
            // Returns null when no live bill has this ID.
            var result = this.GetList(@"select * from BILL_Inquire where IsDeleted=0 and ID=@ID",
                new { ID = id }).FirstOrDefault();
            return result;
        }
        /// <summary>
        /// 根据以询价单No,获取询价单完整信息
        /// </summary>
        /// <param name="billNo">询价单No</param>
        /// <returns></returns>
        public InquiryInfo GetInquireBillInfo(string billNo)
        {
            var result = this.GetList(@"select * from BILL_Inquire where IsDeleted=0 and BillNo=@BillNo",
                new { BillNo = billNo }).FirstOrDefault();
            return result;
        }

        /// <summary>
        /// 插入询单询价信息
        /// </summary>
        /// <param name="inquireBillInfo">询单价信息</param>
        public object InsertInquireBillInfo(InquiryInfo inquireBillInfo)
        {

            // Add runs only if Check returns without throwing for this bill number in the Inquiry
            // module.
            PrimaryNumChecker.Check(SystemModule.Inquiry, inquireBillInfo.BillNo);

            return Add(inquireBillInfo);
        }

        /// <summary>
        /// 更新询单报价信息
        /// </summary>
        /// <param name="billInfo">询单报价信息</param>
        public void UpdateInquireBillInfo(InquiryInfo billInfo)
        {
            Modify(billInfo);
        }

        /// <summary>
        /// 删除询单报价信息
        /// </summary>
        /// <param name="billInfo">询单报价信息</param>
        public void DeleteInquireBillInfo(InquiryInfo billInfo)
        {
            // Soft deletion: the row stays in the table with IsDeleted set, so it can still be
            // found by GetQuabevoNeedDelList.
            billInfo.IsDeleted = true;

            // The flag set just above is what Modify writes.
            Modify(billInfo);
        }

        public long GetNoQuoteCount()
        {
            // Counts distinct inquiry bill numbers that have at least one live quote;
            // GetValueOrDefault turns a null result into 0.
            var noQuoteCount = this.GetDataByScalar<long>(@"select count(Distinct FK_INQUIRE_BILL_NO) from BILL_QUOTE where [isdeleted] = 0 and [FK_INQUIRE_BILL_NO] is not null").GetValueOrDefault();
            // Subtracts the quoted inquiries from the table's row count; for example 10 rows with
            // 4 quoted give 6.
            return base.GetRowCount() - noQuoteCount;
        }

        /// <summary>
        /// 获取[abiz先删除的单据列表] 若成功删除！则在返回的公共参数AbizBillId中回填abiz_bill_id
        /// </summary>
        /// <param name="quabevoUserId">abiz关联ID</param>
        /// <returns>获取[abiz先删除的单据列表]</returns>
        public IEnumerable<InquiryInfo> GetQuabevoNeedDelList(long quabevoUserId)
        {
            // Picks rows deleted here (IsDeleted=1) that still carry a remote bill id, are not yet
            // marked remotely deleted, and belong to the given user.
            return GetList(@"select * from BILL_Inquire where IsDeleted=1 and IsQuabevoDeleted=0 and QuabevoBillId!=0 and QuabevoUserId=@quabevoUserId", new { quabevoUserId });
        }
    }
}
