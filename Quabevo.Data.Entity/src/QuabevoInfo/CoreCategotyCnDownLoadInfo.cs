/*
 * Reads the row count from the JSON key count into RowCount.
 */
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.QuabevoInfo
{
    public class CoreCategotyCnDownLoadInfo
    {
        [JsonProperty("count")]
        public int RowCount { get; set; }
    }
}
