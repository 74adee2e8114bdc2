/*
 * Holds a total count and a list of inquiry entries from a JSON response; nothing here ties
 * TotalCount to the number of entries in Infos.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoInfo.InquiryAndQuotation;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.QuabevoInfo.Soa.ResponseInfo
{
    /// <summary>
    /// 获取询价单列表返回对象
    /// </summary>
    public class QuabevoListInquireResponseInfo : QuabevoResponseInfoBase
    {
        [JsonProperty("count")]
        public int TotalCount { get; set; }

        [JsonProperty("list")]
        public IList<QuabevoListInquiryInfo> Infos { get; set; }

    }
}
