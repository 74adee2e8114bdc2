/*
 * Reply holding one inquiry id and one quotation id, plus the error fields inherited from
 * QuabevoEntity; both ids are 0 when absent.
 */
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.QuabevoInfo.InquiryAndQuotation
{
    public class QuabevoQueryNewQuotationResult:QuabevoEntity
    {
        /// <summary>
        /// 询价单ID
        /// </summary>
        [JsonProperty("inquiryId")]
        public long InquiryId { get; set; }

        /// <summary>
        /// 报价单ID
        /// </summary>
        [JsonProperty("quotationId")]
        public long QuotationId { get; set; }
    }
}
