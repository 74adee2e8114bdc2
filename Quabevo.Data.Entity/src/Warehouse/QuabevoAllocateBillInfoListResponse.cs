using System.Collections.Generic;

using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;

using Newtonsoft.Json;

namespace Quabevo.Data.Entity.Warehouse
{
    /// <summary>
    ///     调拨单列表的 Response对象
    /// </summary>
    public class QuabevoAllocateBillInfoListResponse : QuabevoResponseInfoBase
    {
        /// <summary>
        /// 获取或设置 总数.
        /// </summary>
        [JsonProperty("count")]
        public int Count { get; set; }

        /// <summary>
        /// 获取或设置 Info 对象.
        /// </summary>
        /// <value>
        /// The 调拨 单  info.
        /// </value>
        [JsonProperty("data")]
        public IList<AllocateBillInfo> Infos { get; set; }

        /// <summary>
        /// The warehouse list is returned alongside the bills, so no separate request is needed to
        /// fill warehouse pickers.
        /// </summary>
        [JsonProperty("warehouses")]
        public IList<StoreRoomInfo> StoreRoomInfos { get; set; }



    }
}
