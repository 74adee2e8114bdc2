/*
 * Holds the row types for two journal-account reports, one for purchase orders and one for sale
 * orders. Each row type is paired with a response wrapper whose "data" key carries the row list.
 * Both row classes extend ReportFlowDetailInfo and follow one pattern: the bill date arrives as a
 * string, a separate DateTime property sits beside it, and bill-level and line-level remarks come
 * from two different JSON keys. Both map product property slots to prodPropertyValue1 to 5.
 * Purchase rows add three order property slots and the buyer's own name and contact data; sale
 * rows add three sale property slots.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    #region 采购订单流水帐
    public class QuabevoProductOrderJournalAccountDetailInfoResponse : QuabevoInfo.ResponseInfo.QuabevoResponseInfoBase
    {
        [JsonProperty(PropertyName = "data")]
        public IList<ProductOrderJournalAccountDetailInfo> Infos { get; set; }
    }

    [Serializable]
    public class ProductOrderJournalAccountDetailInfo : ReportFlowDetailInfo
    {
        /// <summary>
        /// ProjectName has no attribute, so Newtonsoft binds it under its own name.
        /// </summary>
        public string ProjectName { get; set; }

        [JsonProperty(PropertyName = "purchaseOrderDate")]
        public string BillDate
        {
            get;
            set;
        }
        /// <summary>
        /// DBillDate1 has no JSON mapping and is not derived from BillDate here. Unless something
        /// assigns it, it stays DateTime.MinValue.
        /// </summary>
        public DateTime DBillDate1
        {
            get;
            set;
        }
        [JsonProperty(PropertyName = "deliveryDeadlineDate")]
        public string DeliveryDeadlineDate { get; set; }
        [JsonProperty(PropertyName = "deliveryAddress")]
        public string DeliveryAddress { get; set; }
        [JsonProperty(PropertyName = "supplierContacterName")]
        public string SupplierContacterName { get; set; }
        [JsonProperty(PropertyName = "supplierMobile")]
        public string SupplierMobile { get; set; }
        /// <summary>
        /// The "billRemarks" key feeds Remarks while the plain "remarks" key feeds ProdRemarks.
        /// Swapping the two attributes would swap the columns.
        /// </summary>
        [JsonProperty(PropertyName = "billRemarks")]
        public string Remarks { get; set; }
        [JsonProperty(PropertyName = "remarks")]
        public string ProdRemarks { get; set; }

        [JsonProperty(PropertyName = "prodPropertyValue1")]
        public string ProdPropValue1 { get; set; }
        [JsonProperty(PropertyName = "prodPropertyValue2")]
        public string ProdPropValue2 { get; set; }
        [JsonProperty(PropertyName = "prodPropertyValue3")]
        public string ProdPropValue3 { get; set; }
        [JsonProperty(PropertyName = "prodPropertyValue4")]
        public string ProdPropValue4 { get; set; }
        [JsonProperty(PropertyName = "prodPropertyValue5")]
        public string ProdPropValue5 { get; set; }

        /// <summary>
        /// Only three order property slots exist, against five product slots.
        /// </summary>
        [JsonProperty(PropertyName = "orderPropertyValue1")]
        public string PurchasePropValue1 { get; set; }
        [JsonProperty(PropertyName = "orderPropertyValue2")]
        public string PurchasePropValue2 { get; set; }
        [JsonProperty(PropertyName = "orderPropertyValue3")]
        public string PurchasePropValue3 { get; set; }

        [JsonProperty(PropertyName = "ourName")]
        public string OurName { get; set; }
        [JsonProperty(PropertyName = "ourContacterName")]
        public string OurContacterName { get; set; }
        [JsonProperty(PropertyName = "ourTelNo")]
        public string OurTelNo { get; set; }
    }
    #endregion

    #region 销售订单流水帐
    public class QuabevoProductSaleOrderJournalAccountDetailInfoResponse : QuabevoInfo.ResponseInfo.QuabevoResponseInfoBase
    {
        [JsonProperty(PropertyName = "data")]
        public IList<ProductSaleOrderJournalAccountDetailInfo> Infos { get; set; }
    }

    [Serializable]
    public class ProductSaleOrderJournalAccountDetailInfo : ReportFlowDetailInfo
    {
        public string ProjectName { get; set; }

        [JsonProperty(PropertyName = "saleOrderDate")]
        public string BillDate
        {
            get;
            set;
        }
        /// <summary>
        /// As in the purchase row, this is not mapped and not filled from BillDate, so it defaults
        /// to DateTime.MinValue.
        /// </summary>
        public DateTime DBillDate1
        {
            get;
            set;
        }
        /// <summary>
        /// ContacterName is filled from "ourContacterName", the same key the purchase row maps to
        /// OurContacterName.
        /// </summary>
        [JsonProperty(PropertyName = "ourContacterName")]
        public string ContacterName { get; set; }
        [JsonProperty(PropertyName = "billRemarks")]
        public string Remarks { get; set; }
        [JsonProperty(PropertyName = "remarks")]
        public string ProdRemarks { get; set; }

        [JsonProperty(PropertyName = "prodPropertyValue1")]
        public string ProdPropValue1 { get; set; }
        [JsonProperty(PropertyName = "prodPropertyValue2")]
        public string ProdPropValue2 { get; set; }
        [JsonProperty(PropertyName = "prodPropertyValue3")]
        public string ProdPropValue3 { get; set; }
        [JsonProperty(PropertyName = "prodPropertyValue4")]
        public string ProdPropValue4 { get; set; }
        [JsonProperty(PropertyName = "prodPropertyValue5")]
        public string ProdPropValue5 { get; set; }

        /// <summary>
        /// There are three sale property slots, the same count as the purchase order slots above.
        /// </summary>
        [JsonProperty(PropertyName = "salePropertyValue1")]
        public string SalePropValue1 { get; set; }
        [JsonProperty(PropertyName = "salePropertyValue2")]
        public string SalePropValue2 { get; set; }
        [JsonProperty(PropertyName = "salePropertyValue3")]
        public string SalePropValue3 { get; set; }
    }
    #endregion

   
}
