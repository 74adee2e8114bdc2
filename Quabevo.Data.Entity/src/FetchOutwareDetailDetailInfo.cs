/*
 * Wraps outbound-stock detail rows that arrive as JSON and maps the service's "out"-prefixed field
 * names onto report row properties. The response type holds the row list under "data". Each row, a
 * ReportFlowDetailInfo, carries the date, product, quantity, price, amount and remarks, the
 * department and person the goods went to, and five product property values. A second response
 * type at the end wraps SaleOutwareDetailDetailInfo rows under the same "data" key.
 */
using Quabevo.Core.Infrastructure;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    #region
    public class QuabevoFetchOutwareDetailDetailInfoResponse : QuabevoInfo.ResponseInfo.QuabevoResponseInfoBase
    {
        [JsonProperty(PropertyName = "data")]
        public IList<FetchOutwareDetailDetailInfo> Infos { get; set; }
    }
    [Serializable]
    public class FetchOutwareDetailDetailInfo : ReportFlowDetailInfo
    {
        /// <summary>
        /// The bill date stays the string the JSON gives; nothing here parses it into a DateTime.
        /// </summary>
        [JsonProperty(PropertyName = "outDate")]
        public virtual string BillDate
        {
            get;
            set;
        }

        /// <summary>
        /// 商品编号
        /// </summary>
        [JsonProperty(PropertyName = "outProdNo")]
        public string ProdCustomNo { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        [JsonProperty(PropertyName = "outProdName")]
        public string ProdName { get; set; }

        /// <summary>
        /// 规格
        /// </summary>
        [JsonProperty(PropertyName = "outProdDescItem")]
        public string DescItem { get; set; }

        /// <summary>
        /// 单位
        /// </summary>
        [JsonProperty(PropertyName = "outProdUnit")]
        public string Unit { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        private double? _quantity;
        [JsonProperty(PropertyName = "outProdQuantity")]
        public double? Quantity
        {
            // A missing quantity reads as 0, so a report column never shows blank and
            // serialization writes 0 rather than null. Assigning null still stores null, but no
            // reader of the property can see it.
            get
            {
                return _quantity ?? 0;
            }
            set
            {
                _quantity = value;
            }
        }

        /// <summary>
        /// 单价
        /// </summary>
        [JsonProperty(PropertyName = "outProdUnitPrice")]
        public decimal? UnitPrice
        {
            get;
            set;
        }

        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty(PropertyName = "outProdRemarks")]
        public string Remarks
        {
            get;
            set;
        }
        #region 出库相关

        /// <summary>
        /// 金额
        /// </summary>
        [JsonProperty(PropertyName = "outProdAmount")]
        public decimal Amount { get; set; }

        /// <summary>
        /// 部门
        /// </summary>
        [JsonProperty(PropertyName = "useDepartment")]
        public string UseDepartment { get; set; }

        /// <summary>
        /// 使用人
        /// </summary>
        [JsonProperty(PropertyName = "usePerson")]
        public string UsePerson { get; set; }
        #endregion

        /// <summary>
        /// 项目
        /// </summary>
        public string ProjectName
        {
            get;
            set;
        }
        /// <summary>
        /// 经办人
        /// </summary>
        public string OurContacterName
        {
            get;
            set;
        }
        /// <summary>
        /// AddedTime has no JsonProperty attribute, like ProjectName and OurContacterName above, so
        /// Newtonsoft binds it by its own property name. As a non-nullable DateTime it stays
        /// DateTime.MinValue when the JSON omits it.
        /// </summary>
        public DateTime AddedTime
        {
            get;
            set;
        }

        /// <summary>
        /// There are five string property slots, each read from the matching outProdPropertyValueN
        /// key and left null when that key is absent.
        /// </summary>
        [JsonProperty(PropertyName = "outProdPropertyValue1")]
        public string ProdPropValue1 { get; set; }
        [JsonProperty(PropertyName = "outProdPropertyValue2")]
        public string ProdPropValue2 { get; set; }
        [JsonProperty(PropertyName = "outProdPropertyValue3")]
        public string ProdPropValue3 { get; set; }
        [JsonProperty(PropertyName = "outProdPropertyValue4")]
        public string ProdPropValue4 { get; set; }
        [JsonProperty(PropertyName = "outProdPropertyValue5")]
        public string ProdPropValue5 { get; set; }
    }

    /// <summary>
    /// This has the same response shape as the one above but carries SaleOutwareDetailDetailInfo
    /// rows, so sale outbound details deserialize through the same "data" key.
    /// </summary>
    public class QuabevoSaleOutwareDetailDetailInfoResponse : QuabevoInfo.ResponseInfo.QuabevoResponseInfoBase
    {
        [JsonProperty(PropertyName = "data")]
        public IList<SaleOutwareDetailDetailInfo> Infos { get; set; }
    }
    #endregion
}
