/*
 * Holds one contact record: when contact happened, an optional next contact date and the content.
 * Each is a notifying property mapped to the JSON keys contactTime, nextContactTime and content.
 */
using System;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 联系记录
    /// </summary>
    public class ContactRecordInfo:NotifyEntity
    {
        /// <summary>
        /// When JSON lacks contactTime, this stays at default(DateTime), which is
        /// DateTime.MinValue.
        /// </summary>
        private DateTime _contactDate;

        /// <summary>
        /// Nullable, so a record can leave the next contact date unset.
        /// </summary>
        private DateTime? _nextContactDate;

        private string _contactContent;

        /// <summary>
        /// 联系日期
        /// </summary>
        [JsonProperty("contactTime")]
        public DateTime ContactDate
        {
            get { return _contactDate; }
            set
            {
                _contactDate = value;
                NotifyOfPropertyChange(() => ContactDate);
            }
        }

        /// <summary>
        /// 下次联系日期
        /// </summary>
        [JsonProperty("nextContactTime")]
        public DateTime? NextContactDate
        {
            get { return _nextContactDate; }
            set
            {
                _nextContactDate = value;
                NotifyOfPropertyChange(() => NextContactDate);
            }
        }

        /// <summary>
        /// 联系内容
        /// </summary>
        [JsonProperty("content")]
        public string ContactContent
        {
            get { return _contactContent; }
            set
            {
                _contactContent = value;
                NotifyOfPropertyChange(() => ContactContent);
            }
        }
    }
}
