/*
 * Deserializes a single supplier from data and its custom tags from tags. A field missing from the
 * payload leaves its property null.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    public class QuabevoSupplierDetailResponse:QuabevoResponseInfoBase
    {
        [JsonProperty(PropertyName = "data")]
        public SupplierInfo Info { get; set; }

        [JsonProperty(PropertyName = "tags")]
        public IList<CustomPropInfo> CustomProps { get; set; }
    }
}
