/*
 * Deserializes one warehouse-entry bill with its custom tags and an approval flag. If approveFlag
 * is missing from the payload, IsApprove stays false.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.Warehouse
{
    public class QuabevoEnterDetailResponse : QuabevoResponseInfoBase
    {
        [JsonProperty("data")]
        public EnterWarehouseBillInfo Info { get; set; }

        [JsonProperty("tags")]
        public IList<CustomPropInfo> CustomProps { get; set; }

        /// <summary>
        /// 是否已审核
        /// </summary>
        [JsonProperty("approveFlag")]
        public bool IsApprove { get; set; }
    }
}
