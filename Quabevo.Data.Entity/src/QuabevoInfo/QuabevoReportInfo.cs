/*
 * Copy builds the JSON form of a ReportRecord, taking its title key and server update time and
 * adding this machine's client version from Computer.
 */
using System;
using Newtonsoft.Json;
using Quabevo.Data.Entity.Report;
using Quabevo.Core.Common.SOACaller;

namespace Quabevo.Data.Entity.QuabevoInfo
{
    public class QuabevoReportInfo
    {
        //报表唯一值（除百分比符号外）
        [JsonProperty("enTitle")]
        public string Entitle { get; set; }
        [JsonProperty("updateTime")]
        public DateTime ServerUpdatedTime { get; set; }
        [JsonProperty("clientVersion")]
        public string ClientVersion { get; set; }
        /// <summary>
        /// Sent under pFlag as 1 when Computer.IsAlpha is true and 0 otherwise.
        /// </summary>
        [JsonProperty("pFlag")]
        public int IsAlphaVersion { get; set; }

        /// <summary>
        /// Copy
        /// </summary>
        /// <param name="record">转换记录</param>
        /// <returns>转换成的对象</returns>
        public static QuabevoReportInfo Copy(ReportRecord record)
        {
            // record must not be null; nothing from record beyond Entitle and ServerUpdatedTime is
            // read.
            return new QuabevoReportInfo()
            {
                Entitle = record.Entitle,
                ServerUpdatedTime = record.ServerUpdatedTime,
                ClientVersion = Computer.ClientVersionNumber,
                IsAlphaVersion = Computer.IsAlpha ? 1 : 0
            };
        }

    }
}
