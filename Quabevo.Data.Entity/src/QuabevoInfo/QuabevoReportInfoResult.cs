/*
 * Binds report details received as JSON, adding them to what QuabevoEntity declares; several
 * properties take names unlike their keys, such as reportTitle into Cntitle, reportDescription
 * into Summary and reportWeight into SortNum.
 */
using System;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.QuabevoInfo
{
    public class QuabevoReportInfoResult : QuabevoEntity
    {
        [JsonProperty("reportStatus")]
        public int ReportStatus { get; set; }

        [JsonProperty("reportType")]
        public string ReportType { get; set; }

        [JsonProperty("reportTitle")]
        public string Cntitle { get; set; }

        [JsonProperty("reportDescription")]
        public string Summary { get; set; }

        [JsonProperty("picUrl")]
        public string PictureSource { get; set; }

        [JsonProperty("fileName")]
        public string FileName { get; set; }

        /// <summary>
        /// Size is nullable, so a missing or null fileSize stays null instead of 0.
        /// </summary>
        [JsonProperty("fileSize")]
        public int? Size { get; set; }

        [JsonProperty("fileUrl")]
        public string DownLoadAddress { get; set; }

        [JsonProperty("reportCrc")]
        public string CRCCode { get; set; }

        [JsonProperty("reportVersion")]
        public string ReportVersion { get; set; }

        /// <summary>
        /// SortNum is nullable for the same reason, so any sort on it must handle null.
        /// </summary>
        [JsonProperty("reportWeight")]
        public int? SortNum { get; set; }

        [JsonProperty("updateTime")]
        public DateTime ServerUpdatedTime { get; set; }

        [JsonProperty("addTime")]
        public DateTime PublishTime { get; set; }

        [JsonProperty("clientVersionNo")]
        public string ClientVersion { get; set; }

        [JsonProperty("displayIcon")]
        public virtual string DisplayIconType { get; set; }

        /// <summary>
        /// The keys avarageScore and recommandFlag must stay spelled as they are to match the
        /// incoming JSON; the score arrives as a string.
        /// </summary>
        [JsonProperty("avarageScore")]
        public virtual string Score { get; set; }

        [JsonProperty("recommandFlag")]
        public virtual int IsRecommended { get; set; }
        [JsonProperty("upgradeContent")]
        public virtual string UpdateContent { get; set; }

        [JsonProperty("reportGroup")]
        public virtual string CollectionNames { get; set; }

        /// <summary>
        /// The group ids arrive as a single string, not a list.
        /// </summary>
        [JsonProperty("reportGroupIds")]
        public virtual string CollectionNameTypes { get; set; }

        [JsonProperty("enTitle")]
        public virtual string EnTitle { get; set; }

        [JsonProperty("reportTypeName")]
        public virtual string ReportTypeName { get; set; }
    }
}
