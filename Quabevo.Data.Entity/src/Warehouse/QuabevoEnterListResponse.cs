/*
 * Deserializes a list of warehouse-entry bills along with the tags and the warehouse list. The
 * count field is read separately from data, and nothing here ties it to the size of Infos.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.Warehouse
{
    public class QuabevoEnterListResponse : QuabevoResponseInfoBase
    {
        [JsonProperty("count")]
        public int Count { get; set; }

        [JsonProperty("data")]
        public IList<EnterWarehouseBillInfo> Infos { get; set; }

        [JsonProperty("tags")]
        public IList<CustomPropInfo> CustomProps { get; set; }

        [JsonProperty("warehouses")]
        public IList<StoreRoomInfo> StoreRoomInfos { get; set; }
    }
}
