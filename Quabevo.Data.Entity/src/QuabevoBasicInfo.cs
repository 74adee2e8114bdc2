using Newtonsoft.Json;

namespace Quabevo.Data.Entity {
    /// <summary>
    /// 基础信息记录
    /// </summary>
    public class QuabevoBasicInfo {
        /// <summary>
        /// 机器码
        /// </summary>
        [JsonProperty("macAddress")]
        public string MACAddress { get; set; }

        /// <summary>
        /// 电脑社保号
        /// </summary>
        [JsonProperty("clientId")]
        public string ClientId { get; set; }

        /// <summary>
        /// 电脑名称
        /// </summary>
        [JsonProperty("computerName")]
        public string ComputerName { get; set; }

        /// <summary>
        /// 客户端版本号
        /// </summary>
        [JsonProperty("clientVersion")]
        public string ClientVersion { get; set; }

        /// <summary>
        /// 操作系统版本
        /// </summary>
        [JsonProperty("operationSystemVersion")]
        public string OperationSystemName { get; set; }

        /// <summary>
        /// 客户端信息来源
        /// </summary>
        [JsonProperty("clientSource")]
        public string ClientSource { get; set; }
    }
}
