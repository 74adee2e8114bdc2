/*
 * Deserializes the service's data field into a list of CustomPropInfo entries, alongside the
 * shared response base fields.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 服务方自定义参数列表返回参数
    /// </summary>
    public class QuabevoCustomPropListResponse : QuabevoResponseInfoBase
    {
        [JsonProperty("data")]
        public IList<CustomPropInfo> Infos { get; set; }
    }
}
