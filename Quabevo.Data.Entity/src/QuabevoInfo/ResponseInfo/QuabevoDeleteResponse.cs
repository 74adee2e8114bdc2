/*
 * Response to a delete: data is the count deleted and partDeleteFlag marks a partial delete.
 */
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.QuabevoInfo.ResponseInfo
{
    public class QuabevoDeleteResponse:QuabevoResponseInfoBase
    {
        
        [JsonProperty("data")]
        public int SuccessCount { get; set; }

        [JsonProperty("partDeleteFlag")]
        public bool HasCheckBill { get; set; }
    }
}
