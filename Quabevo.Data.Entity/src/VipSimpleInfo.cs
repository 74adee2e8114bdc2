/*
 * Carries a member service summary read from JSON: state, a remaining-time value, an open flag and
 * optional start and end times. It also exposes an expiry flag and a display date range derived
 * from these.
 */
using System;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 会员简要信息
    /// </summary>
    public class VipSimpleInfo
    {
        /// <summary>
        /// VIP状态
        /// </summary>
        [JsonProperty("vipState")]
        public VipState VipState { get; set; }

        /// <summary>
        /// 服务状态（VIP剩余时间）
        /// </summary>
        [JsonProperty("timeState")]
        public int TimeState { get; set; }

        /// <summary>
        /// 会员服务是否开启
        /// </summary>
        [JsonProperty("open")]
        public bool IsOpen { get; set; }

        /// <summary>
        /// 会员服务是否过期
        /// </summary>
        public bool IsExpired
        {
            // True only in the EXPIRED state; every other state, NOT_OPEN included, reads as not
            // expired, whatever EndTime holds.
            get { return VipState == VipState.EXPIRED; }
        }

        /// <summary>
        /// 会员服务开始时间
        /// </summary>
        [JsonProperty("startTime")]
        public DateTime? StartTime { get; set; }

        /// <summary>
        /// 会员服务结束时间
        /// </summary>
        [JsonProperty("endTime")]
        public DateTime? EndTime { get; set; }

        /// <summary>
        /// 有效期
        /// </summary>
        [JsonIgnore]
        public string DateRange
        {
            get
            {
                if (VipState==VipState.NOT_OPEN)
                {
                    return " -- ";
                }
                // Both dates use a year-month-day pattern with Chinese unit characters; a null
                // StartTime or EndTime formats as empty text, leaving that side of " -- " blank.
                return string.Format("{0:yyyy年MM月dd日} -- {1:yyyy年MM月dd日}", StartTime, EndTime);
            }
        }
    }
}
