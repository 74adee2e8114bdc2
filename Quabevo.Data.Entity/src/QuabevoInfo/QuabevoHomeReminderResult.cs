/*
 * Holds the home reminder settings read from JSON: background content and image address, a start
 * count, an interval and an on or off status. StartCount and Status arrive as strings, while
 * TimeOut is a long.
 */
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.QuabevoInfo {
    public class QuabevoHomeReminderResult {
        /// <summary>
        /// 背景图内容
        /// </summary>
        [JsonProperty("content")]
        public string Content { get; set; }

        /// <summary>
        /// 启动次数
        /// </summary>
        [JsonProperty("startCount")]
        public string StartCount { get; set; }

        /// <summary>
        /// 间隔时间
        /// </summary>
        [JsonProperty("timeOut")]
        public long TimeOut { get; set; }

        /// <summary>
        /// 背景图地址
        /// </summary>
        [JsonProperty("reminderUrl")]
        public string ReminderUrl { get; set; }

        /// <summary>
        /// 是否开启提示(1--开启提示，2--不开启)
        /// </summary>
        [JsonProperty("status")]
        public string Status { get; set; }
    }
}
