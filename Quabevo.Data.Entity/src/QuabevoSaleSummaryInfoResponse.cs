/*
 * Response wrapper mapping the "data" array to sale summary rows; Infos remains null without a
 * "data" key.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Core.Infrastructure;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity {
    public class QuabevoSaleSummaryInfoResponse : QuabevoResponseInfoBase {
        [JsonProperty("data")]
        public IList<SaleSummaryInfo> Infos { get; set; }
    }
}
