/*
 * Deserializes a list of products as ProdInfo entries from data, with a separately sent total from
 * count.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    public class QuabevoSupplierAvailableProdResponse:QuabevoResponseInfoBase
    {
        [JsonProperty(PropertyName = "count")]
        public int Count { get; set; }

        [JsonProperty(PropertyName = "data")]
        public IList<ProdInfo> Infos { get; set; }
    }
}
