/*
 * Response envelope whose JSON "data" object deserializes into a single sale payment bill.
 */
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    public class QuabevoSalePaymentDetailResponse : QuabevoResponseInfoBase
    {
        [JsonProperty(PropertyName = "data")]
        public SalePaymentBillInfo Info { get; set; }
    }
}
