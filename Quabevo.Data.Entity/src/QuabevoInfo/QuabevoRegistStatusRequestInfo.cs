/*
 * Builds the GET to /status with no caller input. New adds the token query data first and the GET
 * query data second.
 */
namespace Quabevo.Data.Entity.QuabevoInfo
{
    public class QuabevoRegistStatusRequestInfo : Quabevo.Core.Common.SOACaller.QuabevoSoaOldRequestInfoBase
    {
        private QuabevoRegistStatusRequestInfo()
        {

        }

        public override Quabevo.Core.Common.SOACaller.HttpMethod HttpMethod
        {
            get 
            {
                return Quabevo.Core.Common.SOACaller.HttpMethod.Get;
            }
        }

        protected override string UrlPart
        {
            get 
            {
                return "/status";
            }
        }


        public static QuabevoRegistStatusRequestInfo New()
        {
            QuabevoRegistStatusRequestInfo response = new QuabevoRegistStatusRequestInfo();

            // Token data goes in before AddQueryStringDataForGet, the same order the unlock and
            // trace-setting requests use.
            response.AddQueryStringDataToken();

            response.AddQueryStringDataForGet();

            return response;
        }

    }
}
