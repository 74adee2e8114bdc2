/*
 * Builds the POST to /client_module_Statistics with the same steps as the logout request. The
 * difference is that AddQueryStringDataForPost receives the fixed string admin instead of a
 * caller's login name.
 */
namespace Quabevo.Data.Entity.QuabevoInfo
{
    public class QuabevoModuleStatisticsRequestInfo : Quabevo.Core.Common.SOACaller.QuabevoSoaOldRequestInfoBase
    {
        private QuabevoModuleStatisticsRequestInfo()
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
                return "/client_module_Statistics";
            }
        }

        public static QuabevoModuleStatisticsRequestInfo New<T>(T entity)
        {
            QuabevoModuleStatisticsRequestInfo requestInfo = new QuabevoModuleStatisticsRequestInfo();
            requestInfo.AddQueryStringDataForPost("admin");
            requestInfo.AddFomDataCollJson_<T>(entity);
            return requestInfo;
        }
    }
}
