/*
 * Response wrapper reading "data" into warehouse flow detail rows; Infos stays null if the key is
 * absent.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity {
    public class QuabevoWarehouseFlowDetailInfoResponse : QuabevoResponseInfoBase {
        [JsonProperty("data")]
        public IList<WarehouseFlowDetailInfo> Infos {
            get;
            set;
        }
    }
}
