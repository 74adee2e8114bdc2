/*
 * Defines response types for product calls, each adding its payload to QuabevoResponseInfoBase.
 * They cover product lists with categories and custom fields, suppliers that have a product
 * available, a single product, the data needed before adding a product, categories, an uploaded
 * image result and associated products. SharedProdInfo and AssociatedProdInfo extend ProdInfo with
 * the time a product was shared or bound. Each count field is taken from JSON as it stands and is
 * not computed from the matching list, so the two can differ.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// Infos, CategoryInfos and CustomProps stay null when their JSON fields are absent; nothing
    /// here replaces them with empty lists.
    /// </summary>
    public class QuabevoProductListResponse : QuabevoResponseInfoBase
    {
        /// <summary>
        /// 产品总数量
        /// </summary>
        [JsonProperty("count")]
        public int Count { get; set; }
        /// <summary>
        /// 产品信息
        /// </summary>
        [JsonProperty("data")]
        public IList<ProdInfo> Infos { get; set; }
        /// <summary>
        /// 类别信息
        /// </summary>
        [JsonProperty("catTree")]
        public IList<ProdCategoryInfo> CategoryInfos { get; set; }
        /// <summary>
        /// 自定义信息
        /// </summary>
        [JsonProperty("tags")]
        public IList<CustomPropInfo> CustomProps { get; set; }
    }

    /// <summary>
    /// 供应商对应产品可用数量信息
    /// </summary>
    public class QuabevoProductAvailableSupplierResponse : QuabevoResponseInfoBase
    {
        /// <summary>
        /// 供应商数量
        /// </summary>
        [JsonProperty("count")]
        public int Count { get; set; }
        /// <summary>
        /// 供应商详细信息
        /// </summary>
        [JsonProperty("data")]
        public IList<SupplierInfo> Infos { get; set; }
    }

    /// <summary>
    /// 产品详细响应
    /// </summary>
    public class QuabevoProductDetailResponse : QuabevoResponseInfoBase
    {
        /// <summary>
        /// 产品详细信息
        /// </summary>
        [JsonProperty("data")]
        public ProdInfo Info { get; set; }
        /// <summary>
        /// 自定义信息
        /// </summary>
        [JsonProperty("tags")]
        public IList<CustomPropInfo> CustomProps { get; set; }
    }

    /// <summary>
    /// 产品添加前置需要详细类
    /// </summary>
    public class QuabevoProductWillNewResponse : QuabevoResponseInfoBase
    {
        /// <summary>
        /// 产品自定义编号
        /// </summary>
        [JsonProperty("displayCode")]
        public string ProdCustomNo { get; set; }
        /// <summary>
        /// 类别信息
        /// </summary>
        [JsonProperty("catTree")]
        public IList<ProdCategoryInfo> CategoryInfos { get; set; }
        /// <summary>
        /// 单位信息
        /// </summary>
        [JsonProperty("units")]
        public IList<UnitParam> UnitInfos { get; set; }
        /// <summary>
        /// 自定义字段
        /// </summary>
        [JsonProperty("tags")]
        public IList<CustomPropInfo> CustomProps { get; set; }
    }

    /// <summary>
    /// 产品类别返回类
    /// </summary>
    public class QuabevoProductCategoryResponse : QuabevoResponseInfoBase
    {
        /// <summary>
        /// 产品类别参数内容
        /// </summary>
        [JsonProperty("data")]
        public IList<ProdCategoryInfo> Infos { get; set; }
    }

    /// <summary>
    /// The image reply nests its two fields inside data, which maps to the ProductImage class
    /// declared within it.
    /// </summary>
    public class QuabevoProductImageResponse : QuabevoResponseInfoBase
    {
        /// <summary>
        /// Result is null when the reply has no data field.
        /// </summary>
        [JsonProperty("data")]
        public ProductImage Result { get; set; }
        
        public class ProductImage
        {
            /// <summary>
            /// ffsKey and url arrive as given; nothing here checks the url or builds it from the
            /// key.
            /// </summary>
            [JsonProperty("ffsKey")]
            public string FFSKey { get; set; }

            [JsonProperty("url")]
            public string Url { get; set; }
        }
    }

    /// <summary>
    /// Inherits everything from ProdInfo and adds only the share time, read from shareTime.
    /// </summary>
    public class SharedProdInfo : ProdInfo
    {
        private System.DateTime _sharedDate;
        /// <summary>
        /// 分享时间
        /// </summary>
        [JsonProperty("shareTime")]
        public System.DateTime SharedDate
        {
            // SharedDate is a non-nullable DateTime. A missing shareTime leaves DateTime.MinValue,
            // and a JSON null makes Json.NET throw during deserialization.
            get { return _sharedDate; }
            set
            {
                _sharedDate = value;
                NotifyOfPropertyChange(() => this.SharedDate);
            }
        }
    }

    /// <summary>
    /// 关联产品信息response
    /// </summary>
    public class QuabevoAssociatedProdInfoResponse : QuabevoResponseInfoBase
    {
        /// <summary>
        /// 关联产品总数量
        /// </summary>
        [JsonProperty("count")]
        public int Count { get; set; }
        /// <summary>
        /// 关联产品信息
        /// </summary>
        [JsonProperty("data")]
        public IList<AssociatedProdInfo> Infos { get; set; }
    }
}
