using System.Collections.Generic;
using Quabevo.Data.Entity.QuabevoInfo;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.InquiryAndQuotation
{
    /// <summary>
    /// 询价准备阶段新增返回
    /// </summary>
    public class QuabevoInquiryWillNewResponse : QuabevoResponseInfoBase
    {
        /// <summary>
        /// 单据数据
        /// </summary>
        [JsonProperty("data")]
        public InquiryInfo InfoFromPurchaseOrEneter { get; set; }

        /// <summary>
        /// 主地址
        /// </summary>
        [JsonProperty("mainAddress")]
        public DeliveryAddress MainAddresses { get; set; }

        /// <summary>
        /// 单位
        /// </summary>
        [JsonProperty("units")]
        public IList<UnitParam> UnitInfos { get; set; }
    }

    /// <summary>
    /// 询价管理详细中友商和经销商返回
    /// </summary>
    public class QuabevoInquiryQuabevoEntityResponse : QuabevoResponseInfoBase
    {
        /// <summary>
        /// 单据数据
        /// </summary>
        [JsonProperty("data")]
        public QuabevoEntity QuabevoEntity { get; set; }
    }

    /// <summary>
    /// 询价管理(发起询价)返回参数
    /// </summary>
    public class QuabevoInquiryAdddResponse : QuabevoResponseInfoBase
    {
        /// <summary>
        /// 单据数据
        /// </summary>
        [JsonProperty("data")]
        public QuabevoInquireBillInfoResult QuabevoEntity { get; set; }
    }
}
