/*
 * Holds an activity reply read from JSON: a status string for whether the activity runs, a link
 * address and a key, each mapped to its JSON name.
 */
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.QuabevoInfo {
    /// <summary>
    /// 活动内容展示,
    /// </summary>
    public class QuabevoActivityResult {
        /// <summary>
        /// 活动是否正在进行，1表示进行0表示已结束
        /// </summary>
        [JsonProperty("activityStatus")]
        public string ActivityStatus { get; set; }

        /// <summary>
        /// 链接地址
        /// </summary>
        [JsonProperty("linkUrl")]
        public string LinkUrl { get; set; }

        [JsonProperty("key")]
        public string Key { get; set; }
    }
}
