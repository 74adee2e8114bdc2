/*
 * Deserializes only a list of custom tags, read from the data field rather than from tags.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    public class QuabevoSupplierWillNewResponse : QuabevoResponseInfoBase
    {
        [JsonProperty(PropertyName = "data")]
        public IList<CustomPropInfo> CustomProps { get; set; }
    }
}
