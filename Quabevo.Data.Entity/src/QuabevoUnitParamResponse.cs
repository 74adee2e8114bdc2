/*
 * Declares the server responses for measurement units: the unit list under data, and a suggested
 * sort number for a new unit under orderNo, which is null when the server sends none.
 */
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 计量单位列表
    /// </summary>
    public class QuabevoUnitListResponse : QuabevoResponseInfoBase
    {
        [JsonProperty("data")]
        public IList<UnitParam> Infos { get; set; }
    }

    /// <summary>
    /// 计量单位编辑中
    /// </summary>
    public class QuabevoUnitWillNewResponse : QuabevoResponseInfoBase
    {
        /// <summary>
        /// 推荐排序
        /// </summary>
        [JsonProperty("orderNo")]
        public int? OrderNo { get; set; }
    }
}
