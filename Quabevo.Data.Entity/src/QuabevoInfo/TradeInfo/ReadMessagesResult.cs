using Quabevo.Core.Infrastructure.Helpers;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.QuabevoInfo.TradeInfo
{
    /// <summary>
    /// 商机消息返回对象
    /// </summary>
    public class ReadMessagesResult : TradeResultBase
    {
        /// <summary>
        /// 消息数
        /// </summary>
        [JsonProperty("messageNum")]
        public string messageNum { get; set; }
    }
}
