/*
 * Shapes the applicant details submitted with an application, serialized by Newtonsoft.Json under
 * the lower-camel names from each JsonProperty attribute. The static Convert maps an OurInfo
 * record onto this shape field by field; for a null record it returns an instance that carries
 * only the flag saying no buyer details exist. Gender and HasBuyerInfo are strings holding "0" or
 * "1", so they appear in the JSON as quoted text rather than as numbers or booleans.
 */
using Quabevo.Domain.Infrastructure;
using Newtonsoft.Json;

namespace Quabevo.Domain.Modules.QuabevoInfo
{
    /// <summary>
    /// 用于提交申请
    /// </summary>
    public class QuabevoOurInfo : QuabevoEntity
    {
        /// <summary>
        /// 客户ID
        /// </summary>
        [JsonProperty("clientId")]
        public string ClientId { get; set; }

        /// <summary>
        /// 公司名称
        /// </summary>
        [JsonProperty("comName")]
        public string ComName { get; set; }

        /// <summary>
        /// 联系人姓名
        /// </summary>
        [JsonProperty("userName")]
        public string UserName { get; set; }

        /// <summary>
        /// 性别：0女 1男
        /// </summary>
        [JsonProperty("gender")]
        public string Gender { get; set; }

        /// <summary>
        /// 公司电话区号
        /// </summary>
        [JsonProperty("telCountryNo")]
        public string TelCountryNo { get; set; }

        /// <summary>
        /// 公司电话
        /// </summary>
        [JsonProperty("comTel")]
        public string ComTel { get; set; }

        /// <summary>
        /// 联系电话
        /// </summary>
        [JsonProperty("mobile")]
        public string Mobile { get; set; }

        /// <summary>
        /// 公司传真区号
        /// </summary>
        [JsonProperty("faxCountryNo")]
        public string FaxCountryNo { get; set; }

        /// <summary>
        /// 公司传真
        /// </summary>
        [JsonProperty("comFax")]
        public string ComFax { get; set; }

        /// <summary>
        /// 电子邮箱
        /// </summary>
        [JsonProperty("email")]
        public string Email { get; set; }

        /// <summary>
        /// 公司地址
        /// </summary>
        [JsonProperty("comAddress")]
        public string ComAddress { get; set; }

        /// <summary>
        /// 公司地址——省份编码
        /// </summary>
        [JsonProperty("comProvince")]
        public string ComProvince { get; set; }

        /// <summary>
        /// 公司地址——城市编码
        /// </summary>
        [JsonProperty("comCity")]
        public string ComCity { get; set; }

        /// <summary>
        /// 是否存在买方信息，供下载报告时匹配
        /// </summary>
        [JsonProperty("hasBuyerInfo")]
        public string HasBuyerInfo { get; set; }

        /// <summary>
        /// 转换
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static QuabevoOurInfo Convert(OurInfo info)
        {
            // Given a record, OurIsMr true maps to gender "1" and false to "0", and HasBuyerInfo
            // is "1"; ClientId is set in neither branch and stays null.
            if (info != null)
                return new QuabevoOurInfo
                {
                    ComName = info.OurName,
                    UserName = info.OurContacterName,
                    Gender = info.OurIsMr ? "1" : "0",
                    TelCountryNo = info.OurTelCountryNo,
                    ComTel = info.OurTelNo,
                    Mobile = info.OurMobie,
                    FaxCountryNo = info.OurFaxCountryNo,
                    ComFax = info.OurFaxNo,
                    Email = info.OurEmail,
                    ComProvince = info.OurProvinceCode,
                    ComCity = info.OurCityCode,
                    ComAddress = info.OurAddress,
					HasBuyerInfo = "1"
                };

            // For null input every property except HasBuyerInfo stays null, and its "0" lets the
            // receiver tell an empty applicant from a filled one.
            return new QuabevoOurInfo
            {
				HasBuyerInfo = "0"
			};
        }
    }
}
