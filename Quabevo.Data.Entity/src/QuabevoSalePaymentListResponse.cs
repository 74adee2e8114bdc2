/*
 * Response envelope whose JSON "data" array deserializes into a list of sale payment bills, one
 * per element.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity.QuabevoInfo;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    public class QuabevoSalePaymentListResponse : QuabevoResponseInfoBase
    {
        [JsonProperty(PropertyName = "data")]
        public IList<SalePaymentBillInfo> Infos { get; set; }
    }
}
