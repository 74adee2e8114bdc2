/*
 * Import result with success, failure and total counts and two file names; these fields sit at the
 * top level of the reply, not under data, and each count is 0 when missing.
 */
using Quabevo.Core.Common.SOACaller.Builder;
using Quabevo.Data.Entity.QuabevoInfo.InquiryAndQuotation;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.QuabevoInfo.ResponseInfo
{
    public class QuabevoImportResponse : QuabevoResponseInfoBase
    {
        [JsonProperty("successNum")]
        public int SuccessNum { get; set; }

        [JsonProperty("failNum")]
        public int FailNum { get; set; }

        [JsonProperty("totalNum")]
        public int TotalNum { get; set; }

        

        [JsonProperty("showFileName")]
        public string ShowFileName { get; set; }

        [JsonProperty("realFileName")]
        public string RealFileName { get; set; }

        
        
    }
}
