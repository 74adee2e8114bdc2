/*
 * Adds one JSON-mapped boolean, key present, to the member summary; its setter stores the value
 * without raising any change notification.
 */
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 主账户会员信息
    /// </summary>
    public class MainAccountVipInfo : VipSimpleInfo
    {
        private bool _isPresent;

        /// <summary>
        /// 盘点设备是否赠送
        /// </summary>
        [JsonProperty("present")]
        public bool IsPresent
        {
            get { return _isPresent; }
            set { _isPresent = value; }
        }
    }
}
