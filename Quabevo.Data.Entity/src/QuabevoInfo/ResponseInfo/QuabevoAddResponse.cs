using Newtonsoft.Json;

namespace Quabevo.Data.Entity.QuabevoInfo.ResponseInfo
{
    /// <summary>
    /// 询价单添加操作响应消息
    /// </summary>
    public class QuabevoAddResponse:QuabevoResponseInfoBase
    {
        /// <summary>
        /// 询价单Id
        /// </summary>
        [JsonProperty("data")]
        public string PrimaryNo { get; set; }
    }
}
