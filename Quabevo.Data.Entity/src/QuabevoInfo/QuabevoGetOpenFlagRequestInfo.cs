/*
 * Builds the POST to quabevo_clt/get_openflag_security with no form fields, so the request
 * consists only of its URL. It is sent through the string-returning base Request.
 */
using Quabevo.Core.Common.SOACaller;

namespace Quabevo.Data.Entity.QuabevoInfo
{
    public class QuabevoGetOpenFlagRequestInfo : QuabevoUpLoadDownLoadRequestInfoBase
    {
        private QuabevoGetOpenFlagRequestInfo()
        { }

        public override HttpMethod HttpMethod
        {
            get { return HttpMethod.Post; }
        }

        protected override string UrlPart
        {
            get { return "quabevo_clt/get_openflag_security"; }
        }

        public static QuabevoGetOpenFlagRequestInfo New()
        {
            return new QuabevoGetOpenFlagRequestInfo();
        }
    }
}
