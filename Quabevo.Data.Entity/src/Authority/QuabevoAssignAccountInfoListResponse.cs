/*
 * Maps a response whose data object wraps the sub-account list under subAccountDetails. In
 * QuabevoChildAccountInfoListResponse, by contrast, data is the list itself.
 */
using System.Collections.Generic;

using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.Authority
{
    public class QuabevoAssignAccountInfoListResponse : QuabevoResponseInfoBase
    {
        [JsonProperty("data")]
        public AssignAccountInfos Result { get; set; }

        public class AssignAccountInfos
        {
            [JsonProperty("subAccountDetails")]
            public IList<ChildAccountInfo> Infos { get; set; }
        }
    }
}
