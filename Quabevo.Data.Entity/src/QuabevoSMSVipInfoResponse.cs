namespace Quabevo.Data.Entity
{
    using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;

    using Newtonsoft.Json;

    /// <summary>
    /// Abiz增值服务，短信服务的 Response对象
    /// </summary>
    public class QuabevoSMSVipInfoResponse : QuabevoResponseInfoBase
    {
        /// <summary>
        /// 获取或设置 VipInfo
        /// </summary>
        [JsonProperty("data")]
        public SMSVipInfo SMSVipInfo { get; set; }
    }
}
