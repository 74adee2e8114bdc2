/*
 * Single tip response; Tip has no JsonProperty, so Newtonsoft binds it to a JSON field named Tip.
 */
using Quabevo.Core.Common.SOACaller.Builder;
using Quabevo.Data.Entity.QuabevoInfo.InquiryAndQuotation;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.QuabevoInfo.ResponseInfo
{
    public class QuabevoSearchTipResponse : QuabevoResponseInfoBase
    {
        public string Tip { get; set; }
    }
}
