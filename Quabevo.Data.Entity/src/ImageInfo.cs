/*
 * Describes one image for JSON exchange as id, uri and ffsKey. Only UrlPath raises a change
 * notification when set, so bound views follow it but not Id or FFSKey.
 */
using Quabevo.Core.Infrastructure;
using Newtonsoft.Json;
using System;

namespace Quabevo.Data.Entity
{
    public class ImageInfo : NotifyEntity
    {
        [JsonProperty("id")]
        public Nullable<long> Id { get; set; }

        private string _urlPath;
        [JsonProperty("uri")]
        public virtual string UrlPath
        {
            get { return _urlPath; }
            set
            {
                _urlPath = value;
                this.NotifyOfPropertyChange(() => UrlPath);
            }
        }

        [JsonProperty("ffsKey")]
        public virtual string FFSKey { get; set; }

        public override void ResetObservableCollection()
        {
        }
    }
}
