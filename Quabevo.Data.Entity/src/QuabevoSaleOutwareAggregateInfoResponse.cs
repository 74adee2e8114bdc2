/*
 * Response wrapper whose "data" array fills Infos with sales outbound aggregate rows; without
 * "data", Infos remains null.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Core.Infrastructure;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity {
    public class QuabevoSaleOutwareAggregateInfoResponse : QuabevoResponseInfoBase {
        [JsonProperty("data")]
        public IList<QuabevoSaleOutwareAggregateInfo> Infos { get; set; }
    }
}
