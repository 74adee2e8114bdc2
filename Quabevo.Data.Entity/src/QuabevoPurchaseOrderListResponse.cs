/*
 * Carries the purchase orders from data with their custom property tags, plus server counts: count
 * as Count and the totals from nonDeliveryCount, nonPaymentCount and nonInvoiceCount. These counts
 * are taken as sent and are not computed from the list.
 */
namespace Quabevo.Data.Entity
{
    using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
    using Newtonsoft.Json;
    using System.Collections.Generic;

    public class QuabevoPurchaseOrderListResponse : QuabevoResponseInfoBase
    {
        [JsonProperty("count")]
        public int Count { get; set; }

        [JsonProperty("nonDeliveryCount")]
        public int NonDeliveryCount { get; set; }

        [JsonProperty("nonPaymentCount")]
        public int NonPaymentCount { get; set; }

        [JsonProperty("nonInvoiceCount")]
        public int NonInvoiceCount { get; set; }

        [JsonProperty("data")]
        public IList<PurchaseOrderBillInfo> Infos { get; set; }

        [JsonProperty("tags")]
        public IList<CustomPropInfo> CustomProps { get; set; }
    }
}
