/*
 * Login reply from the platform that adds an access token to QuabevoLoginInfoResult and can turn
 * itself into the client's stored LoginInfo record, mixing server fields with the name, password
 * and flags the caller passes in.
 */
using Quabevo.Core.Common.SOACaller.Builder;
using Quabevo.Data.Entity.QuabevoInfo.InquiryAndQuotation;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.QuabevoInfo.LoginInfo
{
    public class QuabevoProxyLoginInfoResult:QuabevoLoginInfoResult
    {
        [JsonProperty("accessToken")]
        public string AccessToken { get; set; }

        /// <summary>
        /// Reads UserId, UserIdEnc, MemberId, IsVipStateCommon and IsSubAccount from this reply,
        /// but takes HasLock, IsVipSubAccount and the password from the arguments; ComName stays
        /// null when the reply had no userInfraInfo.
        /// </summary>
        public Data.Entity.LoginInfo ToDbLoginInfo(string inputName,string password,bool hasLock,bool isVipSubAccount,bool isHuangYeUser=false)
        {
            var info = new Data.Entity.LoginInfo()
            {
                UserId = UserId,
                UserIdEnc = UserIdEnc,
                MemberId = MemberId,
                LoginName = inputName,
                InputName = LoginName,
                Pwd = password,
                IsHuangYeUser = isHuangYeUser,
                Token = AccessToken,
                ComName = (this.QuabevoOurInfo == null ? null : this.QuabevoOurInfo.ComName),
                IsVipSubAccount = isVipSubAccount,
                IsVipStateCommon = IsVipStateCommon,
                IsSubAccount = IsSubAccount,
                HasLock = hasLock
            };
            return info;
        }

        private bool _onlineDeviceOverLimitlag;
        public bool OnlineDeviceOverLimitlag
        {
            get
            {
                return false;
            }
            set
            {
                _onlineDeviceOverLimitlag = value;
            }
        }
    }
}
