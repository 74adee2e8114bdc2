/*
 * Response envelope whose JSON "data" object deserializes into a single sale invoice bill.
 */
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    public class QuabevoSaleInvoiceDetailResponse : QuabevoResponseInfoBase
    {
        [JsonProperty(PropertyName = "data")]
        public SaleInvoiceBillInfo Info { get; set; }
    }
}
