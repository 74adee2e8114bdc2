/*
 * Carries the purchase invoices from the response's data array, alongside the shared response base
 * fields.
 */
namespace Quabevo.Data.Entity
{
    using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
    using Newtonsoft.Json;
    using System.Collections.Generic;

    public class QuabevoPurchaseInvoiceListResponse : QuabevoResponseInfoBase
    {
        [JsonProperty("data")]
        public IList<PurchaseInvoiceBillInfo> Infos { get; set; }
    }
}
