/*
 * Carries the purchase payments from the response's data array, alongside the shared response base
 * fields.
 */
namespace Quabevo.Data.Entity
{
    using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
    using Newtonsoft.Json;
    using System.Collections.Generic;

    public class QuabevoPurchasePaymentListResponse : QuabevoResponseInfoBase
    {
        [JsonProperty("data")]
        public IList<PurchasePaymentBillInfo> Infos { get; set; }
    }
}
