/*
 * Response body whose "data" JSON array becomes the list of sale-by-customer aggregate rows,
 * beside the base response fields.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.ReportInfo
{
    public class QuabevoSaleAggregateByCustomerBasicInfoResponse : QuabevoResponseInfoBase
    {
        [JsonProperty("data")]
        public IList<SaleAggregateByCustomerBasicInfo> Infos { get; set; }
    }
}
