/*
 * Report row for one product that adds category, codes, name, description, unit, quantity, two
 * amounts and five property values to the base report row. Only ProdCustomNo has a JSON name
 * override.
 */
using System;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    [Serializable]
    public class ProdReportInfo : BaseReportInfo
    {
        #region NotifyProperty

        public string CategoryName { get; set; }

        /// <summary>
        /// 商品唯一编码（用于系统查询）
        /// </summary>
        public string ProdNo { get; set; }

        /// <summary>
        /// 商品展示编码（用于商品自动识别）
        /// </summary>
        [JsonProperty("productCode")]
        public string ProdCustomNo { get; set; }

        public string ProdName { get; set; }

        public string DescItem { get; set; }

        public string Unit { get; set; }

        private double? _quantity;
        public double? Quantity
        {
            get
            {
                // Reading never yields null: an unset or null quantity reads as 0, while the
                // setter keeps null, so after Quantity = null a read gives 0.
                return _quantity ?? 0;
            }
            set
            {
                _quantity = value;
            }
        }

        /// <summary>
        /// 总金额
        /// </summary>
        public decimal Amount { get; set; }

        /// <summary>
        /// 总金额1(用于进出存明细表的“金额借方”，其他表使用Amount)
        /// </summary>
        public decimal Amount1 { get; set; }

        /// <summary>
        /// Five free property value slots; EnterOutWarehouseDetailInfo redeclares them with JSON
        /// names and separate storage.
        /// </summary>
        public string ProdPropValue1 { get; set; }

        public string ProdPropValue2 { get; set; }

        public string ProdPropValue3 { get; set; }

        public string ProdPropValue4 { get; set; }

        public string ProdPropValue5 { get; set; }
        #endregion
    }
}
