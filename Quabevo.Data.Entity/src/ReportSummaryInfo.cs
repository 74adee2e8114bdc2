/*
 * Summary row for product reports that extends the shared product report row with a bill count, an
 * average price, and product and order attributes. The attributes are mapped to
 * "prodPropertyValueN" and "orderPropertyValueN" keys. The average price is kept at full precision
 * and rounded only when read.
 */
using System;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity {
    [Serializable]
    public class ReportSummaryInfo : ProdReportInfo {
        /// <summary>
        /// Holds the average price exactly as set; only the getter rounds it.
        /// </summary>
        private decimal _avgragePrice;

        /// <summary>
        /// 频次
        /// </summary>
        [JsonProperty("enterCount")]
        public int BillCount {
            // Mapped to "enterCount". SaleSummaryInfo declares its own BillCount that hides this
            // one.
            get;
            set;
        }

        /// <summary>
        /// 均价
        /// </summary>
        [JsonProperty("avgAmount")]
        public decimal AvgragePrice {
            // Math.Round on a decimal uses banker's rounding, so a value ending in 5 past the
            // third decimal goes to the even neighbour: 1.2345 reads as 1.234 and 1.2355 as 1.236.
            // Serialization writes this rounded value.
            get { return Math.Round(this._avgragePrice, 3); }
            set { this._avgragePrice = value; }
        }

        /// <summary>
        /// 我方产品属性1
        /// </summary>
        [JsonProperty("prodPropertyValue1")]
        public string ProdPropValue1 {
            get;
            set;
        }

        /// <summary>
        /// 我方产品属性2
        /// </summary>
        [JsonProperty("prodPropertyValue2")]
        public string ProdPropValue2 {
            get;
            set;
        }

        /// <summary>
        /// 我方产品属性3
        /// </summary>
        [JsonProperty("prodPropertyValue3")]
        public string ProdPropValue3 {
            get;
            set;
        }

        /// <summary>
        /// 我方产品属性4
        /// </summary>
        [JsonProperty("prodPropertyValue4")]
        public string ProdPropValue4 {
            get;
            set;
        }

        /// <summary>
        /// 我方产品属性5
        /// </summary>
        [JsonProperty("prodPropertyValue5")]
        public string ProdPropValue5 {
            get;
            set;
        }

        /// <summary>
        /// 我方类单据属性1（采购订单，销售类型等订单属性）
        /// </summary>
        [JsonProperty("orderPropertyValue1")]
        public string PurchasePropValue1 {
            get;
            set;
        }

        /// <summary>
        /// 我方类单据属性2（采购订单，销售类型等订单属性）
        /// </summary>
        [JsonProperty("orderPropertyValue2")]
        public string PurchasePropValue2 {
            get;
            set;
        }

        /// <summary>
        /// 我方类单据属性3（采购订单，销售类型等订单属性）
        /// </summary>
        [JsonProperty("orderPropertyValue3")]
        public string PurchasePropValue3 {
            get;
            set;
        }
    }
}
