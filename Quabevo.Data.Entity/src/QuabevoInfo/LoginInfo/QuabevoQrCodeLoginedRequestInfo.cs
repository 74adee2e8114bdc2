/*
 * Builds a POST to qrcode_login/getcode for a caller that already has a session. The form carries
 * only the logon user name and its current token. The variant without a session uses the same
 * endpoint.
 */
using Quabevo.Core.Common.SOACaller;

namespace Quabevo.Data.Entity.QuabevoInfo.LoginInfo
{
    public class QuabevoQrCodeLoginedRequestInfo : QuabevoAcltRequestInfoBase
    {
        private QuabevoQrCodeLoginedRequestInfo()
        { }

        public override HttpMethod HttpMethod
        {
            get { return HttpMethod.Post; }
        }

        protected override string UrlPart
        {
            get { return "qrcode_login/getcode"; }
        }
        
        public static QuabevoQrCodeLoginedRequestInfo New(string loginName, string loginedToken)
        {
            var request = new QuabevoQrCodeLoginedRequestInfo();

            request.FormData.Set("logonUserName", loginName);
            request.FormData.Set("token", loginedToken);

            return request;
        }
    }
}
