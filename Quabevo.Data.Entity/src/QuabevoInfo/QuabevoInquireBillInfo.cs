/*
 * Request body for publishing an inquiry to the platform, built by one of two Convert overloads
 * from the client's InquiryInfo or a local InquireBillInfo. Both overloads map the same fields and
 * fill the same constants: tax flag "0", no tax rate, empty mobile and email, no attachments and
 * an empty purchase condition dictionary. Each product line goes through
 * QuabevoProdInfoOfInquire.Convert, and a non-empty remark is stored in the purchase conditions.
 * Attachment ids can be appended afterwards with AddTempAttId, which relies on the list Convert
 * creates.
 */
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Data.Entity.InquiryAndQuotation;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Quabevo.Data.Entity.QuabevoInfo
{
    /// <summary>
    /// 询价单
    /// </summary>
    public class QuabevoInquireBillInfo:QuabevoEntity
    {
        /// <summary>
        /// Builds the request body for publishing an inquiry. QuoteDeadlineDate must have a value,
        /// because .Value throws when it is null. UIProdInfos must be non-null, and every item must
        /// pass QuabevoProdInfoOfInquire.Convert.
        /// </summary>
        public static QuabevoInquireBillInfo Convert(InquiryInfo info)
        {
            // Property initializers run in source order, so a throwing QuoteDeadlineDate.Value or
            // product conversion stops before any object is returned; ToList copies the lines now,
            // so later changes to UIProdInfos do not alter ProdInfos.
            var newInfo = new QuabevoInquireBillInfo()
            {
                LoginName = info.QuabevoLoginName,

                InfoTitle = info.BillTitle,
                EffectiveTime = info.QuoteDeadlineDate.Value,
                ProdInfos = info.UIProdInfos.Select(p => QuabevoProdInfoOfInquire.Convert(p)).ToList<QuabevoProdInfoOfInquire>(),
                CustPurchaseCond = new Dictionary<string, object>(),
                DeliveryProvinceCode = info.DeliveryProvinceCode,
                DeliveryCityCode = info.DeliveryCityCode,
                TaxFlag = "0",
                TaxRate = null,
                //联系人
                ComName = info.OurName,
                UserName = info.OurContacterName,
                Gender = info.OurIsMr ? "1" : "0",
                Mobile = "",
                TelCountryNo="",//此字段为空用于接口校验
                ComTel = info.OurTelNo,
                Email = "",
                TempAttIds = new List<long>()

            };
            // When Remarks fails the emptiness check, CustPurchaseCond stays an empty dictionary;
            // after Convert it is never null.
            if (info.Remarks.IsNotNullOrEmpty())
            {
                // The indexer adds the remark under a fixed key or replaces an existing entry, so
                // it cannot throw a duplicate-key error.
                newInfo.CustPurchaseCond["询价说明"] = info.Remarks;
            }
            return newInfo;
        }

        /// <summary>
        /// Builds the request body from a local inquiry bill, as Convert(InquiryInfo) does.
        /// QuoteDeadlineDate must have a value and UIProdInfos must be non-null.
        /// </summary>
        public static QuabevoInquireBillInfo Convert(InquireBillInfo info)
        {
            // Same mapping as the InquiryInfo overload, line for line; a change to either body
            // should be made to both so the two sources publish identical requests.
            var newInfo = new QuabevoInquireBillInfo()
            {
                LoginName = info.QuabevoLoginName,

                InfoTitle = info.BillTitle,
                EffectiveTime = info.QuoteDeadlineDate.Value,
                ProdInfos = info.UIProdInfos.Select(p => QuabevoProdInfoOfInquire.Convert(p)).ToList<QuabevoProdInfoOfInquire>(),
                CustPurchaseCond = new Dictionary<string, object>(),
                DeliveryProvinceCode = info.DeliveryProvinceCode,
                DeliveryCityCode = info.DeliveryCityCode,
                TaxFlag = "0",
                TaxRate = null,
                //联系人
                ComName = info.OurName,
                UserName = info.OurContacterName,
                Gender = info.OurIsMr ? "1" : "0",
                Mobile = "",
                TelCountryNo="",//此字段为空用于接口校验
                ComTel = info.OurTelNo,
                Email = "",
                TempAttIds = new List<long>()

            };
            // Remarks are added only when the extension check passes, exactly as in the other
            // overload.
            if (info.Remarks.IsNotNullOrEmpty())
            {
                newInfo.CustPurchaseCond["询价说明"] = info.Remarks;
            }
            return newInfo;
        }

        /// <summary>
        /// 用户ID
        /// </summary>
        [JsonProperty("clientId")]
        public string ClientId { get; set; }

        /// <summary>
        /// 登录名
        /// </summary>
        [JsonProperty("logonUserName")]
        public string LoginName{get;set;}

        /// <summary>
        /// 询价单主题
        /// </summary>
        [JsonProperty("infoTitle")]
        public string InfoTitle{get;set;}

        /// <summary>
        /// 报价截止日期
        /// </summary>
        [JsonProperty("effectiveTime")  ]
        public DateTime EffectiveTime{get;set;}

        /// <summary>
        /// 询价产品列表
        /// </summary>
        [JsonProperty("products")]
        public IList<QuabevoProdInfoOfInquire> ProdInfos{get;set;}

        /// <summary>
        /// 采购要求
        /// </summary>
        [JsonProperty("selfPurchaseCond")]
        public IDictionary<string, object> CustPurchaseCond { get; set; }

        /// <summary>
        /// 送货省份代码
        /// </summary>
        [JsonProperty("deliveryProvince")]
        public string DeliveryProvinceCode { get; set; }

        /// <summary>
        /// 送货城市代码
        /// </summary>
        [JsonProperty("deliveryCity")]
        public string DeliveryCityCode { get; set; }

        /// <summary>
        /// 询价单是否含税标志(0不含税，1是含税)
        /// </summary>
        [JsonProperty("taxFlag")]
        public string TaxFlag { get; set; }

        /// <summary>
        /// 采购单税率，取值范围区间0-1
        /// </summary>
        [JsonProperty("taxRate")]
        public Nullable<decimal> TaxRate { get; set; }

        /// <summary>
        /// 询价单附件ID列表
        /// </summary>
        [JsonProperty("tempAttIds")]
        public IList<long> TempAttIds { get; set; }

        /// <summary>
        /// 是否邀请报价(1邀请，0不邀请)
        /// </summary>
        [JsonProperty("inviteFlag")]
        public string InviteFlag { get; set; }

        /// <summary>
        /// 是否公开询价(1公开，0不公开)
        /// </summary>
        [JsonProperty("publicInquiryFlag")]
        public string PublicInquiryFlag { get; set; }

        /// <summary>
        /// 供应商列表（以半角分号分割）
        /// </summary>
        [JsonProperty("suppliersEmailList")]
        public string SuppliersEmailList { get; set; }

        /// <summary>
        /// 供应商列表（以半角分号分割）
        /// </summary>
        [JsonProperty("suppliersNameList")]
        public string SuppliersNameList { get; set; }


        /// <summary>
        /// 公司名称
        /// </summary>
        [JsonProperty("comName")]
        public string ComName { get; set; }

        /// <summary>
        /// 邮箱
        /// </summary>
        [JsonProperty("email")]
        public string Email { get; set; }

        /// <summary>
        /// Neither Convert overload assigns this flag, so it stays null unless the caller sets it.
        /// </summary>
        [JsonProperty("contactInfoFlag")]
        public string ContactInfoFlag { get; set; }

        /// <summary>
        /// Contact person name, filled by Convert from OurContacterName.
        /// </summary>
        [JsonProperty("userName")]
        public string UserName { get; set; }

        /// <summary>
        /// Convert writes "1" when OurIsMr is true and "0" otherwise; the field is a string, not a
        /// bool.
        /// </summary>
        [JsonProperty("gender")]
        public string Gender { get; set; }

        /// <summary>
        /// Convert sends an empty string here, not null.
        /// </summary>
        [JsonProperty("mobile")]
        public string Mobile { get; set; }


        [JsonProperty("telCountryNo")]
        public string TelCountryNo { get; set; }

        /// <summary>
        /// Fixed-line number taken from OurTelNo in Convert.
        /// </summary>
        [JsonProperty("comTel")]
        public string ComTel { get; set; }

        /// <summary>
        /// 往TempAttIds添加元素
        /// </summary>
        /// <param name="id"></param>
        public void AddTempAttId(long id)
        {
            // Appends to the list Convert creates; on an instance whose TempAttIds was never set,
            // for example one built with new, this throws NullReferenceException. Duplicates are
            // not checked, so adding the same id twice sends it twice.
            TempAttIds.Add(id);
        }

    }
}
