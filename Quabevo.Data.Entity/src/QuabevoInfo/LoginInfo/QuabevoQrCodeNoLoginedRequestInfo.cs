/*
 * Builds a POST to the same qrcode_login/getcode endpoint as the logged-in variant. Here the
 * caller is identified by client id and hashCode instead of user name and token, so the server
 * receives a different set of form fields.
 */
using Quabevo.Core.Common.SOACaller;

namespace Quabevo.Data.Entity.QuabevoInfo.LoginInfo
{
    public class QuabevoQrCodeNoLoginedRequestInfo : QuabevoAcltRequestInfoBase
    {
        private QuabevoQrCodeNoLoginedRequestInfo()
        { }

        public override HttpMethod HttpMethod
        {
            get { return HttpMethod.Post; }
        }

        protected override string UrlPart
        {
            get { return "qrcode_login/getcode"; }
        }


        public static QuabevoQrCodeNoLoginedRequestInfo New(string clientId, string hashCode)
        {
            var request = new QuabevoQrCodeNoLoginedRequestInfo();
            request.FormData.Set("client_id", clientId);
            request.FormData.Set("hashCode", hashCode);

            return request;
        }
    }
}
