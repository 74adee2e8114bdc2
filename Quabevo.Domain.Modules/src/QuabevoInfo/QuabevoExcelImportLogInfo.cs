/*
 * Describes one Excel import log entry for JSON serialization. The constructor fills the client
 * and machine identity from SOACaller.Computer, and the caller adds the log text through
 * SummaryInfo. Its fields match those of QuabevoBehaviorsLog, but two wire keys differ, so the two
 * types do not produce interchangeable JSON.
 */
using Newtonsoft.Json;
using Quabevo.Core.Common;
using Quabevo.Core.Infrastructure;
using Quabevo.Domain.Infrastructure;

namespace Quabevo.Domain.Modules.QuabevoInfo
{
    /// <summary>
    /// Excel导入日志实体
    /// </summary>
    public class QuabevoExcelImportLogInfo
    {
        #region 私有变量

        private string _clientVersion;
        private string _clientId;
        private string _computerName;
        private string _operationSystemName;
        private string _macAddress;
        private string _clientSource;
        private string _summaryInfo;


        #endregion

        #region 公共属性

        /// <summary>
        /// 客户版本号
        /// </summary>
        [JsonProperty("clientVersion")]
        public string ClientVersion
        {
            set { _clientVersion = value; }
            get { return _clientVersion; }
        }

        /// <summary>
        /// 终端标识
        /// </summary>
        [JsonProperty("clientId")]
        public string ClientId
        {
            set { _clientId = value; }
            get { return _clientId; }
        }

        /// <summary>
        /// 计算机名
        /// </summary>
        [JsonProperty("computerName")]
        public string ComputerName
        {
            set { _computerName = value; }
            get { return _computerName; }
        }

        /// <summary>
        /// 终端操作系统名称
        /// </summary>
        [JsonProperty("operationSystemName")]
        public string OperationSystemName
        {
            // Serialized here as operationSystemName, whereas QuabevoBehaviorsLog and
            // QuabevoInfosCount use operationSystemVersion for the same value.
            set { _operationSystemName = value; }
            get { return _operationSystemName; }
        }

        /// <summary>
        /// 终端mac地址
        /// </summary>
        [JsonProperty("macAddress")]
        public string MACAddress
        {
            set { _macAddress = value; }
            get { return _macAddress; }
        }

        /// <summary>
        /// 终端来源
        /// </summary>
        [JsonProperty("source")]
        public string ClientSource
        {
            // The wire key is source, not clientSource as in QuabevoBehaviorsLog, so renaming the
            // attribute would change what receivers of this JSON see.
            set { _clientSource = value; }
            get { return _clientSource; }
        }

        /// <summary>
        /// 日志详细信息
        /// </summary>
        [JsonProperty("summaryInfo")]
        public string SummaryInfo
        {
            // The constructor does not set this, so it is null until assigned.
            set { _summaryInfo = value; }
            get { return _summaryInfo; }
        }

        #endregion

        /// <summary>
        /// Captures the six identity values once, so a log keeps whatever SOACaller.Computer
        /// returned at the moment it was created.
        /// </summary>
        public QuabevoExcelImportLogInfo()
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
