using System;

namespace Quabevo.Data.Entity.Home
{
    /// <summary>
    /// Read-only summary of an unread supplier quote, shown as a to-do item. It raises no change
    /// notifications.
    /// </summary>
    public class UnReadQuoteInfo : ITodoBillInfo
    {

        #region 属性

        /// <summary>
        /// 标题
        /// </summary>
        public string InquireTitle { get; set; }
        /// <summary>
        /// 供应商
        /// </summary>
        public string SupplierName { get; set; }

        /// <summary>
        /// 摘要
        /// </summary>
        public string ProdAbstract { get; set; }

        /// <summary>
        /// 商品条数
        /// </summary>
        public int ProdInfoCont { get; set; }

        /// <summary>
        /// 报价日期
        /// </summary>
        public DateTime? QuoteDate { get; set; }

        /// <summary>
        /// 商品总价
        /// </summary>
        public decimal? ProdTotalPrice { get; set; }
        /// <summary>
        /// 单据编号
        /// </summary>
        /// <value>The bill no.</value>
        public string BillNo { get; set; }
        /// <summary>
        /// 待办信息
        /// </summary>
        /// <value>The info of the todo.</value>
        public TodoInfo TodoInfo { get; set; }

        #endregion

        #region 静态方法

        /// <summary>
        /// 根据对应报价单生成所有对应信息的实体
        /// </summary>
        /// <param name="billInfo">对应报价单</param>
        public static UnReadQuoteInfo New(QuoteBillInfo billInfo,TodoInfo todoInfo)
        {
            // ProdTotalPrice comes from AggregateAmount, and ProdInfoCont is the count of
            // UIProdInfos rather than ProdInfos. billInfo must be non-null and must have
            // UIProdInfos set.
            UnReadQuoteInfo info = new UnReadQuoteInfo { TodoInfo = todoInfo, BillNo = billInfo.BillNo, InquireTitle = billInfo.InquireTitle, SupplierName = billInfo.SupplierName, ProdAbstract = billInfo.ProdAbstract, QuoteDate = billInfo.QuoteDate, ProdTotalPrice = billInfo.AggregateAmount, ProdInfoCont = billInfo.UIProdInfos.Count };

            return info;
        }
#endregion
    }
   
}
