/*
 * Holds a system message's title, link and start and end dates, all as strings, so comparing dates
 * means parsing StartDate and EndDate first.
 */
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.QuabevoInfo
{
    public class QuabevoSysMessage
    {
        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("linkurl")]
        public string LinkUrl { get; set; }

        [JsonProperty("startdate")]
        public string StartDate { get; set; }
        
        [JsonProperty("enddate")]
        public string EndDate { get; set; }
    }
}
