/*
 * Holds one user's authority period, read from JSON and bound in WPF through NotifyEntity's change
 * notifications. StartTime and EndTime feed the computed DateRange text, so each of their setters
 * also raises a change for DateRange.
 */
using System;

using Quabevo.Core.WPF.Common.LanguageEx;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.Authority
{
    public class AuthorityPeriodInfo : NotifyEntity
    {
        private string _userName;
        [JsonProperty("userName")]
        public string UserName
        {
            get { return _userName; }
            set 
            { 
                _userName = value;
                NotifyOfPropertyChange(() => UserName);
            }
        }        
        /// <summary>
        /// Plain auto-property: setting MainLoginName raises no change notification, unlike
        /// UserName.
        /// </summary>
        [JsonProperty("userNameMain")]
        public string MainLoginName { get; set; }
        private DateTime? _startTime;
        [JsonProperty("startTime")]
        public DateTime? StartTime
        {
            get { return _startTime; }
            set 
            { 
                _startTime = value;
                NotifyOfPropertyChange(() => StartTime);
                NotifyOfPropertyChange(() => DateRange);
            }
        }
        private DateTime? _endTime;
        [JsonProperty("endTime")]
        public DateTime? EndTime
        {
            get { return _endTime; }
            set 
            { 
                _endTime = value;
                NotifyOfPropertyChange(() => EndTime);
                NotifyOfPropertyChange(() => DateRange);
            }
        }
        /// <summary>
        /// Computed only, so JsonIgnore keeps it out of JSON. Bindings learn of changes through the
        /// StartTime and EndTime setters.
        /// </summary>
        [JsonIgnore]
        public string DateRange
        {
            get
            {
                // Either bound is enough. A null DateTime? formats as nothing, so with only
                // StartTime set the text ends in " -- " with no end date after it.
                if (StartTime.HasValue || EndTime.HasValue)
                {
                    return string.Format("{0:yyyy年MM月dd日} -- {1:yyyy年MM月dd日}", StartTime, EndTime);
                }
                return LanguageReader.GetValue("NoOpenAuthorityMsg");
            }
        }

        private bool _isExpired;
        [JsonProperty("expired")]
        public bool IsExpired
        {
            get { return _isExpired; }
            set 
            { 
                _isExpired = value;
                NotifyOfPropertyChange(() => IsExpired);
            }
        }
    }
}
