/*
 * Response used before creating a transfer bill. Data holds a prepared AllocateBillInfo,
 * warehouses holds a list of StoreRoomInfo, and warehouseVipInfo carries a StoreRoomVipInfo,
 * alongside the members of QuabevoResponseInfoBase.
 */
using System.Collections.Generic;

using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;

using Newtonsoft.Json;

namespace Quabevo.Data.Entity.Warehouse
{
    /// <summary>
    ///     调拨单添加单据的时候,先从Service端获取一个AllocateBillInfo，AllocateBillInfo对象里面会包含NewBillNo
    /// </summary>
    public class QuabevoAllocateBillInfoWillNewResponse : QuabevoResponseInfoBase
    {
        /// <summary>
        /// 获取或设置 Info 对象.
        /// </summary>
        /// <value>
        /// The 调拨 单  info.
        /// </value>
        [JsonProperty("data")]
        public AllocateBillInfo Info { get; set; }

        [JsonProperty("warehouses")]
        public IList<StoreRoomInfo> StoreRoomInfos { get; set; }

        [JsonProperty("warehouseVipInfo")]
        public StoreRoomVipInfo StoreRoomVipInfo { get; set; }
    }
}
