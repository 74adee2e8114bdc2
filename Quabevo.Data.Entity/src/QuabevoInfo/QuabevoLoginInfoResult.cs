/*
 * Login reply deserialized from the platform: user and member ids, an encrypted user id, the
 * buyer's profile under userInfraInfo and account flags, with error fields from QuabevoEntity.
 * QuabevoProxyLoginInfoResult extends it with a token and a mapping to the stored login record.
 */
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.QuabevoInfo
{
    public class QuabevoLoginInfoResult:QuabevoEntity
    {
        /// <summary>
        /// Backing field of LoginName; the property only reads and writes it.
        /// </summary>
        private string _loginName;

        /// <summary>
        /// 信息提示
        /// </summary>
        [JsonProperty("returnAdvise")]
        public string ReturnAdvise { get; set; }

        /// <summary>
        /// 登录名
        /// </summary>
        [JsonProperty("logonName")]
        public string LoginName
        {
            get
            { return _loginName; }
            set
            { _loginName = value; }
        }

        /// <summary>
        /// 登录用户Id
        /// </summary>
        [JsonProperty("userId")]
        public long UserId { get; set; }


        /// <summary>
        /// 加密后的用户ID
        /// </summary>
        [JsonProperty("userIdEnc")]
        public string UserIdEnc { get; set; }

        /// <summary>
        /// 买方Id
        /// </summary>
        [JsonProperty("memberId")]
        public long MemberId { get; set; }

        /// <summary>
        /// 30天内是否有报价(1有，0没有)
        /// </summary>
        [JsonProperty("hasPublishInquire")]
        public string HasPublishInquire
        {
            get; 
            set;
        }

        /// <summary>
        /// 用户基本信息
        /// </summary>
        [JsonProperty("userInfraInfo")]
        public QuabevoOurInfo QuabevoOurInfo { get; set; }

        [JsonProperty("loginStatus")]
        public string LoginStatus { get; set; }

        /// <summary>
        /// Deserialized from the reply, though QuabevoProxyLoginInfoResult.ToDbLoginInfo uses its
        /// own isVipSubAccount argument instead.
        /// </summary>
        [JsonProperty("isVipSubAccount")]
        public bool IsVipSubAccount { get; set; }

        [JsonProperty("vipStateCommon")]
        public bool IsVipStateCommon { get; set; }

        /// <summary>
        /// The JSON field accountType is read into a bool, so the reply's value must be one
        /// Newtonsoft can convert to true or false.
        /// </summary>
        [JsonProperty("accountType")]
        public bool IsSubAccount { get; set; }
    }
}
