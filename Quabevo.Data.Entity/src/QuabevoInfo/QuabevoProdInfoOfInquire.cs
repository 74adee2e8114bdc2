using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Data.Entity.ProductInfo;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Quabevo.Data.Entity.QuabevoInfo
{
    /// <summary>
    /// A product line inside an inquiry request.
    /// </summary>
    public class QuabevoProdInfoOfInquire : QuabevoEntity
    {
        /// <summary>
        /// Converts a client product to the platform's inquiry product. ItemSpec is DescItem and
        /// Remarks joined with no separator, so "M6" and "zinc" become "M6zinc". QuabevoCategoryId
        /// must convert to a long, because System.Convert throws on non-numeric text.
        /// </summary>
        public static QuabevoProdInfoOfInquire Convert(ProdInfoOfInquiry info)
        {
            // The quantity is sent as text, using the current culture's ToString. prodId and num
            // stay at 0.
            var newInfo = new QuabevoProdInfoOfInquire()
            {
                ProdName = info.ProdName,
                ItemSpec = info.DescItem + info.Remarks,
                UnitText = info.Unit,
                CatCode = System.Convert.ToInt64(info.QuabevoCategoryId),
                Quantity = info.Quantity.ToString(),
                TempPhotoIds = new List<long>()
            };

            // TempPhotoIds starts empty so that AddTempPhotoId can append to it.
            return newInfo;
        }

        /// <summary>
        /// Converts a line of a local inquiry bill, as Convert(ProdInfoOfInquiry) does; the
        /// category is the line's platform category QuabevoCatCode.
        /// </summary>
        public static QuabevoProdInfoOfInquire Convert(ProdInfoOfInquire info)
        {
            var newInfo = new QuabevoProdInfoOfInquire()
            {
                ProdName = info.ProdName,
                ItemSpec = info.DescItem + info.Remarks,
                UnitText = info.Unit,
                CatCode = info.QuabevoCatCode,
                Quantity = info.Quantity.ToString(),
                TempPhotoIds = new List<long>()
            };

            return newInfo;
        }

        /// <summary>
        /// Platform product id. It stays 0 for items built by Convert.
        /// </summary>
        [JsonProperty("prodId")]
        public long QuabevoProdId { get; set; }

        /// <summary>
        /// Row number. It stays 0 for items built by Convert.
        /// </summary>
        [JsonProperty("num")]
        public int IndexNo { get; set; }

        /// <summary>
        /// 产品名称
        /// </summary>
        [JsonProperty("prodName")]
        public string ProdName { get; set; }

        /// <summary>
        /// 产品型号规格说明
        /// </summary>
        [JsonProperty("itemSpec")]
        public string ItemSpec { get; set; }

        /// <summary>
        /// 采购计量单位
        /// </summary>
        [JsonProperty("purchaseUnitText")]
        public string UnitText { get; set; }

        /// <summary>
        /// 采购数量
        /// </summary>
        [JsonProperty("purchaseQuantity")]
        public string Quantity { get; set; }

        /// <summary>
        /// 类目代码(询价单产品必需)
        /// </summary>
        [JsonProperty("catCode")]
        public long CatCode { get; set; }

        /// <summary>
        /// 询价单附件ID列表
        /// </summary>
        [JsonProperty("tempPhotoIds")]
        public IList<long> TempPhotoIds { get; set; }
        /// <summary>
        /// 往TempPhotoIds添加元素
        /// </summary>
        /// <param name="id"></param>
        public void AddTempPhotoId(long id)
        {
            // This needs TempPhotoIds to be non-null, which Convert guarantees but deserialization
            // may not.
            TempPhotoIds.Add(id);
        }

    }
}
