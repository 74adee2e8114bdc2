/*
 * Response wrapper mapping the "data" array to purchase receipt aggregate rows; an absent "data"
 * leaves Infos null.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity {
    public class QuabevoPurchaseEnterwarehouseAggregateInfoResponse : QuabevoResponseInfoBase {
        [JsonProperty("data")]
        public IList<PurchaseEnterwarehouseAggregateInfo> Infos { get; set; }
    }
}
