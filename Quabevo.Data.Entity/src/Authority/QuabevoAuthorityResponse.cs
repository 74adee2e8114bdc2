/*
 * Maps a response whose data field carries the user's authority details as a UserAuthorityInfo.
 */
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.Authority
{
    public class QuabevoAuthorityResponse : QuabevoResponseInfoBase
    {
        [JsonProperty(PropertyName="data")]
        public UserAuthorityInfo Info { get; set; }
    }
}
