/*
 * Logout request body: the login name plus the client's id, machine name, version and OS name. New
 * takes only the login name and reads the rest from SOAHelper's static values at the moment it is
 * called, so the request describes the current machine.
 */
using Quabevo.Core.Infrastructure.Helpers;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.QuabevoInfo
{
    public class QuabevoLogoutInfo:QuabevoEntity
    {
        /// <summary>
        /// 登录名
        /// </summary>
        [JsonProperty("logonUserName")]
        public string LoginName { get; set; }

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
        /// No check on loginName, so a null or empty name goes into the request unchanged.
        /// </summary>
        public static QuabevoLogoutInfo New(string loginName)
        {
            var newInfo = new QuabevoLogoutInfo()
            {
                LoginName = loginName,
                ClientId = SOAHelper.ClientId,
                ComputerName = SOAHelper.ComputerName,
                ClientVersionNo = SOAHelper.ClientVersionNumber,
                OperationSystemVersion = SOAHelper.OSProductName
            };
            return newInfo;
        }

    }
}
