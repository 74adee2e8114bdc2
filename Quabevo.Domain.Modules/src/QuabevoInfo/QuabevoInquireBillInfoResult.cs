/*
 * Holds an inquiry id and a product id string read from JSON, with each property mapped to its
 * camelCase key.
 */
using Quabevo.Domain.Infrastructure;
using Newtonsoft.Json;

namespace Quabevo.Domain.Modules.QuabevoInfo
{
    public class QuabevoInquireBillInfoResult : QuabevoEntity
    {
        [JsonProperty("inquiryId")]
        public long InquiryId { get; set; }
        [JsonProperty("inquiryProdIds")] 
        public string InquiryProdIds { get; set; }
    }
}
