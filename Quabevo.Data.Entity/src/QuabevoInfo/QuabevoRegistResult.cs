using Newtonsoft.Json;

namespace Quabevo.Data.Entity.QuabevoInfo
{
    /// <summary>
    /// 注册后返回信息
    /// </summary>
    public class QuabevoRegistResult:QuabevoEntity
    {
        /// <summary>
        /// 登录名
        /// </summary>
        [JsonProperty("logonName")]
        public string LoginName { get; set; }

        /// <summary>
        /// 登录密码
        /// </summary>
        [JsonProperty("passWord")]
        public string Password { get; set; }
    }
}
