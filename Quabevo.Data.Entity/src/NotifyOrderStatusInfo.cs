/*
 * One order status notice from JSON, carrying only its numeric operation type.
 */
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    public class NotifyOrderStatusInfo
    {
        [JsonProperty("operateType")]
        public int OperateType { get; set; }
    }
}
