/*
 * Sales outbound detail row that extends the shared flow-detail row with outbound date, product,
 * price, amount, customer, project and salesperson fields. JsonProperty maps most of these to
 * "outProd..." and "customer..." keys. The class redeclares BillDate and Quantity instead of
 * overriding them, so these members hide the inherited ones, and its Quantity never reads as null.
 */
using System;
using System.Linq.Expressions;
using Quabevo.Core.Infrastructure;
using DapperExtensions.Mapper;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity {
    [Serializable]
    public class SaleOutwareDetailDetailInfo : ReportFlowDetailInfo {
        /// <summary>
        /// Backing field for Quantity. It keeps a null written by a caller or the deserializer, and
        /// only the getter substitutes 0.
        /// </summary>
        private double? _quantity;

        #region 显示属性
        /// <summary>
        /// 出库日期
        /// </summary>
        [JsonProperty("outDate")]
        public string BillDate {
            // Hides the inherited BillDate, so only code typed as this class sees the value read
            // from "outDate".
            get;
            set;
        }

        /// <summary>
        /// 物料编码
        /// </summary>
        [JsonProperty("outProdNo")]
        public string ProdCustomNo {
            get;
            set;
        }

        /// <summary>
        /// 物料名称
        /// </summary>
        [JsonProperty("outProdName")]
        public string ProdName {
            get;
            set;
        }

        /// <summary>
        /// 规格型号
        /// </summary>
        [JsonProperty("outProdDescItem")]
        public string DescItem {
            get;
            set;
        }

        /// <summary>
        /// 单位
        /// </summary>
        [JsonProperty("outProdUnit")]
        public string Unit {
            get;
            set;
        }

        /// <summary>
        /// 数量
        /// </summary>
        [JsonProperty("outProdQuantity")]
        public double? Quantity {
            // A missing or null quantity reads as 0, so the nullable type never yields null here.
            // For example, after Quantity = null, reading gives 0.
            get { return _quantity ?? 0; }
            set { _quantity = value; }
        }

        /// <summary>
        /// 单价
        /// </summary>
        [JsonProperty("outProdUnitPrice")]
        public decimal? UnitPrice {
            // UnitPrice is nullable and stays null when "outProdUnitPrice" is absent. Amount is
            // non-nullable and falls back to 0.
            get;
            set;
        }

        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty("outProdRemarks")]
        public string Remarks {
            get;
            set;
        }

        /// <summary>
        /// 金额
        /// </summary>
        [JsonProperty("outProdAmount")]
        public decimal Amount {
            get;
            set;
        }

        /// <summary>
        /// 客户名称
        /// </summary>
        [JsonProperty("customerName")]
        public string CustomerName {
            get;
            set;
        }

        /// <summary>
        /// 客户联系人
        /// </summary>
        [JsonProperty("customerContacterName")]
        public string CustomerContacterName {
            get;
            set;
        }

        /// <summary>
        /// 客户联系电话
        /// </summary>
        public string CustomerTelNo {
            // CustomerTelNo, ProjectName and OurContacterName have no JsonProperty, so each is
            // matched by its own name.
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
        /// 销售员
        /// </summary>
        public string OurContacterName {
            get;
            set;
        }

        /// <summary>
        /// 产品属性1
        /// </summary>
        [JsonProperty("outProdPropertyValue1")]
        public string ProdPropValue1 {
            // The five product attributes come from "outProdPropertyValue1" to
            // "outProdPropertyValue5", unlike the "prodPropertyValueN" keys of the aggregate rows.
            get;
            set;
        }

        /// <summary>
        /// 产品属性2
        /// </summary>
        [JsonProperty("outProdPropertyValue2")]
        public string ProdPropValue2 {
            get;
            set;
        }

        /// <summary>
        /// 产品属性3
        /// </summary>
        [JsonProperty("outProdPropertyValue3")]
        public string ProdPropValue3 {
            get;
            set;
        }

        /// <summary>
        /// 产品属性4
        /// </summary>
        [JsonProperty("outProdPropertyValue4")]
        public string ProdPropValue4 {
            get;
            set;
        }

        /// <summary>
        /// 产品属性5
        /// </summary>
        [JsonProperty("outProdPropertyValue5")]
        public string ProdPropValue5 {
            get;
            set;
        }
        #endregion
    }
}
