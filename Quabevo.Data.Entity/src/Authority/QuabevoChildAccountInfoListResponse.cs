/*
 * Maps a response whose data field is directly an array of ChildAccountInfo.
 */
namespace Quabevo.Data.Entity.Authority
{
    public class QuabevoChildAccountInfoListResponse : Quabevo.Data.Entity.QuabevoInfo.ResponseInfo.QuabevoResponseInfoBase
    {
        [Newtonsoft.Json.JsonProperty("data")]
        public System.Collections.Generic.IList<ChildAccountInfo> Infos { get; set; }
    }
}
