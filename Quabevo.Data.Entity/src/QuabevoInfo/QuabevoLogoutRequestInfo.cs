/*
 * Builds the POST to /logout. New adds the login name through AddQueryStringDataForPost and then
 * hands the entity to AddFomDataCollJson_. The private constructor leaves New as the only way to
 * create the request.
 */
namespace Quabevo.Data.Entity.QuabevoInfo
{
    public class QuabevoLogoutRequestInfo : Quabevo.Core.Common.SOACaller.QuabevoSoaOldRequestInfoBase
    {
        private QuabevoLogoutRequestInfo()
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
                return "/logout";
            }
        }

        public static QuabevoLogoutRequestInfo New<T>(string loginName, T entity)
        {
            QuabevoLogoutRequestInfo requestInfo = new QuabevoLogoutRequestInfo();
            requestInfo.AddQueryStringDataForPost(loginName);
            requestInfo.AddFomDataCollJson_<T>(entity);
            
            return requestInfo;
        }
    }
}
