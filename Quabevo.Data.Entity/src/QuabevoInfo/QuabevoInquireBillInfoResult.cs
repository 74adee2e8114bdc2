/*
 * Reply to publishing an inquiry: the new inquiry id and the product ids as one string.
 */
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.QuabevoInfo
{
    public class QuabevoInquireBillInfoResult:QuabevoEntity
    {
        [JsonProperty("inquiryId")]
        public long InquiryId { get; set; }
        [JsonProperty("inquiryProdIds")]
        public string InquiryProdIds { get; set; }
    }
}
