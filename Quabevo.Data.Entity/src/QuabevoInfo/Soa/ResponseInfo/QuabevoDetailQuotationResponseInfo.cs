/*
 * Data shapes for two quotation responses, filled by Newtonsoft.Json from server JSON through the
 * JsonProperty names: one quotation's detail with quoter contact data, tax, product lines and
 * attachments, and a paged list of quotations with a total count. Both derive from
 * QuabevoResponseInfoBase, so each carries whatever fields that base declares alongside its own.
 * The JSON keys are the contract, not the property names: QuoteDate reads addedTime, TelCountryNo
 * reads telContryNo as spelled, and QuabevoAttIds and QuabevoAttNames read attachementIds and
 * attachementNames. Renaming a property therefore leaves reading intact, but changing a key string
 * breaks the mapping. A few keys (QuotationId, UserId, MemberId) are capitalized unlike the rest.
 * On reading, Newtonsoft falls back to a case-insensitive match, but on writing these names are
 * emitted exactly as given.
 */
using System;
using System.Collections.Generic;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Data.Entity.QuabevoInfo.InquiryAndQuotation;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.QuabevoInfo.Soa.ResponseInfo
{
    /// <summary>
    /// 报价详细返回对象
    /// </summary>
    public class QuabevoDetailQuotationResponseInfo : QuabevoResponseInfoBase
    {
        /// <summary>
        /// 询价单id
        /// </summary>
        [JsonProperty("inquiryId")]
        public long InquiryId { get; set; }
        /// <summary>
        /// 报价单id
        /// </summary>
        [JsonProperty("QuotationId")]
        public long QuotationId { get; set; }
        /// <summary>
        /// 查看者Id
        /// </summary>
        [JsonProperty("UserId")]
        public string UserId { get; set; }
        /// <summary>
        /// 报价者Id
        /// </summary>
        [JsonProperty("MemberId")]
        public string MemberId { get; set; }
        /// <summary>
        /// 公司名
        /// </summary>
        [JsonProperty("comName")]
        public string ComName { get; set; }
        /// <summary>
        /// 联系人
        /// </summary>
        [JsonProperty("userName")]
        public string UserName { get; set; }
        /// <summary>
        /// 性别。0男1女
        /// </summary>
        [JsonProperty("gender")]
        public string Gender { get; set; }
        /// <summary>
        /// 国内电话
        /// </summary>
        [JsonProperty("telNationalNo")]
        public string TelNationalNo { get; set; }
        /// <summary>
        /// 国际电话
        /// </summary>
        [JsonProperty("telContryNo")]
        public string TelCountryNo { get; set; }
        /// <summary>
        /// 联系人手机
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
        public DateTime QuoteDate { get; set; }
        /// <summary>
        /// Tax marker kept as the raw string from taxFlag; no values are checked here.
        /// </summary>
        [JsonProperty("taxFlag")]
        public string TaxFlag { get; set; }
        /// <summary>
        /// Nullable, so a missing or null taxRate stays null instead of becoming 0, and callers
        /// must handle that case.
        /// </summary>
        [JsonProperty("taxRate")]
        public decimal? TaxRate { get; set; }
        /// <summary>
        /// A plain bool, so if hasFreight is absent from the JSON it stays false, indistinguishable
        /// from an explicit false.
        /// </summary>
        [JsonProperty("hasFreight")]
        public bool HasFreight { get; set; }
        /// <summary>
        /// Same as HasFreight: an absent hasRead reads as false.
        /// </summary>
        [JsonProperty("hasRead")]
        public bool HasRead { get; set; }
        /// <summary>
        /// 报价的物料清单
        /// </summary>
        [JsonProperty("prod")]
        public IList<QuabevoProdInfoOfQuote> ProdInfos { get; set; }

        /// <summary>
        /// 手机
        /// </summary>
        [JsonProperty("mobile")]
        public string Mobile { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty("quotationDesc")]
        public string QuotationDesc { get; set; }

        /// <summary>
        /// 附件IDs
        /// </summary>
        [JsonProperty("attachementIds")]
        public string QuabevoAttIds { get; set; }
        /// <summary>
        /// 附件文件名
        /// </summary>
        [JsonProperty("attachementNames")]
        public string QuabevoAttNames { get; set; }
        /// <summary>
        /// 附件完整明细
        /// </summary>
        [JsonProperty("attachments")]
        public IList<QuabevoAttachmentInfo> AttachmentInfos { get; set; }

    }

    /// <summary>
    /// 报价查询返回对象
    /// </summary>
    public class QuabevoQueryNewQuotationResponseInfo : QuabevoResponseInfoBase
    {
        /// <summary>
        /// 总数据数
        /// </summary>
        [JsonProperty("count")]
        public int TotalCount { get; set; }
        /// <summary>
        /// 报价消息所有对象列表
        /// </summary>
        [JsonProperty("list")]
        public IList<QuabevoQueryNewQuotationResult> Infos { get; set; }
    }

}
