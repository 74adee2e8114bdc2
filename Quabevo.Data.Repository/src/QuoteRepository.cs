/*
 * Handles quote bills in BILL_QUOTE and derives each quote's ordered status from
 * BILL_PURCHASE_ORDER rows whose FK_QUOTE_BILL_NO names it. Single-quote lookups fill Status
 * through GetOrderedStatus, which runs one count query per call. The unpaged view instead fetches
 * all ordered quote numbers once through GetOrderedBillNos and marks quotes from that list. It
 * also folds the one-row-per-product result of a join with bill_prod_info into one QuoteBillInfo
 * per Id, carrying its product lines.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository.Base;
using Quabevo.Data.Repository.Interface.Receiver;


namespace Quabevo.Data.Repository
{
    /// <summary>
    /// 报价单操作类
    /// </summary>
    public class QuoteRepository : Respository<QuoteBillInfo>, IQuoteRepository, IRespository
    {
        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public QuoteRepository()
            : base()
        {

        }

        #endregion

        #region 函数

        /// <summary>
        /// 获得报价对象
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public QuoteBillInfo GetQuoteBillInfo(long id)
        {
            // SingleOrDefault gives null when nothing matches and throws if more than one live row
            // shares the Id. Status is filled only for a quote that was found.
            QuoteBillInfo item = GetList( @"select * from BILL_Quote where IsDeleted=0 and ID=@ID",new 
            {
                @ID=id
            }).SingleOrDefault();

            if (item != null){
                item.Status = GetOrderedStatus(item.BillNo);
            }

            return item;
        }

        /// <summary>
        /// 获得报价对象
        /// </summary>
        /// <param name="billNo"></param>
        /// <returns></returns>
        public QuoteBillInfo GetQuoteBillInfo(string billNo)
        {
            // Follows the same pattern keyed by BillNo. A duplicate live BillNo makes
            // SingleOrDefault throw.
            QuoteBillInfo quote = GetList("select * from BILL_Quote where IsDeleted=0 and BillNo=@BillNo",new {
                @BillNo=billNo}).SingleOrDefault();
            if (quote != null){
                quote.Status = GetOrderedStatus(quote.BillNo);
            }
            return quote;
        }

        /// <summary>
        /// 获取报价订购状态
        /// </summary>
        /// <param name="billNo"></param>
        /// <returns></returns>
        public string GetOrderedStatus(string billNo)
        {
            // Counts live orders naming this quote. A null scalar compares as false against 0, so
            // it falls through to 未订购 like a zero count.
            if (GetDataByScalar<long>(
                @"select count(FK_QUOTE_BILL_NO) from BILL_PURCHASE_ORDER where [isdeleted] = 0 and [FK_QUOTE_BILL_NO] =@billNo"
                ,new { @billNo=billNo}) > 0)
            {
                return "已订购";
            }
            else
            {
                return "未订购";
            }
        }

        #endregion

        #region IQuoteRepository 成员

        /// <summary>
        /// 获取报价视图
        /// </summary>
        /// <returns></returns>
        public System.Collections.Generic.IEnumerable<QuoteBillInfo> GetViewList()
        {
            // The join yields one row per live product line of type ProdInfoOfQuote. A quote with
            // no such lines still yields one row, with null product columns.
            var items =
                GetList(
                @"
            SELECT   t1.*, p.[prodcustomno], p.[prodname]
            FROM     BILL_Quote t1  LEFT JOIN bill_prod_info p ON p.[prod_type] = 'ProdInfoOfQuote' AND p.[fk_bill_no] = t1.[billno] AND p.[isdeleted] = 0
            WHERE    t1.[isdeleted] = 0")
                .ToList();

            // The ordered numbers are fetched once and then checked for each quote, rather than
            // running a query per quote.
            List<string> orderedBillNos = GetOrderedBillNos().ToList();

            //进行分组处理
            Dictionary<long, QuoteBillInfo> quotes = new Dictionary<long, QuoteBillInfo>();
            foreach (var item in items)
            {

                // Rows without a positive Id are skipped.
                if (item != null && item.Id > 0)
                {
                    if (!quotes.ContainsKey(item.Id))
                    {
                        // Status is set only on the first row seen for an Id; later rows for that
                        // Id only add product lines. Quotes not in the list keep whatever Status
                        // was mapped from the row.
                        if(orderedBillNos.Contains(item.BillNo))
                        {
                            item.Status = "已订购";
                        }
                        quotes.Add(item.Id,item);
                    }

                    if (quotes[item.Id].ProdInfos == null)
                    {
                        quotes[item.Id].ProdInfos = new List<ProdInfoOfQuote>();
                    }

                    // For example, a quote with three product lines arrives as three rows and ends
                    // as one QuoteBillInfo with three ProdInfos. A quote with no lines gets a
                    // single entry whose name and custom number are null.
                    quotes[item.Id].ProdInfos.Add(new ProdInfoOfQuote { ProdName = item.ProdName, ProdCustomNo = item.ProdCustomNo });

                }

            }
            // Results are sorted by QuoteDate ascending, whatever order the joined rows came in.
            return quotes.Values.OrderBy(bill => bill.QuoteDate).ToList();
        }

        /// <summary>
        /// 获取报价视图
        /// </summary>
        /// <param name="page"></param>
        /// <param name="resultsPerPage"></param>
        /// <returns></returns>
        public System.Collections.Generic.IEnumerable<QuoteBillInfo> GetViewList(int page, int resultsPerPage)
        {
            // This is an inner join, so quotes whose FK_INQUIRE_BILL_NO matches no inquiry row are
            // left out. The inquiry's BillTitle comes back as InquireTitle. A negative page
            // returns all rows; otherwise LIMIT takes page * resultsPerPage as the offset and
            // resultsPerPage as the count.
            string sql = "select t1.*,t2.[BillTitle] InquireTitle from BILL_QUOTE t1,BILL_Inquire t2  where t1.FK_INQUIRE_BILL_NO=t2.[BillNo] and  t1.IsDeleted=0 order by t1.BillNo desc ";
            if (page >= 0)
                sql = string.Format("{0} LIMIT {1}, {2} ", sql, page * resultsPerPage, resultsPerPage);

            return GetList(sql);
        }

        public IEnumerable<QuoteBillInfo> GetList()
        {
            return GetList("select * from BILL_Quote where IsDeleted=0");
        }

        public object InsertQuoteBillInfo(QuoteBillInfo billInfo)
        {
            // SuperiorInfo must be set: its BillNo becomes the link to the inquiry before the row
            // is added.
            billInfo.FK_INQUIRE_BILL_NO = billInfo.SuperiorInfo.BillNo;
            return Add(billInfo);
        }

        public void UpdateQuoteBillInfo(QuoteBillInfo billInfo)
        {
            Modify(billInfo);
        }

        public void DeleteQuoteBillInfo(QuoteBillInfo billInfo)
        {
            Remove(billInfo);
        }
        /// <summary>
        /// 获取当前该询价单已报价数量
        /// </summary>
        /// <param name="inquireBillNo"></param>
        /// <returns></returns>
        public long  GetQuoteMaxIndexNo(string inquireBillNo)
        {
            // Reads the two characters at 1-based positions 18 and 19 of each quote BillNo for the
            // inquiry, casts them to int and takes the maximum. For example, "07" gives 7, and
            // ifnull returns 0 when the inquiry has no quotes. Flagged quotes are included.
            return GetDataByScalar<long>(
                @"select ifnull(max(no),0) sequence from (SELECT cast(substr(BILLNO,18,2) as int) no FROM BILL_QUOTE WHERE FK_INQUIRE_BILL_NO=@BillNO) a",
                new
                {
                    @BillNO=inquireBillNo
                }).GetValueOrDefault();
              
        }
		
		/// <summary>
        /// 未读报价单数量
        /// </summary>
        /// <returns></returns>
        public long NoReadQuoteCount()
        {
            // Counts live quotes that are still flagged unread. A null scalar becomes 0.
            return GetDataByScalar<long>(@"select count(*) from BILL_QUOTE WHERE [isdeleted] = 0 and HasRead=0").GetValueOrDefault();
        }



        #endregion

        /// <summary>
        /// 获取未读报价单列表
        /// </summary>
        /// <returns></returns>
        public List<QuoteBillInfo> NoReadQuoteInfos()
        {
            // Filters on HasRead only, whatever the value of IsDeleted.
            return GetList("select * from BILL_QUOTE WHERE HasRead=0").ToList();
        }

        public List<QuoteBillInfo> GetCompareQuotesByInquireBillNo(string inquireBillNo)
        {
            return GetList(@"select * from BILL_QUOTE WHERE [isdeleted] = 0 and FK_INQUIRE_BILL_NO=@BillNO ",
                new { @BillNO = inquireBillNo }).ToList();
        }

        
        public long OrderedQuoteCount()
        {
            // Distinct makes a quote with several live orders count once.
            return GetDataByScalar<long>(@"select count(Distinct FK_QUOTE_BILL_NO) from BILL_PURCHASE_ORDER where [isdeleted] = 0 and [FK_QUOTE_BILL_NO] is not null").GetValueOrDefault();
        }

        public IEnumerable<string> GetOrderedBillNos()
        {
            // Each quote number is aliased to BillNo so it maps onto QuoteBillInfo, and is then
            // projected to strings.
            return GetList(@"select Distinct FK_QUOTE_BILL_NO BillNo from BILL_PURCHASE_ORDER where [isdeleted] = 0 and [FK_QUOTE_BILL_NO] is not null").Select(x=>x.BillNo).Distinct();
        }
    }
}
