/*
 * Builds the POST to quabevo_clt/get_online_num_security. The form carries the user id and token
 * but no simp field. It is sent through the base class Request, which returns the raw response
 * string.
 */
using Quabevo.Core.Common.SOACaller;

namespace Quabevo.Data.Entity.QuabevoInfo
{
    public class QuabevoGetOnlineNumRequestInfo : QuabevoUpLoadDownLoadRequestInfoBase
    {
        private QuabevoGetOnlineNumRequestInfo()
        { }

        public override HttpMethod HttpMethod
        {
            get { return HttpMethod.Post; }
        }

        protected override string UrlPart
        {
            get { return "quabevo_clt/get_online_num_security"; }
        }

        public static QuabevoGetOnlineNumRequestInfo New(long userId, string token)
        {
            var request = new QuabevoGetOnlineNumRequestInfo();
            request.FormData.Set("userId", userId.ToString());
            request.FormData.Set("token", token);
            return request;
        }
    }
}
