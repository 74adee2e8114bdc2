using Quabevo.Core.Common;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.QuabevoInfo {
    /// <summary>
    /// The machine and client fields are filled from SOACaller.Computer when the object is built.
    /// The caller fills the five titles and the count.
    /// </summary>
    public class QuabevoCustomPropertyRecord {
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
        public string OperationSystemVersion { get; set; }

        /// <summary>
        /// 客户端信息来源
        /// </summary>
        [JsonProperty("clientSource")]
        public string ClientSource { get; set; }

        /// <summary>
        /// 机器码
        /// </summary>
        [JsonProperty("macAddress")]
        public string MACAddress { get; set; }

        /// <summary>
        /// 自定义类型标示
        /// </summary>
        [JsonProperty("sourceType")]
        public string PropertyType { get; set; }

        /// <summary>
        /// 属性名称 1
        /// </summary>
        [JsonProperty("title1")]
        public string Property1 { get; set; }

        /// <summary>
        /// 属性名称 2 
        /// </summary>
        [JsonProperty("title2")]
        public string Property2 { get; set; }

        /// <summary>
        /// 属性名称 3
        /// </summary>
        [JsonProperty("title3")]
        public string Property3 { get; set; }

        /// <summary>
        /// 属性名称 4
        /// </summary>
        [JsonProperty("title4")]
        public string Property4 { get; set; }

        /// <summary>
        /// 属性名称 5
        /// </summary>
        [JsonProperty("title5")]
        public string Property5 { get; set; }

        /// <summary>
        /// 自定义属性的个数必须和属性值数量保持一致
        /// </summary>
        [JsonProperty("selfdefineNum")]
        public int PropertyCount { get; set; }


        /// <summary>
        /// Every new record takes the current machine identity, so callers need not copy these
        /// fields by hand.
        /// </summary>
        public QuabevoCustomPropertyRecord() {
            ClientId = SOACaller.Computer.ClientId;
            MACAddress = SOACaller.Computer.MacAddress;
            ComputerName = SOACaller.Computer.ComputerName;
            ClientVersion = SOACaller.Computer.ClientVersionNumber;
            // Fills OperationSystemVersion, which is sent as "operationSystemVersion", the same
            // key QuabevoBasicInfo uses.
            OperationSystemVersion = SOACaller.Computer.OSProductName;
            ClientSource = SOACaller.Computer.SourceMark;
        }
    }
}
