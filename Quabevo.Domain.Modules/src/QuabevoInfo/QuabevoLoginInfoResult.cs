/*
 * Receives the login reply from JSON. Several keys, such as logonName and userInfraInfo, map onto
 * differently named properties, so the attribute key, not the property name, must match the
 * payload.
 */
using Quabevo.Domain.Infrastructure;
using Newtonsoft.Json;

namespace Quabevo.Domain.Modules.QuabevoInfo
{
    public class QuabevoLoginInfoResult : QuabevoEntity
    {
        [JsonProperty("returnAdvise")]
        public string ReturnAdvise { get; set; }
        [JsonProperty("logonName")]
        public string LoginName { get; set; } //在35域的用户名  

        /// <summary>
        /// UserId and MemberId are long, so their JSON values must be whole numbers that Newtonsoft
        /// can convert.
        /// </summary>
        [JsonProperty("userId")]
    
        public long UserId { get; set; }
        [JsonProperty("memberId")]
      
        public long MemberId { get; set; }
        [JsonProperty("hasPublishInquire")]
 
        public string HasPublishInquire { get; set; }//是否有以往发布询价 Y/N
        [JsonProperty("userInfraInfo")]

        public QuabevoOurInfo QuabevoOurInfo { get; set; }
        [JsonProperty("loginStatus")]

        public string LoginStatus { get; set; }

    }
}
