/*
 * Response with an untyped data field; JSON objects and arrays arrive as Newtonsoft JObject or
 * JArray.
 */
using Quabevo.Core.Common.SOACaller.Builder;
using Quabevo.Data.Entity.QuabevoInfo.InquiryAndQuotation;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.QuabevoInfo.ResponseInfo
{
    public class QuabevoDataResultResponse : QuabevoResponseInfoBase
    {
        [JsonProperty("data")]
        public object Result { get; set; }
    }
}
