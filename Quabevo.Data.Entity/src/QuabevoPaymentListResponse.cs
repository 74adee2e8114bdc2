/*
 * Response envelope whose "data" JSON field holds a list of purchase payment bills, alongside the
 * shared base response fields.
 */
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using DapperExtensions.Mapper;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Quabevo.Data.Entity
{
    public class QuabevoPaymentListResponse : QuabevoResponseInfoBase
    {
        [JsonProperty("data")]
        public IList<PurchasePaymentBillInfo> Infos { get; set; }
    }
}
