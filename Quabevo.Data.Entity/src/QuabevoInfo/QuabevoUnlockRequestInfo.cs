/*
 * Builds the GET to /unlock, carrying the token, the login name as logonUserName and the password
 * as password query values.
 */
namespace Quabevo.Data.Entity.QuabevoInfo
{
    public class QuabevoUnlockRequestInfo : Quabevo.Core.Common.SOACaller.QuabevoSoaOldRequestInfoBase
    {
        private QuabevoUnlockRequestInfo()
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
                return "/unlock";
            }
        }


        public static QuabevoUnlockRequestInfo New(string loginName, string logonPassword)
        {
            QuabevoUnlockRequestInfo response = new QuabevoUnlockRequestInfo();

            response.AddQueryStringDataToken();
            response.QueryStringData.Set("logonUserName", loginName);
            response.QueryStringData.Set("password", logonPassword);
            // This call comes after the explicit values, so AddQueryStringDataForGet runs with
            // logonUserName and password already in QueryStringData.
            response.AddQueryStringDataForGet();

            return response;
        }

    }
}
