/*
 * Carries the MAC, ClientId and Sig strings under the JSON keys "mac", "clientId" and "sig".
 */
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.QuabevoInfo {
    public class QuabevoClientInfo {
        [JsonProperty("mac")]
        public string MAC { get; set; }

        [JsonProperty("clientId")]
        public string ClientId { get; set; }

        [JsonProperty("sig")]
        public string Sig { get; set; }
    }
}
