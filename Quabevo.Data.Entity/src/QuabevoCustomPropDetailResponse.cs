/*
 * Deserializes the service's data field into a single CustomPropInfo, alongside the shared
 * response fields.
 */
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    public class QuabevoCustomPropDetailResponse : QuabevoResponseInfoBase
    {
        [JsonProperty("data")]
        public CustomPropInfo Info { get; set; }
    }
}
