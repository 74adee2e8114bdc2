/*
 * Row of a sales price trend analysis built on the shared product report row, holding an order
 * number, order date, project, unit price and five product attributes. The order date stays the
 * raw "saleOrderDate" string. UnitPrice is a double while the chart point type holds a decimal, so
 * moving a price into a chart needs a conversion.
 */
using System;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity {
    [Serializable]
    public class QuabevoSaleProdPriceTrendAnalysisInfo : ProdReportInfo {

        #region 显示属性

        /// <summary>
        /// 订单编号
        /// </summary>
        [JsonProperty("displayBillNo")]
        public string BillCustomNo {
            get;
            set;
        }

        /// <summary>
        /// 订单日期
        /// </summary>
        [JsonProperty("saleOrderDate")]
        public string Date {
            get;
            set;
        }

        /// <summary>
        /// 物料价格
        /// </summary>
        public double UnitPrice {
            // UnitPrice has no JsonProperty and is read from a key matching its own name; if that
            // key is absent it is 0.
            get;
            set;
        }

        /// <summary>
        /// 项目名称
        /// </summary>
        public string ProjectName {
            get;
            set;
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
