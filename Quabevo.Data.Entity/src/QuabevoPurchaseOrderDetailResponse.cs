/*
 * Carries one purchase order from data, the custom property tags from tags, and approveFlag as
 * IsApprove, alongside the shared response base fields.
 */
namespace Quabevo.Data.Entity
{
    using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
    using Newtonsoft.Json;
    using System.Collections.Generic;

    public class QuabevoPurchaseOrderDetailResponse : QuabevoResponseInfoBase
    {
        [JsonProperty("data")]
        public PurchaseOrderBillInfo Info { get; set; }

        [JsonProperty("tags")]
        public IList<CustomPropInfo> CustomProps { get; set; }

        [JsonProperty("approveFlag")]
        public bool IsApprove { get; set; }
    }
}
