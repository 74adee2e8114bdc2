/*
 * Carries one purchase invoice read from the response's data field, alongside the shared response
 * base fields.
 */
namespace Quabevo.Data.Entity
{
    using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
    using Newtonsoft.Json;

    public class QuabevoPurchaseInvoiceDetailResponse : QuabevoResponseInfoBase
    {
        [JsonProperty("data")]
        public PurchaseInvoiceBillInfo Info { get; set; }
    }
}
