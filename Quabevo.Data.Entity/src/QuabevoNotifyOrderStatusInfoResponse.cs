/*
 * Response body whose "data" JSON array becomes the list of order status notices, beside the base
 * response fields.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    public class QuabevoNotifyOrderStatusInfoResponse : QuabevoResponseInfoBase
    {
        [JsonProperty("data")]
        public IList<NotifyOrderStatusInfo> Infos { get; set; }
    }
}
