/*
 * Models per-product warehouse summary rows from a JSON response's "data" array, with opening,
 * incoming, outgoing and closing quantities and amounts. Quantities, the decimal amounts EAmount
 * and OAmount, and the bill counts are bound to explicit JSON keys, while the double-typed
 * PreAmount, EnterAmount, OutAmount and AftAmount, and eQuantity and oQuantity, carry no
 * JsonProperty attribute. Copy builds a new row from a fixed subset of these members.
 */
using System;
using System.Collections.Generic;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// Response wrapper for the warehouse single-product summary query.
    /// </summary>
    public class QuabevoWarehouseProdAggregateInfoResponse : QuabevoResponseInfoBase
    {
        /// <summary>
        /// Each element of the "data" array becomes one WarehouseProdAggregateInfo.
        /// </summary>
        [JsonProperty("data")]
        public IList<WarehouseProdAggregateInfo> Infos { get; set; }
    }

    /// <summary>
    /// 报表,仓库单品汇总Info
    /// </summary>
    [Serializable]
    public class WarehouseProdAggregateInfo : ProdReportInfo
    {
        /// <summary>
        /// 商品编号
        /// </summary>
        [JsonProperty("prodNo")]
        public string ProdCustomNo { get; set; }
        /// <summary>
        /// 期初数量
        /// </summary>
        [JsonProperty("originalQuantity")]
        public decimal? PreQuantity { get; set; }
        /// <summary>
        /// 期初金额
        /// </summary>
        public double? PreAmount { get; set; }
        /// <summary>
        /// 入库数量
        /// </summary>
        [JsonProperty("enterQuantity")]
        public decimal? EnterQuantity { get; set; }
        /// <summary>
        /// 入库金额
        /// </summary>
        public double? EnterAmount { get; set; }
        /// <summary>
        /// 出库数量
        /// </summary>
        [JsonProperty("outQuantity")]
        public Decimal? OutQuantity { get; set; }
        /// <summary>
        /// 出库金额
        /// </summary>
        public double? OutAmount { get; set; }
        /// <summary>
        /// 期末数量
        /// </summary>                                   
        [JsonProperty("finalQuantity")]
        public decimal? AftQuantity { get; set; }
        /// <summary>
        /// 期末金额
        /// </summary>
        public double? AftAmount { get; set; }

        /// <summary>
        /// Returns a new instance holding the period figures and the base product fields listed
        /// below; eQuantity, oQuantity, EAmount, OAmount, ENumber, ONumber and the five property
        /// values are not copied and stay null. Any member added later must be added to this
        /// initializer to be copied.
        /// </summary>
        public WarehouseProdAggregateInfo Copy()
        {
            // The nullable numbers set here are value types, so changing one on the copy leaves
            // the source unchanged; strings cannot be modified, so sharing them links nothing.
            var c = new WarehouseProdAggregateInfo
            {
                PreQuantity = this.PreQuantity,
                PreAmount = this.PreAmount,
                EnterQuantity = this.EnterQuantity,
                EnterAmount = this.EnterAmount,
                OutQuantity = this.OutQuantity,
                OutAmount = this.OutAmount,
                AftQuantity = this.AftQuantity,
                AftAmount = this.AftAmount,
                CategoryName = this.CategoryName,
                ProdNo = this.ProdNo,
                ProdCustomNo = this.ProdCustomNo,
                ProdName = this.ProdName,
                DescItem = this.DescItem,
                Unit = this.Unit,
                Quantity = this.Quantity,
                Amount = this.Amount,
                Amount1 = this.Amount1,
                Index = this.Index,
                SupplierName = this.SupplierName
            };
            return c;
        }

        /// <summary>
        /// Double-typed quantities separate from the decimal EnterQuantity and OutQuantity; no code
        /// here keeps the two pairs in step.
        /// </summary>
        public double? eQuantity { get; set; }

        public double? oQuantity { get; set; }
        /// <summary>
        /// 入库金额
        /// </summary>
        [JsonProperty("enterAmount")]
        public decimal? EAmount { get; set; }
        /// <summary>
        /// 出库金额
        /// </summary>
        [JsonProperty("outAmount")]
        public decimal? OAmount { get; set; }

        /// <summary>
        /// 出库单据数
        /// </summary>
        [JsonProperty("outCount")]
        public long? ONumber { get; set; }
        /// <summary>
        /// 入库单据数
        /// </summary>
        [JsonProperty("enterCount")]
        public long? ENumber { get; set; }
        /// <summary>
        /// 属性1
        /// </summary>
        [JsonProperty("prodPropertyValue1")]
        public string ProdPropValue1 { get; set; }

        /// <summary>
        /// 属性2
        /// </summary>
        [JsonProperty("prodPropertyValue2")]
        public string ProdPropValue2 { get; set; }

        /// <summary>
        /// 属性3
        /// </summary>
        [JsonProperty("prodPropertyValue3")]
        public string ProdPropValue3 { get; set; }

        /// <summary>
        /// 属性4
        /// </summary>
        [JsonProperty("prodPropertyValue4")]
        public string ProdPropValue4 { get; set; }

        /// <summary>
        /// 属性5
        /// </summary>
        [JsonProperty("prodPropertyValue5")]
        public string ProdPropValue5 { get; set; }
    }
}
