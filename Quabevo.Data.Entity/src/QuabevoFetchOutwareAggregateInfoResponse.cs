/*
 * Response wrapper whose "data" array is read into Infos. Infos stays null when the payload has no
 * "data" key.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity.QuabevoInfo;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity {
    public class QuabevoFetchOutwareAggregateInfoResponse : QuabevoResponseInfoBase {
        [JsonProperty("data")]
        public IList<FetchOutwareAggregateInfo> Infos {
            get;
            set;
        }
    }
}
