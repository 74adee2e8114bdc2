/*
 * Response whose data array becomes ProdOfStoreRoomInfo stock rows and whose count fills Count,
 * alongside the members of QuabevoResponseInfoBase.
 */
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using System.Collections.Generic;
using Newtonsoft.Json;


namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 指定仓库的物品列表返回对象
    /// </summary>
    public class QuabevoProdOfStoreRoomInfoResponse : QuabevoResponseInfoBase
    {

        [JsonProperty("count")]
        public int Count { get; set; }

        /// <summary>
        /// 获取或设置 RoomInfo 
        /// </summary>
        [JsonProperty("data")]
        public IList<ProdOfStoreRoomInfo> Infos { get; set; }
    }
}
