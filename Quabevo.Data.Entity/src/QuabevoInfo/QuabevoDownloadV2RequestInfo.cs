/*
 * Builds the POST to quabevo_clt/download_v2_security. Offset and user id are sent as decimal
 * strings, together with the token and a fixed simp value of "1". Callers pass a new offset for
 * each request.
 */
using Quabevo.Core.Common.SOACaller;

namespace Quabevo.Data.Entity.QuabevoInfo
{
    public class QuabevoDownloadV2RequestInfo : QuabevoAcltRequestInfoBase
    {
        private QuabevoDownloadV2RequestInfo()
        { }

        public override HttpMethod HttpMethod
        {
            get { return HttpMethod.Post; }
        }

        protected override string UrlPart
        {
            get { return "quabevo_clt/download_v2_security"; }
        }

        public static QuabevoDownloadV2RequestInfo New(
            long offset,
            long userId,
            string token)
        {
            var request = new QuabevoDownloadV2RequestInfo();

            request.FormData.Set("offset", offset.ToString());
            request.FormData.Set("userId", userId.ToString());
            request.FormData.Set("token", token);
            request.FormData.Set("simp", "1");

            return request;
        }
    }
}
