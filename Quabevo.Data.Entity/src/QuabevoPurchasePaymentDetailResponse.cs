/*
 * Carries one purchase payment read from the response's data field, alongside the shared response
 * base fields.
 */
namespace Quabevo.Data.Entity
{
    using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
    using Newtonsoft.Json;

    public class QuabevoPurchasePaymentDetailResponse : QuabevoResponseInfoBase
    {
        [JsonProperty("data")]
        public PurchasePaymentBillInfo Info { get; set; }
    }
}
