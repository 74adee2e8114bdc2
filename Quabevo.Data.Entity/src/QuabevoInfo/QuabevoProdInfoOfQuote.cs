/*
 * Product line of a quotation as the platform sends it: unit price as text, quantity as a decimal,
 * ship period in days and a validity time, with the remark read from the JSON description field
 * through a backing field. UnitPrice is a string, so callers must parse it before arithmetic.
 */
using Quabevo.Data.Entity.ProductInfo;
using Newtonsoft.Json;
using System;

namespace Quabevo.Data.Entity.QuabevoInfo
{
    /// <summary>
    /// 报价平台产品
    /// </summary>
    public class QuabevoProdInfoOfQuote:QuabevoEntity
    {
        /// <summary>
        /// Holds Remarks; the property adds no logic around it.
        /// </summary>
        private string _remarks;

        /// <summary>
        /// Platform product id; 0 when prodId is missing.
        /// </summary>
        [JsonProperty("prodId")]
        public long QuabevoProdId { get; set; }

        /// <summary>
        /// 产品名称
        /// </summary>
        [JsonProperty("prodName")]
        public string ProdName { get; set; }

        /// <summary>
        /// 货物单价
        /// </summary>
        [JsonProperty("unitPrice")]
        public string UnitPrice { get; set; }

        /// <summary>
        /// 采购计量单位
        /// </summary>
        [JsonProperty("purchaseUnitText")]
        public string UnitText { get; set; }

        /// <summary>
        /// 货物有效期
        /// </summary>
        [JsonProperty("effectiveTime")]
        public DateTime EffectiveTime { get; set; }

        /// <summary>
        /// 发货期(为天数)
        /// </summary>
        [JsonProperty("shipDate")]
        public long ShipDate { get; set; }

        /// <summary>
        /// 可供应数量
        /// </summary>
        [JsonProperty("purchaseQuantity")]
        public decimal Quantity { get; set; }

        /// <summary>
        /// 说明
        /// </summary>
        [JsonProperty("description")]
        public string Remarks
        {
            get { return _remarks; }
            set { _remarks = value; }
        }
    }
}
