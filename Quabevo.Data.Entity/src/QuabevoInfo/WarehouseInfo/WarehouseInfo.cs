using System;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.QuabevoInfo.WarehouseInfo
{
    /// <summary>
    /// 下载的库存信息
    /// </summary>
    public class QuabevoDownloadWarehouseInfo
    {
        /// <summary>
        /// 会员ID
        /// </summary>
        [JsonProperty("userId")]
        public long UserId { get; set; }

        /// <summary>
        /// 数据库GUID
        /// </summary>
        [JsonProperty("dbGuid")]
        public string DbGuid { get; set; }

        /// <summary>
        /// 品号
        /// </summary>
        [JsonProperty("prodNo")]
        public string ProdNo { get; set; }

        /// <summary>
        /// 品名
        /// </summary>
        [JsonProperty("prodName")]
        public string ProdName { get; set; }

        /// <summary>
        /// 规格
        /// </summary>
        [JsonProperty("descItem")]
        public string DescItem { get; set; }

        /// <summary>
        /// 单位
        /// </summary>
        [JsonProperty("unit")]
        public string Unit { get; set; }

        /// <summary>
        /// 现库存数量
        /// </summary>
        [JsonProperty("nowQuantity")]
        public decimal? NowQuantity { get; set; }

        /// <summary>
        /// 类型。 2、当前没有超过警戒值 1、警戒值消息被查看过
        /// </summary>
        [JsonProperty("readFlag")]
        public int ReadFlag { get; set; }

        /// <summary>
        /// 类型。1、和上次同步的时候不同，库存足够。7、库存不足且库存不为0  8、库存超量
        /// </summary>
        [JsonProperty("type")]
        public int Type { get; set; }

        /// <summary>
        /// 默认一个不读
        /// </summary>
        [JsonProperty("unreadCount")]
        public string UnreadCount { get; set; }

        /// <summary>
        /// 更新时间
        /// </summary>
        [JsonProperty("updatedTime")]
        public DateTime UpdatedTime { get; set; }
    }

    /// <summary>
    /// 上传的库存信息
    /// </summary>
    public class QuabevoUploadWarehouseInfo
    {
        /// <summary>
        /// 会员ID
        /// </summary>
        [JsonProperty("userId")]
        public long UserId { get; set; }

        /// <summary>
        /// 数据库GUID
        /// </summary>
        [JsonProperty("dbGuid")]
        public string DbGuid { get; set; }

        /// <summary>
        /// 品号
        /// </summary>
        [JsonProperty("prodNo")]
        public string ProdNo { get; set; }

        /// <summary>
        /// ERP管理表中无此物料时，此项为空
        /// </summary>
        [JsonProperty("prodNoDisplay")]
        public string CustomProdNo { get; set; }

        /// <summary>
        /// 品名
        /// </summary>
        [JsonProperty("prodName")]
        public string ProdName { get; set; }

        /// <summary>
        /// 规格
        /// </summary>
        [JsonProperty("descItem")]
        public string DescItem { get; set; }

        /// <summary>
        /// 单位
        /// </summary>
        [JsonProperty("unit")]
        public string Unit { get; set; }

        /// <summary>
        /// 现库存数量
        /// </summary>
        [JsonProperty("nowQuantity")]
        public decimal? NowQuantity { get; set; }

        /// <summary>
        /// 警戒值上限
        /// </summary>
        [JsonProperty("upperQuantity")]
        public decimal? UpperQuantity { get; set; }

        /// <summary>
        /// 警戒值下限
        /// </summary>
        [JsonProperty("lowerQuantity")]
        public decimal? LowerQuantity { get; set; }

        /// <summary>
        /// 类型。 2、变更当前已读为免提醒。1、变更当前免提醒为已读
        /// </summary>
        [JsonProperty("readFlag")]
        public int ReadFlag { get; set; }

        /// <summary>
        /// 类型。 7、库存不足 8、库存超量
        /// </summary>
        [JsonProperty("type")]
        public int Type { get; set; }

        /// <summary>
        /// 更新时间
        /// </summary>
        [JsonProperty("updatedTime")]
        public DateTime UpdatedTime { get; set; }

        /// <summary>
        /// 转换
        /// </summary>
        /// <param name="info"></param>
        /// <param name="strDbGuid"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public static QuabevoUploadWarehouseInfo Convert(ProdInfo info, string strDbGuid, long userId)
        {
            // ReadFlag is 1 when the product ignores reminders and 2 otherwise. ProdNo takes the
            // product's UsingProdNo, while CustomProdNo carries its own custom number.
            var result = new QuabevoUploadWarehouseInfo
            {
                UserId = userId,
                DbGuid = strDbGuid,
                ReadFlag = info.IsIgnoreRemind ? 1 : 2,
                DescItem = info.DescItem,
                NowQuantity = info.NowQuantity,
                ProdName = info.ProdName,
                ProdNo = info.UsingProdNo,
                CustomProdNo = info.ProdCustomNo,
                Unit = info.Unit,
                UpdatedTime = info.UpdatedTime,
                UpperQuantity = info.UpperQuantity,
                LowerQuantity = info.LowerQuantity,
            };
            // Type 8 is set only when an upper limit exists and the current quantity is above it.
            // If NowQuantity is null the lifted comparison is false, so it does not count as over
            // the limit.
            if (info.UpperQuantity.HasValue && info.NowQuantity > info.UpperQuantity)
            {
                //库存超量
                result.Type = 8;
            }
            else
            {
                // Every other case gets 7. That includes no upper limit, a null quantity, and a
                // quantity at or below the upper limit.
                result.Type = 7; //库存不足
            }


            // The lower limit is copied into the result but is not used in choosing Type.
            return result;
        }
    }
}
