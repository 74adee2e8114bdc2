/*
 * Builds the POST to quabevo_clt/validate_temp_crc. New sets no form fields, so the request
 * consists of its URL and the POST method.
 */
using Quabevo.Core.Common.SOACaller;

namespace Quabevo.Data.Entity.QuabevoInfo
{
    public class QuabevoValidateTempCrcRequestInfo : QuabevoAcltRequestInfoBase
    {
        private QuabevoValidateTempCrcRequestInfo()
        { }

        public override HttpMethod HttpMethod
        {
            get { return HttpMethod.Post; }
        }

        protected override string UrlPart
        {
            get { return "quabevo_clt/validate_temp_crc"; }
        }

        public static QuabevoValidateTempCrcRequestInfo New()
        {
            return new QuabevoValidateTempCrcRequestInfo();
        }
    }
}
