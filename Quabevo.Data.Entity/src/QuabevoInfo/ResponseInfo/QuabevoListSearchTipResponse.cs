/*
 * Search tip list response: data is a JSON array of strings, and Infos is null if the field is
 * absent.
 */
using Quabevo.Core.Common.SOACaller.Builder;
using Quabevo.Data.Entity.QuabevoInfo.InquiryAndQuotation;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Quabevo.Data.Entity.QuabevoInfo.ResponseInfo
{
    public class QuabevoListSearchTipResponse : QuabevoResponseInfoBase
    {
        [JsonProperty("data")]
        public IList<string> Infos { get; set; }
    }
}
