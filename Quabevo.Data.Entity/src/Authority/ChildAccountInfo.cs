/*
 * Describes one sub-account from the account-list responses, with raw JSON fields plus computed
 * views for display. IsMan reads and writes Gender as a string code, and VipStatus turns the IsVip
 * and IsExpired flags into localized text. VipStartDate and VipEndDate parse the yyyyMMdd strings
 * into nullable dates. None of these members raise change notifications.
 */
using System;
using System.Globalization;

using Quabevo.Core.WPF.Common.LanguageEx;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.Authority
{
    public class ChildAccountInfo : NotifyEntity
    {
        /// <summary>
        /// The culture passed to both date parses. Each instance creates its own.
        /// </summary>
        private CultureInfo _cultureInfo = new CultureInfo("zh-CN", true);

        private bool _isVisible;

        [JsonProperty("memberId")]
        public long ParentMemeberId { get; set; }
        [JsonProperty("password")]
        public string Password { get; set; }
        [JsonProperty("userIdEnc")]
        public string UserIdEnc { get; set; }

        [JsonProperty("loginName")]
        public string LoginName { get; set; }
        [JsonProperty("logonUserName")]
        public string LoginUserName { get; set; }
        [JsonProperty("userName")]
        public string Name { get; set; }
        /// <summary>
        /// Any Gender other than "1" reads as false, and that includes null. Setting the property
        /// writes "1" or "0".
        /// </summary>
        public bool IsMan
        {
            get
            {
                return Gender == "1";
            }
            set
            {
                this.Gender = value ? "1" : "0";
            }
        }
        [JsonProperty("gender")]
        public string Gender { get; set; }
        [JsonProperty("email")]
        public string Email { get; set; }

        public string VipStatus
        {
            get
            {
                // IsExpired is read only for VIP accounts. A non-VIP account shows the NoEnabled
                // text whatever IsExpired holds.
                if (IsVip)
                {
                    if (IsExpired)
                    {
                        return LanguageReader.GetValue("Expired");
                    }
                    else
                    {
                        return LanguageReader.GetValue("Servicing");
                    }
                }
                else
                {
                    return LanguageReader.GetValue("NoEnabled");
                }
            }
        }
        /// <summary>是会员</summary>
        [JsonProperty("isVip")]
        public bool IsVip { get; set; }
        /// <summary>允许查看会员界面</summary>
        [JsonProperty("isVisable")]
        public bool IsVisible 
        {
            get { return _isVisible; }
            // Stores the flag without raising a change notification.
            set
            { 
                _isVisible = value;
            }
        }
        /// <summary>到期</summary>
        [JsonProperty("expired")]
        public bool IsExpired { get; set; }
        /// <summary>会员权限开始日期</summary>
        [JsonProperty("startTime")]
        public string StartTime { get; set; }
        /// <summary>会员权限结束日期</summary>
        [JsonProperty("endTime")]
        public string EndTime { get; set; }

        public DateTime? VipStartDate
        {
            get
            {
                DateTime startDate = default(DateTime);
                // The TryParseExact result is not checked. On failure, including a null StartTime,
                // it sets startDate to DateTime.MinValue, which the next line turns into null. A
                // valid eight-digit yyyyMMdd string gives midnight of that day.
                DateTime.TryParseExact(this.StartTime, "yyyyMMdd", _cultureInfo, DateTimeStyles.None, out startDate);
                if (startDate == DateTime.MinValue) return null;

                return startDate;
            }
        }

        public DateTime? VipEndDate
        {
            get
            {
                DateTime endDate = default(DateTime);
                // Same parse as VipStartDate, applied to EndTime, with the same null result on
                // failure.
                DateTime.TryParseExact(this.EndTime, "yyyyMMdd", _cultureInfo, DateTimeStyles.None, out endDate);
                if (endDate == DateTime.MinValue) return null;

                return endDate;
            }
        }
    }
}
