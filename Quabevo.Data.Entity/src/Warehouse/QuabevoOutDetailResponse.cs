/*
 * Response body for one outbound warehouse bill: the bill under "data", its custom tags under
 * "tags", and the "approveFlag" value as IsApprove.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.Warehouse
{
    public  class QuabevoOutDetailResponse: QuabevoResponseInfoBase
    {
        [JsonProperty(PropertyName = "data")]
        public OutWarehouseBillInfo Info { get; set; }

        [JsonProperty(PropertyName = "tags")]
        public IList<CustomPropInfo> CustomProps { get; set; }

        [JsonProperty(PropertyName = "approveFlag")]
        public bool IsApprove { get; set; }
    }
}
