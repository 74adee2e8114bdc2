using Quabevo.Core.Common;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.QuabevoInfo {
    /// <summary>
    /// 基础信息记录
    /// </summary>
    public class QuabevoBehaviorsLog {
        /// <summary>
        /// The class summary is the one QuabevoBasicInfo carries, yet this type does not derive
        /// from it.
        /// </summary>
        [JsonProperty("clientId")]
        public string ClientId { get; set; }
        /// <summary>
        /// 机器码
        /// </summary>
        [JsonProperty("macAddress")]
        public string MACAddress { get; set; }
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

        /// <summary>
        /// Free-form description of the logged behaviour; it is the only field callers are expected
        /// to set.
        /// </summary>
        [JsonProperty("summaryInfo")]
        public string SummaryInfo { get; set; }

        /// <summary>
        /// Same identity fill as the other log entities, taken from SOACaller.Computer when the
        /// object is built.
        /// </summary>
        public QuabevoBehaviorsLog() {
            ClientId = SOACaller.Computer.ClientId;
            MACAddress = SOACaller.Computer.MacAddress;
            ComputerName = SOACaller.Computer.ComputerName;
            ClientVersion = SOACaller.Computer.ClientVersionNumber;
            OperationSystemName = SOACaller.Computer.OSProductName;
            ClientSource = SOACaller.Computer.SourceMark;
        }
    }
}
