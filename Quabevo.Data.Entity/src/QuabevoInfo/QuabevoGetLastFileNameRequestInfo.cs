/*
 * Builds the POST to quabevo_clt/get_last_fileName_security. It is sent through the
 * string-returning Request of QuabevoUpLoadDownLoadRequestInfoBase, with version, user id, token
 * and simp "1" as form fields.
 */
using Quabevo.Core.Common.SOACaller;

namespace Quabevo.Data.Entity.QuabevoInfo
{
    public class QuabevoGetLastFileNameRequestInfo : QuabevoUpLoadDownLoadRequestInfoBase
    {
        private QuabevoGetLastFileNameRequestInfo()
        { }

        public override HttpMethod HttpMethod
        {
            get { return HttpMethod.Post; }
        }

        protected override string UrlPart
        {
            get { return "quabevo_clt/get_last_fileName_security"; }
        }

        public static QuabevoGetLastFileNameRequestInfo New(QuabevoBackupFileType type,string version, long userId, string token)
        {
            var request = new QuabevoGetLastFileNameRequestInfo();

            // Only DownloadFile adds type=download; every other QuabevoBackupFileType value leaves
            // the type field out entirely.
            if (type == QuabevoBackupFileType.DownloadFile)
            {
                request.FormData.Set("type", "download");
            }
            request.FormData.Set("version", version);
            request.FormData.Set("userId", userId.ToString());
            request.FormData.Set("token", token);
            request.FormData.Set("simp", "1");

            return request;
        }
    }
}
