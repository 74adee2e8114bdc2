/*
 * Turns a quote bill entity into an unread-quote entry for the home message center. New copies the
 * bill number, inquiry title, supplier, product summary and quote date, and takes the line count
 * from the bill's UIProdInfos.
 */
using Quabevo.Data.Entity;
using System;

namespace Quabevo.View.Home.ViewModels
{
    public class UnReadQuoteInfo : IMessageCenterInfo
    {
        public string BillNo { get; set; }

        public String InquireTitle { get; set; }

        public String SupplierName { get; set; }

        public String ProdAbstract { get; set; }

        public int ProdInfoCont { get; set; }

        public DateTime? QuoteDate { get; set; }

        /// <summary>
        /// 行合计
        /// </summary>
        public Decimal? ProdTotalPrice { get; set; }

        /// <summary>
        /// ProdTotalPrice comes from the bill's AggregateAmount and keeps it null if that amount is
        /// null. QuoteDate stays nullable as well.
        /// </summary>
        public static UnReadQuoteInfo New(QuoteBillInfo billInfo)
        {
            UnReadQuoteInfo uRecQuoteInfo  = new UnReadQuoteInfo()
            {
                BillNo = billInfo.BillNo,
                InquireTitle = billInfo.InquireTitle,
                SupplierName = billInfo.SupplierName,
                ProdAbstract = billInfo.ProdAbstract,
                QuoteDate = billInfo.QuoteDate,
                ProdTotalPrice = billInfo.AggregateAmount,
                ProdInfoCont = billInfo.UIProdInfos.Count
            };
            return uRecQuoteInfo;
        }
    }
}
