/*
 * Pairs a report title key with a count, read from the JSON keys enTitle and commonCount.
 */
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.QuabevoInfo
{
    public class QuabevoReportCommonCountInfos
    {
        [JsonProperty("enTitle")]
        public string Entitle { get; set; }

        [JsonProperty("commonCount")]
        public int CommonCount { get; set; }
    }
}
