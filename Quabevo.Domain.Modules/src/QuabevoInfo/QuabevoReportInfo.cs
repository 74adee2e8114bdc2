/*
 * Builds the JSON payload for a report record. Copy takes the English title and server update time
 * from a ReportRecord and adds the current client version, and the JsonProperty attributes set the
 * field names Newtonsoft.Json writes.
 */
using System;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Domain.Modules.Report;
using Newtonsoft.Json;

namespace Quabevo.Domain.Modules.QuabevoInfo
{
    public class QuabevoReportInfo
    {
        #region Static Methods
        public static QuabevoReportInfo Copy(ReportRecord record)
        {
            return new QuabevoReportInfo() { Entitle = record.Entitle, ServerUpdatedTime = record.ServerUpdatedTime, ClientVersion = Computer.ClientVersionNumber };
        }
        #endregion

        #region Properties
        /// <summary>
        /// 英文名称
        /// </summary>
        [JsonProperty("enTitle")]
        public string Entitle { get; set; }

        /// <summary>
        /// 更新时间
        /// </summary>
        [JsonProperty("updateTime")]
        public DateTime ServerUpdatedTime { get; set; }

        /// <summary>
        /// 客户端版本
        /// </summary>
        [JsonProperty("clientVersion")]
        public string ClientVersion { get; set; }
        #endregion
    }
}
