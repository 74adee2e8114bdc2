using Newtonsoft.Json;
using System;

namespace Quabevo.Data.Entity.QuabevoInfo.InquiryAndQuotation
{
    /// <summary>
    /// 附件
    /// </summary>
    public class QuabevoAttachmentInfo
    {
        /// <summary>
        /// 附件序号
        /// </summary>
        [JsonProperty("num")]
        public int IndexNo { get; set; }

        /// <summary>
        /// Server-side identifier of the attachment. It is serialized as a JSON number, unlike
        /// idEnc, which is a string.
        /// </summary>
        [JsonProperty("id")]
        public long Id { get; set; }

        /// <summary>
        /// 附件名称
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// 附件文件类型
        /// </summary>
        [JsonProperty("type")]
        public string Type { get; set; }

        /// <summary>
        /// 附件url
        /// </summary>
        [JsonProperty("url")]
        public string Url { get; set; }

        /// <summary>
        /// 附件加密id
        /// </summary>
        [JsonProperty("idEnc")]
        public string idEnc { get; set; }

    }
}
