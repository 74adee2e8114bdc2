/*
 * Holds one row of an in/out warehouse detail listing read from JSON. It extends the report flow
 * row with a bill type, entry and exit figures, a balance quantity and five product property
 * values. BillDate, Quantity, Price-like Amount and ProdPropValue1 to 5 reuse names from its base
 * types, so they hide them with their own storage, types and JSON names. Code holding the object
 * as a base type reads the base members; for example, ProdReportInfo.Quantity turns null into 0,
 * while this Quantity returns null as stored.
 */
using System;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    [Serializable]
    public class EnterOutWarehouseDetailInfo : ReportFlowDetailInfo
    {
        private string _billType;
        /// <summary>
        /// 单据类型
        /// </summary>
        public string BillType
        {
            get { return _billType; }
            set { _billType = value; }
        }

        
        /// <summary>
        /// 账单日期
        /// </summary>
        [JsonProperty("inventoryDate")]
        public virtual string BillDate { get; set; }

        /// <summary>
        /// 商品数量
        /// </summary>
        [JsonProperty("prodQuantity")]
        public double? Quantity { get; set; }

        /// <summary>
        /// EnterQuantity, EnterPrice, EnterAmount and EnterProdRemarks have no JsonProperty, as do
        /// the Out members, so Json.NET matches them by property name; the unprefixed values come
        /// from the prod JSON fields.
        /// </summary>
        public double? EnterQuantity { get; set; }

        /// <summary>
        ///  商品单价
        /// </summary>
        [JsonProperty("prodUnitPrice")]
        public double? Price { get; set; }

        public double? EnterPrice { get; set; }

        /// <summary>
        /// 商品成交金额
        /// </summary>
        [JsonProperty("prodAmount")]
        public double? Amount { get; set; }

        public double? EnterAmount { get; set; }

        /// <summary>
        /// 商品备注
        /// </summary>
        [JsonProperty("prodRemarks")]
        public string ProdRemarks { get; set; }
        
        public string EnterProdRemarks { get; set; }

        /// <summary>
        /// 商品数量(出库，用于表示领料临时库存)
        /// </summary>
        public double? OutQuantity { get; set; }

        /// <summary>
        ///  商品单价(出库，用于表示领料临时库存)
        /// </summary>
        public double? OutPrice { get; set; }

        /// <summary>
        /// 商品成交金额(出库，用于表示领料临时库存)
        /// </summary>
        public double? OutAmount { get; set; }

        public string OutProdRemarks { get; set; }

        /// <summary>
        /// 期初库存余额
        /// </summary>
        [JsonProperty("formatInventoryNum")]
        public double AftQuantity { get; set; }

        /// <summary>
        /// Separate storage from the base ProdReportInfo values of the same names, bound to the
        /// prodPropertyValue JSON fields.
        /// </summary>
        [JsonProperty("prodPropertyValue1")]
        public string ProdPropValue1 { get; set; }

        [JsonProperty("prodPropertyValue2")]
        public string ProdPropValue2 { get; set; }

        [JsonProperty("prodPropertyValue3")]
        public string ProdPropValue3 { get; set; }

        [JsonProperty("prodPropertyValue4")]
        public string ProdPropValue4 { get; set; }

        [JsonProperty("prodPropertyValue5")]
        public string ProdPropValue5 { get; set; }
    }
}
