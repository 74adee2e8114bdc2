using Newtonsoft.Json;

namespace Quabevo.Data.Entity.QuabevoInfo
{
    /// <summary>
    /// Buyer profile block, nested in the login reply as "userInfraInfo".
    /// </summary>
    public class QuabevoOurInfo:QuabevoEntity
    {
        /// <summary>
        /// 用户ID
        /// </summary>
        [JsonProperty("clientId")]
        public string ClientId { get; set; }

        /// <summary>
        /// 买方公司名称
        /// </summary>
        [JsonProperty("comName")]
        public string ComName { get; set; }

        /// <summary>
        /// 联系人
        /// </summary>
        [JsonProperty("userName")]
        public string UserName { get; set; }

        /// <summary>
        /// 联系人性别
        /// </summary>
        [JsonProperty("gender")]
        public string Gender { get; set; }

        /// <summary>
        /// 联系人区号
        /// </summary>
        [JsonProperty("telCountryNo")]
        public string TelCountryNo { get; set; }

        /// <summary>
        /// 联系人固定电话
        /// </summary>
        [JsonProperty("comTel")]
        public string ComTel { get; set; }

        /// <summary>
        /// 联系人手机
        /// </summary>
        [JsonProperty("mobile")]
        public string Mobile { get; set; }

        /// <summary>
        /// 联系人传真区号
        /// </summary>
        [JsonProperty("faxCountryNo")]
        public string FaxCountryNo { get; set; }

        /// <summary>
        /// 联系人传真
        /// </summary>
        [JsonProperty("comFax")]
        public string ComFax { get; set; }

        /// <summary>
        /// 联系人邮箱
        /// </summary>
        [JsonProperty("email")]
        public string Email { get; set; }

        /// <summary>
        /// 公司通讯地址
        /// </summary>
        [JsonProperty("comAddress")]
        public string ComAddress { get; set; }

        /// <summary>
        /// 买方公司所在省
        /// </summary>
        [JsonProperty("comProvince")]
        public string ComProvince { get; set; }

        /// <summary>
        /// 买方公司所在市
        /// </summary>
        [JsonProperty("comCity")]
        public string ComCity { get; set; }

        /// <summary>
        /// 是否完善买家信息(1没填完，0填完)
        /// </summary>
        [JsonProperty("hasBuyerInfo")]
        public string HasBuyerInfo { get; set; }

    }
}
