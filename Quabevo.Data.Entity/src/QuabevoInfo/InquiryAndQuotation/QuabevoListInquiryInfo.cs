/*
 * Row of the platform's inquiry list as deserialized from JSON: each property maps one response
 * field, renamed where the client's name differs, such as infoTitle to BillTitle and userName to
 * OurContacterName. Inheriting QuabevoEntity gives every row the business error and error
 * dictionary fields as well.
 */
using Newtonsoft.Json;
using System;

namespace Quabevo.Data.Entity.QuabevoInfo.InquiryAndQuotation
{
    /// <summary>
    ///  询价
    /// </summary>
    public class QuabevoListInquiryInfo:QuabevoEntity
    {
        /// <summary>
        /// 序号
        /// </summary>
        [JsonProperty("num")]
        public int IndexNo { get; set; }

        /// <summary>
        /// 询价单ID
        /// </summary>
        [JsonProperty("inquiryId")]
        public long InquiryId { get; set; }

        /// <summary>
        /// 询价单标题
        /// </summary>
        [JsonProperty("infoTitle")]
        public string BillTitle { get; set; }

        /// <summary>
        /// 询价时间
        /// </summary>
        [JsonProperty("addedTime")]
        public DateTime InquiryDate{get;set;}

        /// <summary>
        /// 询价截止时间
        /// </summary>
        [JsonProperty("effectiveTime")]
        public DateTime QuoteDeadlineDate { get; set; }

        /// <summary>
        /// 报价数
        /// </summary>
        [JsonProperty("quotationNum")]
        public int QuotationNums { get; set; }

        /// <summary>
        /// 送货地点说明
        /// </summary>
        [JsonProperty("deliveryAddressName")]
        public string DeliveryAddressName { get; set; }

        /// <summary>
        /// 所在省
        /// </summary>
        [JsonProperty("deliveryProvince")]
        public string DeliveryProvinceCode { get; set; }

        /// <summary>
        /// 所在市
        /// </summary>
        [JsonProperty("deliveryCity")]
        public string DeliveryCityCode { get; set; }

        /// <summary>
        /// Set from the response's hasUnreadQuotation field; false when the field is absent, since
        /// a bool defaults to false.
        /// </summary>
        [JsonProperty("hasUnreadQuotation")]
        public bool HasUnreadQuotation { get; set; }

        /// <summary>
        /// Product names of the inquiry as one string from the response; any joining or separator
        /// is whatever the platform sends.
        /// </summary>
        [JsonProperty("prodNames")]
        public string ProdNames { get; set; }

        /// <summary>
        /// 购买负责人
        /// </summary>
        [JsonProperty("userName")]
        public string OurContacterName { get; set; }
    }
}
