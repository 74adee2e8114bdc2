/*
 * Response envelope carrying three JSON parts together: the outbound warehouse bills under "data",
 * the warehouse list under "warehouses", and warehouse VIP details under "warehouseVipInfo".
 */
using System.Collections.Generic;
using Quabevo.Data.Entity.QuabevoInfo;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.SaleOrder
{
    public class QuabevoBatchOutWarehouseListResponse : QuabevoResponseInfoBase
    {
        [JsonProperty(PropertyName = "data")]
        public IList<SaleOutWarehouseBillInfo> Infos { get; set; }

        [JsonProperty(PropertyName = "warehouses")]
        public IList<StoreRoomInfo> StoreRoomInfos { get; set; }

        [JsonProperty(PropertyName = "warehouseVipInfo")]
        public StoreRoomVipInfo StoreRoomVipInfo { get; set; }
    }
}
