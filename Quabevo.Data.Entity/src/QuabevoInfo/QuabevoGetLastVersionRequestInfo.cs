/*
 * Builds the POST to quabevo_clt/get_last_version_security. The form carries the user id as a
 * decimal string, the token and simp "1". The raw string result comes back through the base class
 * Request.
 */
using Quabevo.Core.Common.SOACaller;

namespace Quabevo.Data.Entity.QuabevoInfo
{
    public class QuabevoGetLastVersionRequestInfo : QuabevoUpLoadDownLoadRequestInfoBase
    {
        private QuabevoGetLastVersionRequestInfo()
        { }

        public override HttpMethod HttpMethod
        {
            get { return HttpMethod.Post; }
        }

        protected override string UrlPart
        {
            get { return "quabevo_clt/get_last_version_security"; }
        }

        public static QuabevoGetLastVersionRequestInfo New(long userId, string token)
        {
            var request = new QuabevoGetLastVersionRequestInfo();
            request.FormData.Set("userId", userId.ToString());
            request.FormData.Set("token", token);
            request.FormData.Set("simp", "1");

            return request;
        }
    }
}
