/*
 * Json.NET reads the reply's "data" object into MainAccountVipInfo, and the other reply fields are
 * inherited from QuabevoResponseInfoBase.
 */
using Quabevo.Core.Common.SOACaller.Builder;
using Quabevo.Data.Entity.QuabevoInfo.InquiryAndQuotation;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.QuabevoInfo.ResponseInfo
{
    /// <summary>
    /// Main-account VIP reply, typed through MainAccountVipInfo.
    /// </summary>
    public class QuabevoMainAccountResultResponse : QuabevoResponseInfoBase
    {
        /// <summary>
        /// Result stays null when the reply carries no "data" value.
        /// </summary>
        [JsonProperty("data")]
        public MainAccountVipInfo Result { get; set; }
    }
}
