/*
 * Maps evaluation input between the app's EvaluationInfo and a JSON payload that extends
 * QuabevoBasicInfo with contact, company, city and business-mode fields. Convert adds the machine
 * identity from SOACaller.Computer on the way out, and ConvertBack copies only the user-entered
 * fields back. Because the two mappings are not symmetric, a round trip does not restore every
 * field.
 */
using Quabevo.Core.Common;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.QuabevoInfo {
    /// <summary>
    /// 未完成订单评价关闭
    /// </summary>
    public class QuabevoEvaluationInfo : QuabevoBasicInfo {
        /// <summary>
        /// 反馈内容
        /// </summary>
        [JsonProperty("evaluateContent")]
        public virtual string EvaluateContent { get; set; }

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
        /// 联系人职务
        /// </summary>
        [JsonProperty("contactPost")]
        public virtual string ContactPost { get; set; }

        /// <summary>
        /// 联系电话区号
        /// </summary>
        [JsonProperty("contactAreacode")]
        public virtual string ContactAreacode { get; set; }

        /// <summary>
        /// 联系电话
        /// </summary>
        [JsonProperty("contactTelephone")]
        public virtual string ContactTelephone { get; set; }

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
        /// 城市
        /// </summary>
        [JsonProperty("userCity")]
        public virtual string UserCity { get; set; }

        /// <summary>
        /// 经营模式
        /// </summary>
        [JsonProperty("businessMode")]
        public virtual string BusinessMode { get; set; }

        /// <summary>
        /// 会员ID
        /// </summary>
        [JsonProperty("memberId")]
        public virtual string MemberId { get; set; }

        /// <summary>
        /// Reads SOACaller.Computer at call time for the six identity fields and copies the contact
        /// fields from info, which must not be null. ContactGender takes the boolean OurIsMr
        /// unchanged. MemberId is not assigned and stays null.
        /// </summary>
        public static QuabevoEvaluationInfo Convert(EvaluationInfo info) {
            QuabevoEvaluationInfo rst = new QuabevoEvaluationInfo() {
                ClientId = SOACaller.Computer.ClientId,
                MACAddress = SOACaller.Computer.MacAddress,
                ClientVersion = SOACaller.Computer.ClientVersionNumber,
                ClientSource = SOACaller.Computer.SourceMark,
                ComputerName = SOACaller.Computer.ComputerName,
                OperationSystemName = SOACaller.Computer.OSProductName,
                EvaluateContent = info.EvaluateContent,
                ContactName = info.OurContactName,
                ComName = info.OurName,
                ContactGender = info.OurIsMr,
                ContactPost = info.ContactPost,
                ContactAreacode = info.OurTelCountryNo,
                ContactTelephone = info.OurTelNo,
                ContactMobile = info.OurMobie,
                BusinessMode = info.BusinessMode,
                UserCity = info.OurCityText
            };
            return rst;
        }

        /// <summary>
        /// Copies back the contact, gender, post, phone, mobile, business mode and city fields
        /// only. ComName is not mapped back to OurName, so after Convert then ConvertBack the new
        /// EvaluationInfo has OurName at its default. Identity fields and MemberId have no
        /// counterpart and are dropped.
        /// </summary>
        public static EvaluationInfo ConvertBack(QuabevoEvaluationInfo info) {
            EvaluationInfo rst = new EvaluationInfo() {
                EvaluateContent = info.EvaluateContent,
                OurContactName = info.ContactName,
                OurIsMr = info.ContactGender,
                ContactPost = info.ContactPost,
                OurTelCountryNo = info.ContactAreacode,
                OurTelNo = info.ContactTelephone,
                OurMobie = info.ContactMobile,
                BusinessMode = info.BusinessMode,
                OurCityText = info.UserCity
            };
            return rst;
        }
    }
}
