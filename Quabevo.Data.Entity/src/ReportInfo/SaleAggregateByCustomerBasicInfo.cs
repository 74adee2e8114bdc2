/*
 * Row types for two share-of-total reports: sales grouped by customer, and purchase orders grouped
 * by supplier. The supplier rows also get a response wrapper holding them under "data". Each row
 * has a name, a count, an amount, a numeric AmountPercent and a text Percent, plus five property
 * slots.
 */
using Quabevo.Core.Infrastructure;
using Enumerable = System.Linq.Enumerable;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.ReportInfo
{
    public class SaleAggregateByCustomerBasicInfo
    {
        public string CustomerName { get; set; }
        /// <summary>
        /// The JSON "customerCount" fills SaleTimes and "amount" fills SaleAmount; CustomerName
        /// binds by its own name.
        /// </summary>
        [JsonProperty(PropertyName = "customerCount")]
        public int SaleTimes { get; set; }
        [JsonProperty(PropertyName = "amount")]
        public decimal SaleAmount { get; set; }
        /// <summary>
        /// 占总额的百分比
        /// </summary>
        public decimal AmountPercent
        {
            get;
            set;
        }

        /// <summary>
        /// Percent is read from "percent" and kept as received. AmountPercent has no JSON mapping,
        /// and nothing here links the two, so each is filled separately.
        /// </summary>
        [JsonProperty(PropertyName = "percent")]
        public string Percent { get; set; }

        #region 客户属性列
        [JsonProperty(PropertyName = "customerPropValue1")]
        public string CustomerPropValue1 { get; set; }
        [JsonProperty(PropertyName = "customerPropValue2")]
        public string CustomerPropValue2 { get; set; }
        [JsonProperty(PropertyName = "customerPropValue3")]
        public string CustomerPropValue3 { get; set; }
        [JsonProperty(PropertyName = "customerPropValue4")]
        public string CustomerPropValue4 { get; set; }
        [JsonProperty(PropertyName = "customerPropValue5")]
        public string CustomerPropValue5 { get; set; }
        #endregion
    }

    public class QuabevoPurchaseOrderAggregateBySupplierBasicInfoResponse : QuabevoInfo.ResponseInfo.QuabevoResponseInfoBase
    {
        [JsonProperty(PropertyName = "data")]
        public IList<PurchaseOrderAggregateBySupplierBasicInfo> Infos { get; set; }
    }

    public class PurchaseOrderAggregateBySupplierBasicInfo
    {
        public string SupplierName { get; set; }
        /// <summary>
        /// In the supplier row, "supplierCount" fills PurchaseTimes and "amount" fills
        /// PurchaseAmount.
        /// </summary>
        [JsonProperty(PropertyName = "supplierCount")]
        public int PurchaseTimes { get; set; }
        [JsonProperty(PropertyName = "amount")]
        public decimal PurchaseAmount { get; set; }
        /// <summary>
        /// 占总额的百分比
        /// </summary>
        public decimal AmountPercent
        {
            get;
            set;
        }

        [JsonProperty(PropertyName = "percent")]
        public string Percent { get; set; }

        #region 供应商属性列
        /// <summary>
        /// The keys here are supplierPropertyValueN, unlike the supplierPropValueN keys used by the
        /// purchase tracking row.
        /// </summary>
        [JsonProperty(PropertyName = "supplierPropertyValue1")]
        public string SupplierPropValue1 { get; set; }
        [JsonProperty(PropertyName = "supplierPropertyValue2")]
        public string SupplierPropValue2 { get; set; }
        [JsonProperty(PropertyName = "supplierPropertyValue3")]
        public string SupplierPropValue3 { get; set; }
        [JsonProperty(PropertyName = "supplierPropertyValue4")]
        public string SupplierPropValue4 { get; set; }
        [JsonProperty(PropertyName = "supplierPropertyValue5")]
        public string SupplierPropValue5 { get; set; }
        #endregion
    }
}
