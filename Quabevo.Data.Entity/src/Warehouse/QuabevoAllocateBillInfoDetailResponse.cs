using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;

using Newtonsoft.Json;

namespace Quabevo.Data.Entity.Warehouse
{
    /// <summary>
    ///     调拨单详细的 Response对象
    /// </summary>
    public class QuabevoAllocateBillInfoDetailResponse : QuabevoResponseInfoBase
    {
        /// <summary>
        /// 获取或设置 Info 对象.
        /// </summary>
        /// <value>
        /// The 调拨  单  info.
        /// </value>
        [JsonProperty("data")]
        public AllocateBillInfo Info { get; set; }
    }
}
