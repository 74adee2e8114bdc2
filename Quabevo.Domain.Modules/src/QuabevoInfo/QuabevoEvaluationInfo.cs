/*
 * Carries a customer evaluation and its contact details, and converts between it and
 * EvaluationInfo. Convert builds an instance from an EvaluationInfo and adds the current machine
 * identity from SOACaller.Computer. ConvertBack copies the evaluation and contact fields into a
 * new EvaluationInfo. The two mappings are not symmetric: the identity fields, ComName and
 * MemberId are not carried back, so a round trip keeps only the fields ConvertBack sets.
 */
using System;
using Newtonsoft.Json;
using Quabevo.Core.Common;
using Quabevo.Core.Infrastructure;
using Quabevo.Domain.Infrastructure;
using Quabevo.Domain.Modules.Home;

namespace Quabevo.Domain.Modules.QuabevoInfo
{
    /// <summary>
    /// 客户评论
    /// </summary>
    public class QuabevoEvaluationInfo : QuabevoBasicInfo
    {
        #region 公共属性
        /// <summary>
        /// 评论内容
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
        /// 联系人联系电话国家号码
        /// </summary>
        [JsonProperty("contactAreacode")]
        public virtual string ContactAreacode { get; set; }
        /// <summary>
        /// 联系人联系电话
        /// </summary>
        [JsonProperty("contactTelephone")]
        public virtual string ContactTelephone { get; set; }
        /// <summary>
        /// 联系人手机
        /// </summary>
        [JsonProperty("contactMobile")]
        public virtual string ContactMobile { get; set; }
        /// <summary>
        /// 公司名
        /// </summary>
        [JsonProperty("comName")]
        public virtual string ComName { get; set; }
        /// <summary>
        /// 所在城市名称
        /// </summary>
        [JsonProperty("userCity")]
        public virtual string UserCity { get; set; }
        /// <summary>
        /// 公司的商业模式
        /// </summary>
        [JsonProperty("businessMode")]
        public virtual string BusinessMode { get; set; }
        /// <summary>
        /// memberId
        /// </summary>
        [JsonProperty("memberId")]
        public virtual string MemberId { get; set; }
        #endregion

        /// <summary>
        /// Renames fields as it copies: OurContactName becomes ContactName, OurName becomes
        /// ComName, OurCityText becomes UserCity and OurMobie becomes ContactMobile. MemberId is
        /// not assigned here and stays null.
        /// </summary>
        public static QuabevoEvaluationInfo Convert(EvaluationInfo info)
        {
            // The identity properties are inherited from QuabevoBasicInfo. info must not be null,
            // because its members are read directly.
            QuabevoEvaluationInfo quabevoInfo = new QuabevoEvaluationInfo
            {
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
            // Each call returns a new object, and info is only read, never changed.
            return quabevoInfo;
        }

        /// <summary>
        /// This is the reverse mapping, and info must not be null because its properties are read
        /// directly. Only the nine evaluation and contact fields are copied. OurName and any other
        /// EvaluationInfo member not listed keep whatever a new EvaluationInfo starts with.
        /// </summary>
        public static EvaluationInfo ConvertBack(QuabevoEvaluationInfo info)
        {
            // ContactGender goes back as OurIsMr unchanged, so the bool has the same meaning in
            // both directions.
            var quabevoInfo = new EvaluationInfo
            {
                EvaluateContent = info.EvaluateContent,
                OurContactName =info.ContactName,
                OurIsMr = info.ContactGender,
                ContactPost = info.ContactPost,
                OurTelCountryNo = info.ContactAreacode,
                OurTelNo = info.ContactTelephone,
                OurMobie = info.ContactMobile,
                BusinessMode = info.BusinessMode,
                OurCityText = info.UserCity
            };
            // Unlike Convert, this path never reads SOACaller.Computer.
            return quabevoInfo;
        }
    }
}
