/*
 * Response envelope whose "data" JSON field holds a single purchase invoice bill.
 */
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    public class QuabevoInvoiceDetailResponse : QuabevoResponseInfoBase
    {
        [JsonProperty("data")]
        public PurchaseInvoiceBillInfo Info { get; set; }
    }
}
