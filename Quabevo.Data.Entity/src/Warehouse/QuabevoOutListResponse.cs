/*
 * Response body for a list of outbound warehouse bills: the "count" value, the bills under "data",
 * plus the custom tags and the warehouse list sent with them.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.Warehouse
{
    public class QuabevoOutListResponse : QuabevoResponseInfoBase
    {
        [JsonProperty(PropertyName = "count")]
        public int Count { get; set; }

        [JsonProperty(PropertyName = "data")]
        public IList<OutWarehouseBillInfo> Infos { get; set; }

        [JsonProperty(PropertyName = "tags")]
        public IList<CustomPropInfo> CustomProps { get; set; }

        [JsonProperty(PropertyName = "warehouses")]
        public IList<StoreRoomInfo> StoreRoomInfos { get; set; }

    }
}
