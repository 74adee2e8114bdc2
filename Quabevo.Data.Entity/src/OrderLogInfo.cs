/*
 * Holds one interchange record entry: its text under context and its time under operateTime.
 */
namespace Quabevo.Data.Entity
{
    using Newtonsoft.Json;
    using System;

    public class OrderLogInfo
    {
        [JsonProperty("context")]
        public string Context { get; set; }

        [JsonProperty("operateTime")]
        public DateTime OperateTime { get; set; }
    }
}
