/*
 * Plain data holder for an unread supplier quote, implementing IMessageCenterInfo for the message
 * center. The static New factory fills every property in one call.
 */
using Quabevo.Core.Common;
using Quabevo.Module.Interface.Home.ViewModels;
using System;
namespace Quabevo.Module.Home.ViewModels
{
    public class UnReadQuoteInfo : IMessageCenterInfo
    {
        public string BillNo { get; set; }
        public string InquireTitle { get; set; }
        public string SupplierName { get; set; }
        public string ProdAbstract { get; set; }
        public int ProdInfoCont { get; set; }
        public DateTime? QuoteDate { get; set; }
        public decimal? ProdTotalPrice { get; set; }
        /// <summary>
        /// The price parameter is a non-nullable decimal, so ProdTotalPrice is never null when
        /// built here. Called with six arguments, for example a price of 12.5m, it gives
        /// ProdInfoCont 0.
        /// </summary>
        public static UnReadQuoteInfo New(string billNo, string inquireTitle, string supplierName, string prodAbstract,DateTime? quoteDate, decimal prodTotalPrice,int prodInfoCont=0)
        {
            var unReadQuoteInfo = new UnReadQuoteInfo() { BillNo = billNo, InquireTitle = inquireTitle, SupplierName = supplierName, ProdAbstract = prodAbstract, QuoteDate = quoteDate, ProdTotalPrice = prodTotalPrice, ProdInfoCont = prodInfoCont };
            return unReadQuoteInfo;
        }
    } 
}
