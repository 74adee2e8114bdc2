/*
 * Carries a client's login details for JSON serialization under camelCase keys. The static New
 * factory fills every property from its arguments in one call, so callers need not set each
 * property themselves.
 */
using Quabevo.Domain.Infrastructure;
using Newtonsoft.Json;
using Quabevo.Core;
using Quabevo.Core.Common;


namespace Quabevo.Domain.Modules.QuabevoInfo
{
    public class QuabevoLoginInfo : QuabevoEntity
    {
        [JsonProperty("clientId")]
        public string ClientId { get; set; }
        [JsonProperty("computerName")]
        public string ComputerName { get; set; }
        [JsonProperty("clientVersionNo")]
        public string ClientVersionNo { get; set; }
        [JsonProperty("operationSystemVersion")]
        public string OperationSystemVersion { get; set; }
        [JsonProperty("hasBuyerInfo")]
        public string HasBuyerInfo { get; set; }//是否有商家名称及商家账号信息
        [JsonProperty("logonUserName")]
        public string LogonUserName { get; set; }//商家名称
        [JsonProperty("logonPassword")]
        public string LogonPassword { get; set; }
        /// <summary>
        /// Kept as a string rather than a bool or number; New sets it to "0" unless the caller
        /// passes another value.
        /// </summary>
        [JsonProperty("loginFlag")]
        public string LoginFlag { get; set; }

        /// <summary>
        /// Every argument is copied as given, with no checks or trimming, so null or empty values
        /// end up in the serialized output unchanged.
        /// </summary>
        public static QuabevoLoginInfo New(string clientId, string computerName, string clientVersionNo, string operationSystemVersion, string hasBuyerInfo
            , string logonUserName, string logonPassword, string loginFlag = "0")
        {
            var x = new QuabevoLoginInfo
            {
                ClientId = clientId,
                ComputerName = computerName,
                ClientVersionNo = clientVersionNo,
                OperationSystemVersion = operationSystemVersion,
                HasBuyerInfo = hasBuyerInfo,
                LogonUserName = logonUserName,
                LogonPassword = logonPassword,
                LoginFlag = loginFlag,
            
            };
            return x;
        }
    }
}
