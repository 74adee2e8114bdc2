/*
 * Holds a questionnaire response (a reason flag, contact name, phone and free text) together with
 * some machine identity fields, for JSON serialization. Unlike QuabevoBehaviorsLog,
 * QuabevoExcelImportLogInfo and QuabevoInfosCount, it has no constructor. Every field, identity
 * included, starts null and must be assigned by the caller, and there are no ClientVersion or
 * OperationSystemName fields.
 */
using Newtonsoft.Json;
using Quabevo.Core.Common;
using Quabevo.Core.Infrastructure;
using Quabevo.Domain.Infrastructure;

namespace Quabevo.Domain.Modules.QuabevoInfo
{
    public class QuabevoQuestionnaire
    {
        #region 私有变量

        private string _computerName;
        private string _macAddress;
        private string _clientId;
        private string _clientSource;
        private string _reasonFlag;
        private string _userName;
        private string _phone;
        private string _content;
        #endregion

        #region 公共属性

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
        /// 获取或设置终端mac地址
        /// </summary>
        [JsonProperty("macAddress")]
        public string MacAddress
        {
            // Named MacAddress here rather than MACAddress as in the sibling types, though the
            // wire key macAddress is the same.
            set { _macAddress = value; }
            get { return _macAddress; }
        }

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
        /// 获取或设置终端来源
        /// </summary>
        [JsonProperty("source")]
        public string ClientSource
        {
            // The wire key is source, as in QuabevoExcelImportLogInfo.
            set { _clientSource = value; }
            get { return _clientSource; }
        }

        /// <summary>
        /// 获取或设置原因标记
        /// </summary>
        [JsonProperty("reasonFlag")]
        public string ReasonFlag
        {
            // Kept as a string, and the setter enforces no set of allowed values.
            set { _reasonFlag = value; }
            get { return _reasonFlag; }
        }
        
        /// <summary>
        /// UserName is written to JSON under contact, so the key and the property name differ.
        /// </summary>
        [JsonProperty("contact")]
        public string UserName
        {
            set { _userName = value; }
            get { return _userName; }
        }
       
        [JsonProperty("phone")]
        public string Phone
        {
            set { _phone = value; }
            get { return _phone; }
        }

        [JsonProperty("content")]
        public string Content
        {
            set { _content = value; }
            get { return _content; }
        }

        #endregion
    }

}
