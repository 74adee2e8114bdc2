/*
 * Holds a list of sale orders read from JSON, with tag definitions and four integer totals. The
 * totals keep whatever JSON values arrive, since nothing here derives them from the orders in
 * Infos.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    public class QuabevoSaleOrderListResponse : QuabevoResponseInfoBase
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
        public IList<SaleOrderBillInfo> Infos { get; set; }

        [JsonProperty("tags")] public IList<CustomPropInfo> CustomProps { get; set; }
    }
}
