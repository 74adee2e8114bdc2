/*
 * Binds a report key and its current use count from JSON; the key reportKey fills the property
 * named Entitle.
 */
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.QuabevoInfo
{
    public class QuabevoReportUsingCountInfos
    {
        [JsonProperty("reportKey")]
        public string Entitle { get; set; }

        [JsonProperty("currentNum")]
        public int UsingCount { get; set; }
    }
}
