/*
 * Models warehouse purchase-sale-stock rows read from a JSON response's "data" array, deriving
 * money figures from unit costs and quantities. Opening and closing amounts are each unit cost
 * times quantity, with a missing operand counted as 0, passed through Round.Amount on every read;
 * OutCostAmount then derives the outgoing cost as opening plus incoming minus closing. These
 * derived properties have no setters, and they use the JSON-mapped quantities rather than the
 * BySql ones.
 */
using System;
using System.Collections.Generic;
using Quabevo.Core.Infrastructure;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// Response wrapper: the JSON "data" array is read into Infos as one
    /// WarehouseAmountAggregateInfo per element.
    /// </summary>
    public class QuabevoWarehouseAmountAggregateInfoResponse : QuabevoResponseInfoBase
    {
        [JsonProperty("data")]
        public IList<WarehouseAmountAggregateInfo> Infos { get; set; }
    }

    /// <summary>
    /// 仓库 进销存统计
    /// </summary>
    [Serializable]
    public class WarehouseAmountAggregateInfo : ProdReportInfo
    {
        /// <summary>
        /// 商品编号
        /// </summary>
        [JsonProperty("prodNo")]
        public string ProdCustomNo { get; set; }
        /// <summary>
        /// 入库数量
        /// </summary>
        public decimal? EnterQuantity { get; set; }
        /// <summary>
        /// 入库金额
        /// </summary>
        public decimal? EnterAmount { get; set; }
        /// <summary>
        /// 出库数量
        /// </summary>
        public decimal? OutQuantity { get; set; }
        /// <summary>
        /// 出库成本金额
        /// </summary>
        public decimal? OutCostAmount
        {
            // Computed on each read from the current property values, so it changes whenever any
            // input changes.
            get
            {
                // No outgoing quantity means no outgoing cost, so null or 0 yields 0 even when the
                // balance difference is nonzero. Example: PreUnitCost 2 and PreQuantity 10 give
                // 20, EnterAmount is 30, AftUnitCost 2 and AftQuantity 15 give 30, and with
                // OutQuantity 10 the result is Round.Amount applied to 20 + 30 - 30, that is to
                // 20.
                if (OutQuantity == null || OutQuantity == 0)
                    return 0;
                else
                    return (Round.Amount((PreAmount ?? 0) + (EnterAmount ?? 0) - (AftAmount ?? 0)));
            }
        }
        /// <summary>
        /// 期初成本价
        /// </summary>
        [JsonProperty("originalUnitCost")]
        public decimal? PreUnitCost { get; set; }
        /// <summary>
        /// 期初数量
        /// </summary>
        [JsonProperty("originalQuantity")]
        public decimal? PreQuantity { get; set; }
        /// <summary>
        /// 期初金额
        /// </summary>
        public decimal? PreAmount { get { return Round.Amount((PreUnitCost ?? 0) * (PreQuantity ?? 0)); } }
        /// <summary>
        /// 期初数量(数据库获取)
        /// </summary>
        public decimal? PreQuantityBySql { get; set; }
        /// <summary>
        /// 期末成本价
        /// </summary>
        [JsonProperty("finalUnitCost")]
        public decimal? AftUnitCost { get; set; }
        /// <summary>
        /// 期末数量
        /// </summary>
        [JsonProperty("finalQuantity")]
        public decimal? AftQuantity { get; set; }
        /// <summary>
        /// 期末金额
        /// </summary>
        public decimal? AftAmount { get { return Round.Amount((AftUnitCost ?? 0) * (AftQuantity ?? 0)); } }
        /// <summary>
        /// 期末数量(数据库获取)
        /// </summary>
        public decimal? AftQuantityBySql { get; set; }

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
