/*
 * Login request body sent to the platform: it identifies the client machine and version and
 * carries the user's credentials and login mode. New is a factory that fills every field from its
 * arguments, the JSON names come from the JsonProperty attributes, and the error fields are
 * inherited from QuabevoEntity.
 */
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.QuabevoInfo
{
    public class QuabevoLoginInfo:QuabevoEntity
    {
        /// <summary>
        /// 用户ID
        /// </summary>
        [JsonProperty("clientId")]
        public string ClientId { get; set; }

        /// <summary>
        /// 计算机名
        /// </summary>
        [JsonProperty("computerName")]
        public string ComputerName { get; set; }

        /// <summary>
        /// 客户端版本号
        /// </summary>
        [JsonProperty("clientVersionNo")]
        public string ClientVersionNo { get; set; }

        /// <summary>
        /// 操作系统版本
        /// </summary>
        [JsonProperty("operationSystemVersion")]
        public string OperationSystemVersion { get; set; }

        /// <summary>
        /// 是否完善买家信息(1没填完，0填完)
        /// </summary>
        [JsonProperty("hasBuyerInfo")]
        public string HasBuyerInfo { get; set; }

        /// <summary>
        /// 登录名
        /// </summary>
        [JsonProperty("logonUserName")]
        public string LogonUserName { get; set; }

        /// <summary>
        /// 登录密码
        /// </summary>
        [JsonProperty("logonPassword")]
        public string LogonPassword { get; set; }

        /// <summary>
        /// 登录标识(1自动登录 0正常登录)
        /// </summary>
        [JsonProperty("loginFlag")]
        public string LoginFlag { get; set; }

        /// <summary>
        /// Copies each argument into the matching property without checks, so null or empty values
        /// are sent as given; loginFlag defaults to "0", so callers must pass it explicitly for any
        /// other mode.
        /// </summary>
        public static QuabevoLoginInfo New(string clientId,string computerName,string clientVersionNo,string operationSystemVersion,
            string hasBuyerInfo,string logonUserName,string logonPassword,string loginFlag="0")
        {
            var newInfo = new QuabevoLoginInfo()
            {
                ClientId = clientId,
                ComputerName = computerName,
                ClientVersionNo = clientVersionNo,
                OperationSystemVersion = operationSystemVersion,
                HasBuyerInfo = hasBuyerInfo,
                LogonUserName = logonUserName,
                LogonPassword = logonPassword,
                LoginFlag = loginFlag
            };
            return newInfo;
        }
    }
}
