/*
 * Builds a log record sent after an Excel or manual data import, stamping it with the local
 * machine identity and leaving the import type for the caller to set. Its JSON keys differ from
 * QuabevoBasicInfo: the OS name goes out as "operationSystemName" and the source as "source".
 */
using Quabevo.Core.Common;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.QuabevoInfo {
    /// <summary>
    /// Excel数据导入成功后，记录ABIZ
    /// </summary>
    public class QuabevoExcelImportLogInfo {

        /// <summary>
        /// 客户端版本号
        /// </summary>
        [JsonProperty("clientVersion")]
        public string ClientVersion { get; set; }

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
        /// 操作系统版本
        /// </summary>
        [JsonProperty("operationSystemName")]
        public string OperationSystemName { get; set; }

        /// <summary>
        /// 机器码
        /// </summary>
        [JsonProperty("macAddress")]
        public string MACAddress { get; set; }

        /// <summary>
        /// 客户端信息来源
        /// </summary>
        [JsonProperty("source")]
        public string ClientSource { get; set; }

        /// <summary>
        /// 导入类型：1新手指导引导普通导入，2新手指导引导键盘录入，3助手中的Excel导入，4助手中的手动录入
        /// </summary>
        [JsonProperty("summaryInfo")]
        public string SummaryInfo { get; set; }

        /// <summary>
        /// Reads SOACaller.Computer once, at construction, so later changes there are not
        /// reflected. SummaryInfo is left null here and has to be assigned before sending, as the
        /// string code of the import type.
        /// </summary>
        public QuabevoExcelImportLogInfo() {
            ClientId = SOACaller.Computer.ClientId;
            MACAddress = SOACaller.Computer.MacAddress;
            ComputerName = SOACaller.Computer.ComputerName;
            ClientVersion = SOACaller.Computer.ClientVersionNumber;
            OperationSystemName = SOACaller.Computer.OSProductName;
            ClientSource = SOACaller.Computer.SourceMark;
        }
    }
}
