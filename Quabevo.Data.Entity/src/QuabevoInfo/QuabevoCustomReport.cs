/*
 * Builds the JSON payload for a custom report by joining the local machine's identity, read from
 * SOACaller.Computer, with the contact and content fields of a CustomReport. Unlike
 * QuabevoBasicInfo, the client source goes out under the key "source", and no operating system
 * field is sent. The reply-side fields such as ReportStatus and ReturnAdvise exist on the same
 * type, so one class serves both directions.
 */
using Quabevo.Core.Common;
using Quabevo.Data.Entity.Report;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.QuabevoInfo {
    /// <summary>
    /// 定制信息
    /// </summary>
    public class QuabevoCustomReport {
        /// <summary>
        /// 会员编号
        /// </summary>
        [JsonProperty("memberId")]
        public long MemberId { get; set; }

        /// <summary>
        /// 定制报表状态
        /// </summary>
        [JsonProperty("reportStatus")]
        public string ReportStatus { get; set; }

        /// <summary>
        /// 定制报表内容
        /// </summary>
        [JsonProperty("reportContent")]
        public string ReportContent { get; set; }

        /// <summary>
        /// 作废IP
        /// </summary>
        [JsonProperty("userIp")]
        public string UserIp { get; set; }

        /// <summary>
        /// 机器码
        /// </summary>
        [JsonProperty("macAddress")]
        public string MACAddress { get; set; }

        /// <summary>
        /// 计算机名
        /// </summary>
        [JsonProperty("computerName")]
        public string ComputerName { get; set; }

        /// <summary>
        /// 联系人
        /// </summary>
        [JsonProperty("contactName")]
        public string Contactname { get; set; }

        /// <summary>
        /// Convert fills this from the report's CompanyEmail, so it carries the company address
        /// rather than a separate contact address.
        /// </summary>
        [JsonProperty("contactEmail")]
        public string ContactEmail { get; set; }

        /// <summary>
        /// 联系电话区号
        /// </summary>
        [JsonProperty("contactAreacode")]
        public string ContactAreacode { get; set; }

        /// <summary>
        /// 联系电话
        /// </summary>
        [JsonProperty("contactTelephone")]
        public string ContactTelephone { get; set; }

        /// <summary>
        /// 联系人手机
        /// </summary>
        [JsonProperty("contactMobile")]
        public string ContactMobile { get; set; }

        /// <summary>
        /// 公司名称
        /// </summary>
        [JsonProperty("comName")]
        public string ComName { get; set; }

        /// <summary>
        /// 客户端信息来源
        /// </summary>
        [JsonProperty("source")]
        public string ClientSource { get; set; }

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
        /// 回复意见
        /// </summary>
        [JsonProperty("returnAdvise")]
        public string ReturnAdvise { get; set; }

        /// <summary>
        /// 将报告转换为Abiz版本的报告实体
        /// </summary>
        /// <param name="reportInfo"></param>
        /// <returns></returns>
        public static QuabevoCustomReport Convert(CustomReport reportInfo) {
            // Identity values are read at call time, and reportInfo must not be null or the member
            // access throws NullReferenceException. MemberId, ReportStatus, UserIp and
            // ReturnAdvise are not assigned here, so they stay at their defaults (0 for MemberId,
            // null for the strings) unless the caller sets them on the returned object.
            return new QuabevoCustomReport {
                ClientId = SOACaller.Computer.ClientId,
                MACAddress = SOACaller.Computer.MacAddress,
                ComputerName = SOACaller.Computer.ComputerName,
                ClientVersion = SOACaller.Computer.ClientVersionNumber,
                ClientSource = SOACaller.Computer.SourceMark,
                Contactname = reportInfo.Contactname,
                ComName = reportInfo.CompanyName,
                ContactAreacode = reportInfo.ContactAreacode,
                ContactTelephone = reportInfo.ContactTelephone,
                ContactMobile = reportInfo.ContactMobilephone,
                ReportContent = reportInfo.Content,
                ContactEmail = reportInfo.CompanyEmail
            };
        }
    }
}
