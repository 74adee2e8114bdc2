/*
 * Holds two settings as strings, so callers must parse them into numbers themselves.
 */
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.QuabevoInfo
{
    public class BehaviourLocusSetting
    {
        [JsonProperty("timeInterval")]
        public string TimeInterval { get; set; }

        [JsonProperty("batchSendNum")]
        public string BatchSendNum { get; set; }
    }
}
