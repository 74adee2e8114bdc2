/*
 * Builds the POST to quabevo_clt/upload_realtime. New only constructs the object and sets no form
 * fields, so the request consists of its URL and the POST method.
 */
using Quabevo.Core.Common.SOACaller;

namespace Quabevo.Data.Entity.QuabevoInfo
{
    public class QuabevoUploadRealtimeRequestInfo : QuabevoAcltRequestInfoBase
    {
        private QuabevoUploadRealtimeRequestInfo()
        { }

        public override HttpMethod HttpMethod
        {
            get { return HttpMethod.Post; }
        }

        protected override string UrlPart
        {
            get { return "quabevo_clt/upload_realtime"; }
        }

        public static QuabevoUploadRealtimeRequestInfo New()
        {
            var request = new QuabevoUploadRealtimeRequestInfo();

            return request;
        }
    }
}
