/*
 * Builds feedback for upload on top of QuabevoBasicInfo, adding title, content, module names and
 * contact details. The phone number travels under "contactTelNo", unlike "contactTelephone" in the
 * report and evaluation payloads. Convert takes a FeedbackInfo and adds the machine identity from
 * SOACaller.Computer.
 */
using Quabevo.Core.Common;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.QuabevoInfo {
    /// <summary>
    /// 取值使用relatedId 传值使用Id
    /// </summary>
    public class QuabevoFeedbackInfo : QuabevoBasicInfo {
        /// <summary>
        /// 反馈标题
        /// </summary>
        [JsonProperty("title")]
        public string Title { get; set; }

        /// <summary>
        /// 反馈内容
        /// </summary>
        [JsonProperty("content")]
        public virtual string Content { get; set; }

        /// <summary>
        /// 相关模块
        /// </summary>
        [JsonProperty("moduleNames")]
        public string ModuleNames { get; set; }

        /// <summary>
        /// 联系人姓名
        /// </summary>
        [JsonProperty("contactName")]
        public virtual string ContactName { get; set; }

        /// <summary>
        /// 联系人性别
        /// </summary>
        [JsonProperty("contactGender")]
        public virtual bool ContactGender { get; set; }

        /// <summary>
        /// 联系电话区号
        /// </summary>
        [JsonProperty("contactAreacode")]
        public virtual string ContactAreacode { get; set; }

        /// <summary>
        /// 联系电话
        /// </summary>
        [JsonProperty("contactTelNo")]
        public virtual string ContactTelNo { get; set; }

        /// <summary>
        /// 联系人手机
        /// </summary>
        [JsonProperty("contactMobile")]
        public virtual string ContactMobile { get; set; }

        /// <summary>
        /// 公司名称
        /// </summary>
        [JsonProperty("comName")]
        public virtual string ComName { get; set; }

        /// <summary>
        /// 会员ID
        /// </summary>
        [JsonProperty("memberId")]
        public virtual long MemberId { get; set; }

        /// <summary>
        /// 将反馈信息转换为Abiz版本的反馈实体
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static QuabevoFeedbackInfo Convert(FeedbackInfo info) {
            // Identity is read at call time, and info must not be null or the member access throws
            // NullReferenceException. ModuleNames and MemberId are not copied from info; they stay
            // null and 0 unless the caller sets them on the result. ContactGender is passed
            // through as the same boolean.
            QuabevoFeedbackInfo rst = new QuabevoFeedbackInfo() {
                ClientId = SOACaller.Computer.ClientId,
                MACAddress = SOACaller.Computer.MacAddress,
                ClientVersion = SOACaller.Computer.ClientVersionNumber,
                ClientSource = SOACaller.Computer.SourceMark,
                ComputerName = SOACaller.Computer.ComputerName,
                OperationSystemName = SOACaller.Computer.OSProductName,
                Title = info.Title,
                Content = info.Content,
                ContactName = info.ContactName,
                ComName = info.ComName,
                ContactGender = info.ContactGender,
                ContactAreacode = info.ContactAreacode,
                ContactTelNo = info.ContactTelNo,
                ContactMobile = info.ContactMobile
            };
            return rst;
        }
    }
}
