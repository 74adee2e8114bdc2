/*
 * Carries a login user name and token under the JSON keys "logUserName" and "token".
 */
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.QuabevoInfo {
    public class TestEntity {
        /// <summary>
        /// 当前登录用户名
        /// </summary>
        [JsonProperty("logUserName")]
        public string logUserName { get; set; }

        /// <summary>
        /// 当前登录用户的有效期
        /// </summary>
        [JsonProperty("token")]
        public string token { get; set; }
    }
}
