/*
 * Row of the quotation list, deserialized from JSON; addedTime and effectiveTime become QuoteDate
 * and QuoteDeadlineDate, and TotalPrice is a double, so prices carry binary floating-point
 * rounding.
 */
using Newtonsoft.Json;
using System;

namespace Quabevo.Data.Entity.QuabevoInfo.InquiryAndQuotation
{
    public class QuabevoListQuotationInfo:QuabevoEntity
    {
        [JsonProperty("num")]
        public int IndexNo { get; set; }

        [JsonProperty("quotationId")]
        public long QuotationId { get; set; }

        [JsonProperty("addedTime")]
        public DateTime QuoteDate { get; set; }

        [JsonProperty("effectiveTime")]
        public DateTime QuoteDeadlineDate { get; set; }
        
        /// <summary>
        /// 供应商
        /// </summary>
        [JsonProperty("comName")]
        public string ComName { get; set; }

        [JsonProperty("totalPrice")]
        public double TotalPrice { get; set; }

        /// <summary>
        /// False when hasRead is missing from the row.
        /// </summary>
        [JsonProperty("hasRead")]
        public bool HasRead { get; set; }
    }
}
