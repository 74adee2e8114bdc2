/*
 * Deserializes sale-profit report rows from a JSON response whose "data" array fills
 * QuabevoSaleProfitInfoResponse.Infos. The JSON "profit" value arrives as text through ProfitText,
 * whose setter parses it into the numeric Profit and sets the NegativeWarehouse flag; Profit
 * itself is ignored by the serializer.
 */
using System;
using System.Collections.Generic;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    public class QuabevoSaleProfitInfoResponse : QuabevoResponseInfoBase
    {
        /// <summary>
        /// Each element of the "data" array becomes one SaleProfitInfo; the list stays null when
        /// the response has no "data" key.
        /// </summary>
        [JsonProperty("data")]
        public IList<SaleProfitInfo> Infos { get; set; }
    }

    /// <summary>
    /// 销售利润Info
    /// </summary>
    [Serializable]
    public class SaleProfitInfo : ProdReportInfo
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
        /// 入库成本金额
        /// </summary>
        public decimal? EnterAmount { get; set; }
        /// <summary>
        /// 出库数量
        /// </summary>
        public decimal? OutQuantity { get; set; }
        /// <summary>
        /// 出库成本金额
        /// </summary>
        public decimal? OutAmount { get; set; }

        /// <summary>
        /// JsonIgnore keeps Profit out of JSON in both directions; within this class it is set only
        /// by the ProfitText setter.
        /// </summary>
        [JsonIgnore]
        /// <summary>
        /// 利润金额
        /// </summary>
        public decimal? Profit { get; set; }

        /// <summary>
        /// 利润金额(文本)
        /// </summary>
        private string _profitText;
        [JsonProperty("profit")]
        public string ProfitText
        {
            get
            {
                return _profitText;
            }
            set
            {
                // The raw text is kept even when parsing fails, so the original value can still be
                // shown.
                _profitText = value;
                decimal profit;
                // TryParse uses the current culture; for example "12.50" gives Profit 12.50 with
                // the flag false, while null, empty or non-numeric text sets the flag true and
                // leaves Profit at its previous value, null if never set.
                if (decimal.TryParse(_profitText, out profit))
                {
                    NegativeWarehouse = false;
                    Profit = profit;
                }
                else
                    NegativeWarehouse = true;
            }
        }

        /// <summary>
        /// 利润比率(文本)
        /// </summary>
        public string ProfitRate { get; set; }

        /// <summary>
        /// 负库存的商品
        /// </summary>
        public bool NegativeWarehouse { get; set; }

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
