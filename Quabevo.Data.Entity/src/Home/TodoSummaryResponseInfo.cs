using Newtonsoft.Json;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;

namespace Quabevo.Data.Entity.Home
{
    public class TodoSummaryResponseInfo : QuabevoResponseInfoBase
    {
        /// <summary>
        /// The service reply's "data" object carries the to-do summary.
        /// </summary>
        [JsonProperty("data")]
        public TodoSummary Summary { get; set; }
    }

    public class TodoSummary
    {
        /// <summary>
        /// The late-order summary arrives under the JSON name "purchase".
        /// </summary>
        [JsonProperty("purchase")]
        public TodoOrderSummary Order { get; set; }
    }
}
