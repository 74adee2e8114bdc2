/*
 * Sales outbound aggregate row that extends the shared flow-detail row with dates, remarks,
 * outbound quantity and five product attributes. The quantity still to ship is computed on each
 * read from the inherited Quantity and OutWareQuantity. The sale date arrives as a string under
 * "saleOrderDate", while DBillDate1 is a separate DateTime that nothing here fills from it.
 */
using System;
using Quabevo.Core.Infrastructure;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity {
    [Serializable]
    public class QuabevoSaleOutwareAggregateInfo : ReportFlowDetailInfo {

        #region 显示属性
        /// <summary>
        /// 项目名称
        /// </summary>
        public string ProjectName {
            get;
            set;
        }

        /// <summary>
        /// 销售日期
        /// </summary>
        [JsonProperty("saleOrderDate")]
        public string BillDate {
            // This property is not marked override, so it hides the inherited BillDate and
            // base-typed code does not see this value.
            get;
            set;
        }

        /// <summary>
        /// 销售日期DateTime
        /// </summary>
        public DateTime DBillDate1 {
            get;
            set;
        }

        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty("billRemarks")]
        public string Remarks {
            get;
            set;
        }

        /// <summary>
        /// 产品备注
        /// </summary>
        [JsonProperty("remarks")]
        public string ProdRemarks {
            get;
            set;
        }

        /// <summary>
        /// 已出库数量
        /// </summary>
        [JsonProperty("outQuantity")]
        public decimal OutWareQuantity {
            get;
            set;
        }

        /// <summary>
        /// 未出库数量
        /// </summary>
        public decimal OutWareQuantityRemain {
            get {
                // Quantity is a nullable double; it is converted to decimal, with null counting as
                // 0. Convert.ToDecimal throws OverflowException for NaN, infinity or values beyond
                // the range of decimal.
                var remainQuantity = Round.Quantity(
                    Convert.ToDecimal(this.Quantity ?? 0d) - this.OutWareQuantity);
                // Shipping more than was ordered yields 0, not a negative number. For example,
                // Quantity 8 with OutWareQuantity 10 gives -2, which is returned as 0.
                return remainQuantity <= 0 ? 0 : remainQuantity;
            }
        }

        /// <summary>
        /// 产品属性1
        /// </summary>
        [JsonProperty("prodPropertyValue1")]
        public string ProdPropValue1 {
            get;
            set;
        }

        /// <summary>
        /// 产品属性2
        /// </summary>
        [JsonProperty("prodPropertyValue2")]
        public string ProdPropValue2 {
            get;
            set;
        }

        /// <summary>
        /// 产品属性3
        /// </summary>
        [JsonProperty("prodPropertyValue3")]
        public string ProdPropValue3 {
            get;
            set;
        }

        /// <summary>
        /// 产品属性4
        /// </summary>
        [JsonProperty("prodPropertyValue4")]
        public string ProdPropValue4 {
            get;
            set;
        }

        /// <summary>
        /// 产品属性5
        /// </summary>
        [JsonProperty("prodPropertyValue5")]
        public string ProdPropValue5 {
            get;
            set;
        }
        #endregion
    }
}
