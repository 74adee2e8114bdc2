using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Quabevo.Data.Entity.InquiryAndQuotation;

namespace Quabevo.Data.Entity.QuabevoInfo
{
    /// <summary>
    /// 报价数据传输对象
    /// </summary>
    public class QuabevoQuoteResult : QuabevoEntity
    {
        /// <summary>
        /// List of quotations, read from "quotations".
        /// </summary>
        [JsonProperty("quotations")]
        public IList<QuabevoQuoteBillInfoResult> QuabevoQuoteBillInfoResults { get; set; }
    }

    /// <summary>
    /// 询价单数据传输对象
    /// </summary>
    public class QuabevoQuoteBillInfoResult : QuabevoEntity
    {
        /// <summary>
        /// 询价Id
        /// </summary>
        [JsonProperty("inquiryId")]
        public string InquiryId { get; set; }

        /// <summary>
        /// 报价Id
        /// </summary>
        [JsonProperty("QuotationId")]
        public long QuotationId { get; set; }

        /// <summary>
        /// 用户ID
        /// </summary>
        [JsonProperty("UserId")]
        public string UserId { get; set; }

        /// <summary>
        /// 会员ID
        /// </summary>
        [JsonProperty("MemberId")]
        public string MemberId { get; set; }

        /// <summary>
        /// 公司名称
        /// </summary>
        [JsonProperty("comName")]
        public string ComName { get; set; }

        /// <summary>
        /// 报价人姓名 
        /// </summary>
        [JsonProperty("userName")]
        public string UserName { get; set; }

        /// <summary>
        /// 报价人性别
        /// </summary>
        [JsonProperty("gender")]
        public string Gender { get; set; }

        /// <summary>
        /// 报价人手机
        /// </summary>
        [JsonProperty("telNationalNo")]
        public string TelNationalNo { get; set; }

        /// <summary>
        /// 国家代码
        /// </summary>
        [JsonProperty("telContryNo")]
        public string TelCountryNo { get; set; }

        /// <summary>
        /// 报价人固定电话及分机号
        /// </summary>
        [JsonProperty("comTel")]
        public string ComTel { get; set; }

        /// <summary>
        /// 邮箱
        /// </summary>
        [JsonProperty("email")]
        public string Email { get; set; }

        /// <summary>
        /// 报价日期 
        /// </summary>
        [JsonProperty("addedTime")]
        public DateTime AddedTime { get; set; }

        /// <summary>
        /// 产品
        /// </summary>
        [JsonProperty("prod")]
        public IList<QuabevoProdInfoOfQuote> ProdInfos { get; set; }

        /// <summary>
        /// 报价人手机
        /// </summary>
        [JsonProperty("mobile")]
        public string Mobile { get; set; }


        /// <summary>
        /// 报价说明
        /// </summary>
        [JsonProperty("quotationDesc")]
        public string QuotationDesc { get; set; }
 
        /// <summary>
        /// 附件ID
        /// </summary>
        [JsonProperty("attachementIds")]
        public string QuabevoAttIds { get; set; }

        /// <summary>
        /// Attachment names arrive as one string, paired with attachementIds. The misspelling
        /// "attachement" must match the JSON key exactly.
        /// </summary>
        [JsonProperty("attachementNames")]
        public string QuabevoAttNames { get; set; }
    }
}
