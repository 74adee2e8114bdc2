using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;

using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 仓库响应对象
    /// </summary>
    public class QuabevoStoreRoomInfoDetailResponse : QuabevoResponseInfoBase
    {
        /// <summary>
        /// 获取或设置 RoomInfo 
        /// </summary>
        [JsonProperty("data")]
        public StoreRoomInfo Info { get; set; }
    }
}
