/*
 * Response carrying a list of warehouses under data and a StoreRoomVipInfo under warehouseVipInfo,
 * alongside the members inherited from QuabevoResponseInfoBase.
 */
using System.Collections.Generic;

using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;

using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 仓库信息列表返回对象
    /// </summary>
    public class QuabevoStoreRoomInfoListResponse : QuabevoResponseInfoBase
    {
        /// <summary>
        /// 获取或设置 RoomInfo 
        /// </summary>
        [JsonProperty("data")]
        public IList<StoreRoomInfo> Infos { get; set; }

        [JsonProperty("warehouseVipInfo")]
        public StoreRoomVipInfo StoreRoomVipInfo { get; set; }

    }
}
