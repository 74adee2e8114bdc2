/*
 * Home-page advertisement response: data holds a nested HomeAd with the picture URL and the link
 * URL; Ad is null when data is absent.
 */
using Newtonsoft.Json;
using Quabevo.Data.Entity.QuabevoInfo.InquiryAndQuotation;
using Quabevo.Core.Common.SOACaller.Builder;

namespace Quabevo.Data.Entity.QuabevoInfo.ResponseInfo
{
    public class QuabevoHomeAdResponse : QuabevoResponseInfoBase
    {
        [JsonProperty("data")]
        public HomeAd Ad { get; set; }

        public class HomeAd
        {
            [JsonProperty("picUrl")]
            public string PicUrl { get; set; }

            [JsonProperty("linkUrl")]
            public string LinkUrl { get; set; }
        }
    }
}
