/*
 * Adds to the member summary a warehouse-count limit read from the JSON key vipWarehouseQuantity,
 * as a plain auto-property.
 */
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 进销存会员
    /// </summary>
    public class SMSVipInfo : VipSimpleInfo
    {
        /// <summary>
        /// 使用仓库数限制（会员）
        /// </summary>
        [JsonProperty("vipWarehouseQuantity")]
        public int VipWarehouseQuantity
        {
            get;
            set;
        }
    }
}
