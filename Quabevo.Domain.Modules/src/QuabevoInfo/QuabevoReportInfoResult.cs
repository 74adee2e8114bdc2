using System;
using Quabevo.Domain.Infrastructure;
using Newtonsoft.Json;

namespace Quabevo.Domain.Modules.QuabevoInfo
{
    /// <summary>
    /// One report entry as returned by the service. Several JSON names differ from the property
    /// names (reportTitle to Cntitle, reportDescription to Summary, fileUrl to DownLoadAddress,
    /// reportWeight to SortNum), so only the attribute strings have to match the service. If
    /// updateTime or addTime is absent, it stays DateTime.MinValue.
    /// </summary>
    public class QuabevoReportInfoResult : QuabevoEntity
    {
        /// <summary>
        /// 状态
        /// </summary>
        [JsonProperty("reportStatus")]
        public int ReportStatus { get; set; }

        /// <summary>
        /// 报告类型
        /// </summary>
        [JsonProperty("reportType")]
        public string ReportType { get; set; }

        /// <summary>
        /// 报告标题
        /// </summary>
        [JsonProperty("reportTitle")]
        public string Cntitle { get; set; }

        /// <summary>
        /// 摘要
        /// </summary>
        [JsonProperty("reportDescription")]
        public string Summary { get; set; }

        /// <summary>
        /// 报告封面图下载地址
        /// </summary>
        [JsonProperty("picUrl")]
        public string PictureSource { get; set; }

        /// <summary>
        /// 文件名称
        /// </summary>
        [JsonProperty("fileName")]
        public string FileName { get; set; }

        /// <summary>
        /// 文件大小
        /// </summary>
        [JsonProperty("fileSize")]
        public int? Size { get; set; }

        /// <summary>
        /// 文件下载地址
        /// </summary>
        [JsonProperty("fileUrl")]
        public string DownLoadAddress { get; set; }

        /// <summary>
        /// 文件CRC校验码
        /// </summary>
        [JsonProperty("reportCrc")]
        public string CRCCode { get; set; }

        /// <summary>
        /// 报告版本号
        /// </summary>
        [JsonProperty("reportVersion")]
        public string ReportVersion { get; set; }

        /// <summary>
        /// 报告分类排序权重值
        /// </summary>
        [JsonProperty("reportWeight")]
        public int? SortNum { get; set; }

        /// <summary>
        /// 更新时间
        /// </summary>
        [JsonProperty("updateTime")]
        public DateTime ServerUpdatedTime { get; set; }

        /// <summary>
        /// 发布时间
        /// </summary>
        [JsonProperty("addTime")]
        public DateTime PublishTime { get; set; }
    }
}
