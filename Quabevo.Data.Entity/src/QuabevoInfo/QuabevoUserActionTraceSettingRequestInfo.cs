/*
 * Builds the GET to /client_user_action_trace/setup. Like the status request, it takes no caller
 * input and adds token data first and GET query data second.
 */
namespace Quabevo.Data.Entity.QuabevoInfo
{
    public class QuabevoUserActionTraceSettingRequestInfo : Quabevo.Core.Common.SOACaller.QuabevoSoaOldRequestInfoBase
    {
        private QuabevoUserActionTraceSettingRequestInfo()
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
                return "/client_user_action_trace/setup";
            }
        }


        public static QuabevoUserActionTraceSettingRequestInfo New()
        {
            QuabevoUserActionTraceSettingRequestInfo response = new QuabevoUserActionTraceSettingRequestInfo();

            response.AddQueryStringDataToken();

            response.AddQueryStringDataForGet();

            return response;
        }

    }
}
