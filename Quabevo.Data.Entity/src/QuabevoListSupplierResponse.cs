/*
 * Deserializes a supplier list payload: the total from count, the suppliers from data and the
 * custom tags from tags. Nothing here ties Count to the size of Infos.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Newtonsoft.Json ;

namespace Quabevo.Data.Entity
{
    public class QuabevoListSupplierResponse : QuabevoResponseInfoBase
    {
        [JsonProperty(PropertyName = "count")]
        public int Count { get; set; }

        [JsonProperty(PropertyName = "data")]
        public IList<SupplierInfo> Infos { get; set; }

        [JsonProperty(PropertyName = "tags")]
        public IList<CustomPropInfo> CustomProps { get; set; }
    }
}
