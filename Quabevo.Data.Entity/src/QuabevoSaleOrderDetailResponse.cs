/*
 * Carries one sale order read from JSON under "data", along with its tag definitions and the
 * approveFlag value, on top of the fields of the shared response base.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    public class QuabevoSaleOrderDetailResponse : QuabevoResponseInfoBase
    {
        [JsonProperty("data")]
        public SaleOrderBillInfo Info { get; set; }

        [JsonProperty("tags")]
        public IList<CustomPropInfo> CustomProps { get; set; }

        [JsonProperty("approveFlag")]
        public bool IsApprove { get; set; }
    }
}
