/*
 * Holds the account, registration and login data that is turned into and read from the server's
 * fixed JSON format, with each JsonProperty attribute naming the wire key. RegisterInfo extends
 * AccountInfo with sign-up fields, while LoginInfo stands apart as the session data. Settable
 * fields report each change through NotifyOfPropertyChange from NotifyEntity. A few properties are
 * views over another one and read their value from it: LogonName over Mobile, IsMr over Gender,
 * and IsHuangYeUser over UserType.
 */
using Newtonsoft.Json;
using Quabevo.Data.Entity.QuabevoInfo;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;

namespace Quabevo.Data.Entity
{
    /// <summary>供服务器转化的Json固定格式的实体.
    /// </summary>
    public class AccountInfo : NotifyEntity
    {
        private string _mobile;
        private string _password;
        private string _comName;
        private string _contacterName;
        private string _email;
        private string _invitationCode;
        private UsingMode _usingMode;

        /// <summary>
        /// Shares storage with Mobile, so the same number is written under both logonName and
        /// mobilePhone. When reading JSON that has both keys, whichever comes later sets the value
        /// seen by both properties.
        /// </summary>
        [JsonProperty("logonName")]
        public string LogonName
        {
            get { return Mobile; }
            set { Mobile = value; }
        }

        /// <summary>
        /// 手机号
        /// </summary>
        [JsonProperty("mobilePhone")]
        public string Mobile
        {
            get { return _mobile; }
            set
            {
                _mobile = value;
                NotifyOfPropertyChange(() => Mobile);
            }
        }

        /// <summary>
        /// 密码
        /// </summary>
        [JsonProperty("logonPassword")]
        public string Password
        {
            get { return _password; }
            set
            {
                _password = value;
                NotifyOfPropertyChange(() => Password);
            }
        }

        /// <summary>
        /// 公司名称
        /// </summary>
        [JsonProperty("companyName")]
        public string ComName
        {
            get { return _comName; }
            set
            {
                _comName = value;
                NotifyOfPropertyChange(() => ComName);
            }
        }

        /// <summary>
        /// 联系人
        /// </summary>
        [JsonProperty("companyContacts")]
        public string ContacterName
        {
            get { return _contacterName; }
            set
            {
                _contacterName = value;
                NotifyOfPropertyChange(() => ContacterName);
            }
        }

        [JsonProperty("email")]
        public string ContacterEmail
        {
            get { return _email; }
            set
            {
                _email = value;
                NotifyOfPropertyChange(() => ContacterEmail);
            }
        }

        [JsonProperty("promotionCode")]
        public string InvitationCode
        {
            get { return _invitationCode; }
            set
            {
                _invitationCode = value;
                NotifyOfPropertyChange(() => InvitationCode);
            }
        }

        [JsonProperty("job")]
        public UsingMode UsingMode
        {
            get { return _usingMode; }
            set
            {
                _usingMode = value;
                NotifyOfPropertyChange(() => UsingMode);
            }
        }
    }

    /// <summary>供服务器转化的Json固定格式的实体.
    /// </summary>
    public class RegisterInfo : AccountInfo
    {
        private string _passwordAgain;
        private string _verificationCode;
        /// <summary>
        /// Defaults to "1", so a new RegisterInfo reads IsMr as true until Gender is set otherwise.
        /// </summary>
        private string _gender = "1";

        /// <summary>
        /// No wire key is given here, unlike the inherited fields.
        /// </summary>
        public string PasswordAgain
        {
            get { return _passwordAgain; }
            set
            {
                _passwordAgain = value;
                NotifyOfPropertyChange(() => PasswordAgain);
            }
        }

        public string VerificationCode
        {
            get { return _verificationCode; }
            set
            {
                _verificationCode = value;
                NotifyOfPropertyChange(() => VerificationCode);
            }
        }

        [JsonProperty("gender")]
        public string Gender
        {
            get { return _gender; }
            set
            {
                _gender = value;
                NotifyOfPropertyChange(()=>Gender);
                // IsMr has no field of its own and is computed from Gender, so this second
                // notification is the only one IsMr receives.
                NotifyOfPropertyChange(()=>IsMr);
            }
        }

        public bool IsMr
        {
            get
            {
                // Only the exact string "1" counts; "0", null or any other code such as "2" reads
                // as false.
                return Gender == "1";
            }
            set
            {
                // Goes through the Gender setter, so both the Gender and IsMr notifications fire;
                // for example, setting false stores "0".
                Gender = value ? "1" : "0";
            }
        }
    }

    /// <summary>
    /// 供服务器转化的Json固定格式的实体
    /// </summary>
    public class LoginInfo : NotifyEntity
    {
        /// <summary>
        /// LoginInfo does not derive from AccountInfo, so its wire keys (inputName, loginName, pwd,
        /// comName) are its own and unrelated to AccountInfo's logonName and logonPassword.
        /// </summary>
        private string _inputName;
        private bool _isHuangyeUser;
        private string _loginName;
        private string _comName;

        private bool _isVipStateCommon;


        [JsonProperty("inputName")]
        public virtual string InputName
        {
            get { return _inputName; }
            set { _inputName = value; }
        }

        [JsonProperty("userType")]
        public string UserType { get; set; } //yp：代表黄页用户

        public bool IsHuangYeUser
        {
            get
            {
                // Derived from UserType on every read, so a userType of "yp" in incoming JSON
                // makes this true without this setter ever running.
                return UserType == "yp";
            }
            set
            {
                _isHuangyeUser = value;
                // Setting false replaces whatever UserType held, "yp" or any other code, with an
                // empty string. No change is reported for either property.
                UserType = value ? "yp" : string.Empty;
            }
        }

        [JsonProperty("loginName")]
        public virtual string LoginName
        {
            get { return _loginName; }
            set
            {
                _loginName = value;
                NotifyOfPropertyChange(() => LoginName);
            }
        }

        [JsonProperty("pwd")]
        public virtual string Pwd { get; set; }

        [JsonProperty("memberId")]
        public virtual long MemberId { get; set; }

        [JsonProperty("userId")]
        public virtual long UserId { get; set; }

        [JsonProperty("userIdEnc")]
        public virtual string UserIdEnc { get; set; }

        [JsonProperty("token")]
        public string Token { get; set; }

        [JsonProperty("comName")]
        public virtual string ComName
        {
            get { return _comName; }
            set
            {
                _comName = value;
                NotifyOfPropertyChange(() => ComName);
            }
        }


        /// <summary>是否为.子账号所属的主账号.不能前后端保持一致.
        /// </summary>
        [JsonProperty("isVipSubAccount")]
        public bool IsVipSubAccount { get; set; }

        /// <summary>是否为.子账号.不能前后端保持一致.
        /// </summary>
        [JsonProperty("accountType")]
        public bool IsSubAccount { get; set; }

        /// <summary>获取服务器的配置。配置值为1或者无VIP状态时，不显示VIP状态
        /// </summary>
        [JsonProperty("vipStateCommon")]
        public bool IsVipStateCommon
        {
            get { return _isVipStateCommon; }

            set { _isVipStateCommon = value; }
        }

        //是否被锁定
        [JsonProperty("hasLock")]
        public bool HasLock { get; set; }
    }

}
