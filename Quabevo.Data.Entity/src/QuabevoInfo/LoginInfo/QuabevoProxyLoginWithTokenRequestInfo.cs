/*
 * Builds the POST to proxy/login_with_token, which logs in with an existing token rather than a
 * password. New sets client id, user name, token, the buyer flag and the client version as form
 * fields. Unlike the password login, it adds no timestamp, nonce, signature or language headers.
 */
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Common.SOACaller;

namespace Quabevo.Data.Entity.QuabevoInfo.LoginInfo
{
    public class QuabevoProxyLoginWithTokenRequestInfo : QuabevoAcltRequestInfoBase
    {
        private QuabevoProxyLoginWithTokenRequestInfo()
        { }

        public override HttpMethod HttpMethod
        {
            get { return HttpMethod.Post; }
        }

        protected override string UrlPart
        {
            get { return "proxy/login_with_token"; }
        }


        public static QuabevoProxyLoginWithTokenRequestInfo New(string clientId, string logonUserName, string logonToken, string hasBuyerInfo)
        {
            var request = new QuabevoProxyLoginWithTokenRequestInfo();
            request.FormData.Set("client_id", clientId);
            request.FormData.Set("logonUserName", logonUserName);
            request.FormData.Set("token", logonToken);
            request.FormData.Set("hasBuyerInfo", hasBuyerInfo);
            request.FormData.Set("clientVersion", SysHelper.VersionNumber);
            
            return request;
        }
    }
}
