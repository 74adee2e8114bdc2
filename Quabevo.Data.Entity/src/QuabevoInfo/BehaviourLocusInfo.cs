/*
 * Adds an identifier, record type, client-side time and source to the fields inherited from
 * QuabevoBasicInfo, each bound to a camel-case JSON key.
 */
using System;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.QuabevoInfo
{
    public class BehaviourLocusInfo : QuabevoBasicInfo
    {
        [JsonProperty("guid")]
        public string GUID { get; set; }

        [JsonProperty("buriedType")]
        public string BURIED_TYPE { get; set; }

        [JsonProperty("clientAddedTime")]
        public DateTime CLIENT_ADDED_TIME { get; set; }

        [JsonProperty("source")]
        public string Source { get; set; }
        
    }
}
