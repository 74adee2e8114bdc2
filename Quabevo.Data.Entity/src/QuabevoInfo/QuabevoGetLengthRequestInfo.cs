/*
 * Builds the POST to quabevo_clt/get_length_security. The form carries only fileName and token,
 * with no user id or simp field. The response string is returned by the base class Request.
 */
using Quabevo.Core.Common.SOACaller;

namespace Quabevo.Data.Entity.QuabevoInfo
{
    public class QuabevoGetLengthRequestInfo : QuabevoUpLoadDownLoadRequestInfoBase
    {
        private QuabevoGetLengthRequestInfo()
        { }

        public override HttpMethod HttpMethod
        {
            get { return HttpMethod.Post; }
        }

        protected override string UrlPart
        {
            get { return "quabevo_clt/get_length_security"; }
        }

        public static QuabevoGetLengthRequestInfo New(string fileName, string token)
        {
            var request = new QuabevoGetLengthRequestInfo();
            request.FormData.Set("fileName", fileName);
            request.FormData.Set("token", token);

            return request;
        }
    }
}
