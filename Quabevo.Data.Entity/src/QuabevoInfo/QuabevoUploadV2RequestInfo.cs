/*
 * Builds the POST to quabevo_clt/upload_v2_security. The form carries fileName, the user id as a
 * decimal string and the token. Unlike the download and version requests, it sends no simp field.
 */
using Quabevo.Core.Common.SOACaller;

namespace Quabevo.Data.Entity.QuabevoInfo
{
    public class QuabevoUploadV2RequestInfo : QuabevoAcltRequestInfoBase
    {
        private QuabevoUploadV2RequestInfo()
        { }

        public override HttpMethod HttpMethod
        {
            get { return HttpMethod.Post; }
        }

        protected override string UrlPart
        {
            get { return "quabevo_clt/upload_v2_security"; }
        }

        public static QuabevoUploadV2RequestInfo New(string fileName, long userId, string token)
        {
            var request = new QuabevoUploadV2RequestInfo();
            request.FormData.Set("fileName", fileName);
            request.FormData.Set("userId", userId.ToString());
            request.FormData.Set("token", token);

            return request;
        }
    }
}
