/*
 * SMS list response: data is an array of objects, each read into SMS with only its message text
 * kept; other fields are ignored.
 */
using Quabevo.Core.Common.SOACaller.Builder;
using Quabevo.Data.Entity.QuabevoInfo.InquiryAndQuotation;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Quabevo.Data.Entity.QuabevoInfo.ResponseInfo
{
    public class QuabevoSMSListResponse : QuabevoResponseInfoBase
    {
        [JsonProperty("data")]
        public IList<SMS> Infos { get; set; }

        public class SMS
        {
            [JsonProperty("message")]
            public string Message { get; set; }
        }
    }
}
