/*
 * Carries a supplier subscription under camel-case JSON names, with every field held as a string,
 * SaveFlag included, and converts it back to SuppSubscriptionInfo.
 */
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    public class TradeSuppSubscriptionInfo
    {
        [JsonProperty("recId")]
        public string RecId { get; set; }
        [JsonProperty("keyword")]
        public string Keyword { get; set; }
        [JsonProperty("catCode")]
        public string CatCode { get; set; }
        [JsonProperty("comProvince")]
        public string ComProvince { get; set; }
        [JsonProperty("comCity")]
        public string ComCity { get; set; }
        [JsonProperty("businessMode")]
        public string BusinessMode { get; set; }
        [JsonProperty("registeredCapital")]
        public string RegisteredCapital { get; set; }
        [JsonProperty("saveFlag")]
        public string SaveFlag { get; set; }

        public SuppSubscriptionInfo ConvertToTrade()
        {
            // Despite the method name, this builds a SuppSubscriptionInfo. The incoming SaveFlag
            // string is ignored and the result always has SaveFlag 1, while CatCnFullText,
            // AddressCities and ProdNo stay unset.
            return new SuppSubscriptionInfo
            {
                RecId = RecId,
                Keyword = Keyword,
                CatCode = CatCode,
                ComProvince = ComProvince,
                ComCity = ComCity,
                BusinessMode = BusinessMode,
                RegisteredCapital = RegisteredCapital,
                SaveFlag = 1
            };
        }
    }
}
