/*
 * Holds a count and a list of quotation entries from a JSON response; TotalCount is read
 * separately from Infos.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoInfo.InquiryAndQuotation;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.QuabevoInfo.Soa.ResponseInfo
{
    public class QuabevoListQuotationResponseInfo:QuabevoResponseInfoBase
    {
        [JsonProperty("count")]
        public int TotalCount { get; set; }

        [JsonProperty("list")]
        public IList<QuabevoListQuotationInfo> Infos { get; set; }
    }
}
