/*
 * Holds one behavior log entry for JSON serialization with Newtonsoft.Json. The constructor stamps
 * the client and machine identity read from SOACaller.Computer, and the caller then supplies the
 * log text through SummaryInfo. Each property is a plain get/set over its own backing field. The
 * JsonProperty attributes fix the wire key names separately from the C# names.
 */
using Newtonsoft.Json;
using Quabevo.Core.Common;
using Quabevo.Core.Infrastructure;
using Quabevo.Domain.Infrastructure;

namespace Quabevo.Domain.Modules.QuabevoInfo
{
    public class QuabevoBehaviorsLog
    {
        #region 私有变量

        private string _clientId;
        private string _macAddress;
        private string _computerName;
        private string _clientVersion;
        private string _operationSystemName;
        private string _clientSource;
        /// <summary>
        /// This is the only field the constructor leaves unset, so it stays null until the caller
        /// assigns SummaryInfo.
        /// </summary>
        private string _summaryInfo;
        #endregion

        #region 公共属性

        /// <summary>
        /// 获取或设置终端标识
        /// </summary>
        [JsonProperty("clientId")]
        public string ClientId
        {
            set { _clientId = value; }
            get { return _clientId; }
        }

        /// <summary>
        /// 获取或设置终端mac地址
        /// </summary>
        [JsonProperty("macAddress")]
        public string MACAddress
        {
            set { _macAddress = value; }
            get { return _macAddress; }
        }

        /// <summary>
        /// 获取或设置计算机名
        /// </summary>
        [JsonProperty("computerName")]
        public string ComputerName
        {
            set { _computerName = value; }
            get { return _computerName; }
        }

        /// <summary>
        /// 获取或设置客户版本号
        /// </summary>
        [JsonProperty("clientVersion")]
        public string ClientVersion
        {
            set { _clientVersion = value; }
            get { return _clientVersion; }
        }
        
        /// <summary>
        /// 获取或设置终端操作系统名称
        /// </summary>
        [JsonProperty("operationSystemVersion")]
        public string OperationSystemName
        {
            // This value is serialized under the key operationSystemVersion, not
            // operationSystemName, even though it holds the OS product name, so a reader of the
            // JSON must use that key.
            set { _operationSystemName = value; }
            get { return _operationSystemName; }
        }

        /// <summary>
        /// 获取或设置终端来源
        /// </summary>
        [JsonProperty("clientSource")]
        public string ClientSource
        {
            set { _clientSource = value; }
            get { return _clientSource; }
        }

        /// <summary>
        /// 获取或设置日志详细信息
        /// </summary>
        [JsonProperty("summaryInfo")]
        public string SummaryInfo
        {
            set { _summaryInfo = value; }
            get { return _summaryInfo; }
        }

        #endregion

        /// <summary>
        /// Reads the six identity values once, at construction, so the instance keeps what
        /// SOACaller.Computer returned at that moment. Later changes there are not reflected unless
        /// the properties are reassigned.
        /// </summary>
        public QuabevoBehaviorsLog()
        {
            this.ClientId = SOACaller.Computer.ClientId;
            this.MACAddress = SOACaller.Computer.MacAddress;
            this.ComputerName = SOACaller.Computer.ComputerName;
            this.ClientVersion = SOACaller.Computer.ClientVersionNumber;
            this.OperationSystemName = SOACaller.Computer.OSProductName;
            this.ClientSource = SOACaller.Computer.SourceMark;
        }

    }
}
