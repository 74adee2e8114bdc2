/*
 * Json.NET reads the reply's "data" object into SaftyManageVipInfo, and the other reply fields are
 * inherited from QuabevoResponseInfoBase.
 */
using Quabevo.Core.Common.SOACaller.Builder;
using Quabevo.Data.Entity.QuabevoInfo.InquiryAndQuotation;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.QuabevoInfo.ResponseInfo
{
    /// <summary>
    /// VIP security-management reply, typed through SaftyManageVipInfo.
    /// </summary>
    public class QuabevoSaftyManageResultResponse : QuabevoResponseInfoBase
    {
        /// <summary>
        /// Result stays null when the reply carries no "data" value.
        /// </summary>
        [JsonProperty("data")]
        public SaftyManageVipInfo Result { get; set; }
    }
}
