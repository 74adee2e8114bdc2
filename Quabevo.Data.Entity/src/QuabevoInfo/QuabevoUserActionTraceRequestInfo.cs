/*
 * Builds the POST to /client_user_action_trace. New passes the fixed string admin to
 * AddQueryStringDataForPost and then hands the entity to AddFomDataCollJson_. Apart from the path,
 * it matches the module-statistics request.
 */
namespace Quabevo.Data.Entity.QuabevoInfo
{
    public class QuabevoUserActionTraceRequestInfo : Quabevo.Core.Common.SOACaller.QuabevoSoaOldRequestInfoBase
    {
        private QuabevoUserActionTraceRequestInfo()
        {

        }

        public override Quabevo.Core.Common.SOACaller.HttpMethod HttpMethod
        {
            get 
            {
                return Quabevo.Core.Common.SOACaller.HttpMethod.Post;
            }
        }

        protected override string UrlPart
        {
            get 
            {
                return "/client_user_action_trace";
            }
        }

        public static QuabevoUserActionTraceRequestInfo New<T>(T entity)
        {
            QuabevoUserActionTraceRequestInfo response = new QuabevoUserActionTraceRequestInfo();
            response.AddQueryStringDataForPost("admin");
            response.AddFomDataCollJson_<T>(entity);

            return response;
        }
    }
}
