/*
 * Binds the detail of one inquiry from a JSON response, including its products, attachments,
 * delivery place and invitation flags, on top of QuabevoResponseInfoBase. Many properties take
 * names unlike their keys, so the JsonProperty value, not the property name, decides what is read.
 */
using System;
using System.Collections.Generic;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoInfo.InquiryAndQuotation;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.QuabevoInfo.Soa.ResponseInfo
{
    public class QuabevoDetailInquireResponseInfo : QuabevoResponseInfoBase
    {
        [JsonProperty("inquiryId")]
        public long InquiryId { get; set; }

        [JsonProperty("infoTitle")]
        public string BillTitle { get; set; }

        /// <summary>
        /// addedTime fills InquiryDate and effectiveTime fills QuoteDeadlineDate, both parsed as
        /// DateTime.
        /// </summary>
        [JsonProperty("addedTime")]
        public DateTime InquiryDate { get; set; }

        [JsonProperty("effectiveTime")]
        public DateTime QuoteDeadlineDate { get; set; }

        /// <summary>
        /// Products and AttachmentInfos stay null when their keys are absent, so readers should
        /// check before iterating.
        /// </summary>
        [JsonProperty("products")]
        public IList<QuabevoProdInfoOfInquire> Products { get; set; }

        [JsonProperty("deliveryAddressName")]
        public string DeliveryAddressName { get; set; }

        /// <summary>
        /// Province and city arrive as codes held in strings.
        /// </summary>
        [JsonProperty("deliveryProvince")]
        public string DeliveryProvinceCode { get; set; }

        [JsonProperty("deliveryCity")]
        public string DeliveryCityCode { get; set; }

        [JsonProperty("readFlag")]
        public int ReadFlag { get; set; }

        [JsonProperty("hasUnread")]
        public int HasUnReadQuotation { get; set; }

        [JsonProperty("description")]
        public string Remarks { get; set; }

        [JsonProperty("comName")]
        public string OurName { get; set; }

        [JsonProperty("userName")]
        public string OurContacterName { get; set; }

        [JsonProperty("comTel")]
        public string OurTelNo { get; set; }

        [JsonProperty("attachments")]
        public IList<QuabevoAttachmentInfo> AttachmentInfos { get; set; }

        /// <summary>
        /// The flags and supplier lists are single strings, so any split or parse is left to the
        /// reader.
        /// </summary>
        [JsonProperty("inviteFlag")]
        public string InviteFlag { get; set; }

        [JsonProperty("publicInquiryFlag")]
        public string PublicInquiryFlag { get; set; }

        [JsonProperty("suppliersNameList")]
        public string SuppliersNameList { get; set; }

        [JsonProperty("suppliersEmailList")]
        public string SuppliersEmailList { get; set; }

        [JsonProperty("contactInfoFlag")]
        public string ContactInfoFlag { get; set; }
    }
}
