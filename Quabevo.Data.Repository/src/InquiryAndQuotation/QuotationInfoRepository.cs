/*
 * Reads and writes quotation bills in BILL_QUOTE, each linked to an inquiry bill through
 * FK_INQUIRE_BILL_NO. Lookups and views mostly filter on IsDeleted, while deletion goes through
 * the base Remove. The quote index within an inquiry is read from a fixed position of BillNo, and
 * unread quotes are tracked with HasRead.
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
    /// 报价询价单数据层实现
    /// </summary>
    public class QuotationInfoRepository : Respository<QuotationInfo>, IQuotationInfoRepository, IRespository
    {
        #region 查询
        /// <summary>
        /// 根据以报价单ID,获取报价单完整信息
        /// </summary>
        /// <param name="id">报价单ID</param>
        /// <returns></returns>
        public QuotationInfo GetQuotationInfo(long id)
        {
            // SingleOrDefault returns null for no match and throws if more than one live row has
            // this ID.
            var result = this.GetList(@"select * from BILL_Quote where IsDeleted=0 and ID=@ID",
                new { ID = id }).SingleOrDefault();
            return result;
        }
        /// <summary>
        /// 根据以报价单编号,获取报价单完整信息
        /// </summary>
        /// <param name="billNo">报价单编号</param>
        /// <returns></returns>
        public QuotationInfo GetQuotationInfo(string billNo)
        {
            // Same as the ID lookup: null when absent, and an exception if two live quotes share
            // the bill number.
            var result = this.GetList(@"select * from BILL_Quote where IsDeleted=0 and BillNo=@BillNo",
                new { BillNo = billNo }).SingleOrDefault();
            return result;
        }
        /// <summary>
        /// 获取列表视图
        /// </summary>
        /// <returns></returns>
        public IEnumerable<QuotationInfo> GetViewList()
        {

            // Loads every live quote; the query expression passes rows through unchanged before
            // they are listed.
            var result = (from detail in this.GetList(@"select * from BILL_Quote WHERE isdeleted = 0")
                          select detail).ToList();
            return result;
        }

        public IEnumerable<QuotationInfo> GetViewList(int page, int resultsPerPage)
        {
            // Inner join with BILL_Inquire adds the inquiry's BillTitle as InquireTitle; a quote
            // whose inquiry number matches no inquiry row is left out.
            string sql = "select t1.*,t2.[BillTitle] InquireTitle from BILL_QUOTE t1,BILL_Inquire t2  where t1.FK_INQUIRE_BILL_NO=t2.[BillNo] and  t1.IsDeleted=0 order by t1.BillNo desc ";
            // Zero-based page; a negative page returns all rows, and page 1 with 10 per page adds
            // LIMIT 10, 10.
            if (page >= 0)
                sql = string.Format("{0} LIMIT {1}, {2} ", sql, page * resultsPerPage, resultsPerPage);

            return this.GetList(sql);
        }

        public IEnumerable<QuotationInfo> GetList(bool isIncludeDeleted)
        {
            // With isIncludeDeleted true no WHERE clause is added, so deleted quotes are returned
            // too.
            string sql = string.Format("select * from BILL_Quote {0}", isIncludeDeleted ? "" : "where IsDeleted=0");
            return this.GetList(sql);
        }
        #endregion

        /// <summary>
        /// 插入报价单报价信息
        /// </summary>
        /// <param name="billInfo">报价单报价信息</param>
        public object InsertQuotationInfo(QuotationInfo billInfo)
        {
            // Add runs only if Check returns without throwing for this number in the Quotation
            // module.
            PrimaryNumChecker.Check(SystemModule.Quotation, billInfo.BillNo);
            return Add(billInfo);
        }
        /// <summary>
        /// 更新报价单报价信息
        /// </summary>
        /// <param name="billInfo">报价单报价信息</param>
        public void UpdateQuotationInfo(QuotationInfo billInfo)
        {
            Modify(billInfo);
        }
        /// <summary>
        /// 删除报价单报价信息
        /// </summary>
        /// <param name="billInfo">报价单报价信息</param>
        public void DeleteQuotationInfo(QuotationInfo billInfo)
        {
            Remove(billInfo);
        }

        public long GetQuoteMaxIndexNo(string inquireBillNo)
        {
            // Characters 18–19 of BILLNO are read as the quote's index under its inquiry; there is
            // no IsDeleted filter, so deleted quotes count toward the maximum, which is 0 when the
            // inquiry has no quotes.
            var result = GetDataByScalar<long>(@"select ifnull(max(no),0) sequence from (SELECT cast(substr(BILLNO,18,2) as int) no FROM BILL_QUOTE WHERE FK_INQUIRE_BILL_NO=@BillNO) a", new { @BillNO = inquireBillNo });
            // A null scalar result is turned into 0.
            if (result == null)
            {
                return 0;
            }
            return result.GetValueOrDefault();
        }

        public long NoReadQuoteCount()
        {
            // Counts live quotes not yet read; a null result becomes 0.
            var result = GetDataByScalar<long>(@"select count(*) from BILL_QUOTE WHERE [isdeleted] = 0 and HasRead=0");
            if (result == null)
            {
                return 0;
            }
            return result.GetValueOrDefault();
        }

        public List<QuotationInfo> NoReadQuoteInfos()
        {
            // Returns every row with HasRead=0, deleted or not.
            return GetList(@"select * from BILL_QUOTE WHERE HasRead=0").ToList();
        }

        public List<QuotationInfo> GetCompareQuotesByInquireBillNo(string inquireBillNo)
        {
            // All live quotes for one inquiry, for side-by-side comparison.
            return GetList(@"select * from BILL_QUOTE WHERE [isdeleted] = 0 and FK_INQUIRE_BILL_NO=@BillNO ", new { @BillNO = inquireBillNo }).ToList();
        }
    }
}
