/*
 * Response wrapper for a batch warehouse-entry list. From one JSON payload, "data" gives the entry
 * bills, "warehouses" the warehouse list and "warehouseVipInfo" a single StoreRoomVipInfo object.
 */
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Quabevo.Data.Entity.PurchaseOrder
{
    /// <summary>
    /// 批量入库列表
    /// </summary>
    public class QuabevoBatchEnterWarehouseListResponse : QuabevoResponseInfoBase
    {
        [JsonProperty("data")]
        public IList<PurchaseEnterWarehouseBillInfo> Infos { set; get; }

        [JsonProperty("warehouses")]
        public IList<StoreRoomInfo> StoreRoomInfos { set; get; }

        [JsonProperty("warehouseVipInfo")]
        public StoreRoomVipInfo StoreRoomVipInfo { set; get; }
    }
}
