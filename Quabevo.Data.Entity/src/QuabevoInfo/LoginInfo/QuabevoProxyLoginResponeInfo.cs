/*
 * Holds a deserialized proxy login result: the userInfo object and the online-device over-limit
 * flag, which is copied onto the user info object.
 */
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.QuabevoInfo.LoginInfo
{
    public class QuabevoProxyLoginResponeInfo : QuabevoResponseInfoBase
    {
        private QuabevoProxyLoginInfoResult _loginResult;

        [JsonProperty("userInfo")]
        public QuabevoProxyLoginInfoResult LoginResult
        {
            get { return _loginResult; }
            // The flag is copied only when LoginResult is assigned, so it carries whatever the
            // flag held at that moment; null skips the copy.
            set
            {
                _loginResult = value;
                if (_loginResult != null)
                {
                    _loginResult.OnlineDeviceOverLimitlag = this.OnlineDeviceOverLimitlag;
                }
            }
        }

        [JsonProperty("onlineDeviceOverlimitFlag")]
        public bool OnlineDeviceOverLimitlag { get; set; }
    }
}
