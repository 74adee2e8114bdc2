using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 查询单品详细库存响应
    /// </summary>
    public class QuabevoProdWareInventoryDetailInfoResponse : QuabevoResponseInfoBase
    {
        /// <summary>
        /// Rows come from the "data" array; a missing field leaves the list null.
        /// </summary>
        [JsonProperty("data")]
        public IList<ProdWareInventoryDetailInfo> Infos { get; set; }
    }

    /// <summary>
    /// 单品详变库存汇总
    /// </summary>
    [Serializable]
    public class ProdWareInventoryDetailInfo : ProdReportInfo
    {
        /// <summary>
        /// 商品编码
        /// </summary>
        [JsonProperty("CODE")]
        public string ProdNo { get; set; }


        /// <summary>
        /// 商品自定义编码
        /// </summary>
        [JsonProperty("displayCode")]
        public string ProdCustomNo { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
         [JsonProperty("name")]
        public string ProdName { get; set; }

        /// <summary>
        /// 描述项
        /// </summary>
        [JsonProperty("description")]
        public string DescItem { get; set; }

        /// <summary>
        /// 一级类目
        /// </summary>
        public string FirstCatName { get; set; }

        /// <summary>
        /// 二级类目
        /// </summary>
        public string SecondCatName { get; set; }

        /// <summary>
        /// 三级类目
        /// </summary>
        public string ThirdCatName { get; set; }

        /// <summary>
        /// 采购价
        /// </summary>
        public string OrderPrice { get; set; }

        /// <summary>
        /// 零售价
        /// </summary>
        public string SalePrice { get; set; }

        /// <summary>
        /// 最小数量
        /// </summary>
        public string MinQuantity { get; set; }

        /// <summary>
        /// 最大数量
        /// </summary>
        public string MaxQuantity { get; set; }

        /// <summary>
        /// 条形码
        /// </summary>
        public string ProBarCode { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remarks { get; set; }

        /// <summary>
        /// 仓库名称
        /// </summary>
        public string WarehouseName { get; set; }
        
        /// <summary>
        /// 实时理论库存
        /// </summary>
        public double CurrentQuantity { get; set; }

        /// <summary>
        /// 属性1
        /// </summary>
        [JsonProperty("propertyValue1")]
        public string ProdPropValue1 { get; set; }

        /// <summary>
        /// 属性2
        /// </summary>
        [JsonProperty("propertyValue2")]
        public string ProdPropValue2 { get; set; }

        /// <summary>
        /// 属性3
        /// </summary>
        [JsonProperty("propertyValue3")]
        public string ProdPropValue3 { get; set; }

        /// <summary>
        /// 属性4
        /// </summary>
        [JsonProperty("propertyValue4")]
        public string ProdPropValue4 { get; set; }

        /// <summary>
        /// 属性5
        /// </summary>
        [JsonProperty("propertyValue5")]
        public string ProdPropValue5 { get; set; }
    }
}
