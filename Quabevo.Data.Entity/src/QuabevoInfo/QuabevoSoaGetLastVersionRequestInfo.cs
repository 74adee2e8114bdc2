/*
 * Builds the GET that asks /client_version/lasted about a client file and returns the reply as raw
 * text. The private New adds token data with a subsystem name and picks the suffixFlag value by
 * checking the resulting Url. It then sets the client version number, the client id and a simp
 * flag. QuabevoUpdaterExe is the public entry point.
 */
namespace Quabevo.Data.Entity.QuabevoInfo
{
    public class QuabevoSoaGetLastVersionRequestInfo : Quabevo.Core.Common.SOACaller.QuabevoSoaOldRequestInfoBase
    {
        private QuabevoSoaGetLastVersionRequestInfo()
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
                return "/client_version/lasted";
            }
        }

        private static QuabevoSoaGetLastVersionRequestInfo New(string pName, string name)
        {
            QuabevoSoaGetLastVersionRequestInfo response = new QuabevoSoaGetLastVersionRequestInfo();
            response.AddQueryStringDataToken(token:null, subsystem: name);
            // The check runs on the Url as it stands after the token data is added. A Url
            // containing popen selects pName, and any other Url selects name.
            if (response.Url.Contains("popen"))
            {
                response.QueryStringData.Set("suffixFlag", pName);
            }
            else
            {
                response.QueryStringData.Set("suffixFlag", name);
            }
            response.QueryStringData.Set("clientVersionNo", Quabevo.Core.Common.Helpers.SysHelper.VersionNumber);
            response.QueryStringData.Set("clientId", Quabevo.Core.Common.Helpers.RegistryHelper.RegistryInfo.ClientId);
            response.QueryStringData.Set("simp", "1");
            return response;
        }

        /// <summary>
        /// For example, this produces suffixFlag "QuabevoUpdater_p.exe" on a "popen" URL and
        /// "QuabevoUpdater.exe" otherwise.
        /// </summary>
        public static QuabevoSoaGetLastVersionRequestInfo QuabevoUpdaterExe()
        {
            return New("QuabevoUpdater_p.exe", "QuabevoUpdater.exe");
        }

        /// <summary>
        /// Returns the raw response text without deserializing it, and passes timeout straight to
        /// DownloadString.
        /// </summary>
        public string Request(int timeout = 0)
        {
            return Quabevo.Core.Common.SOACaller.SOACaller20.DownloadString(this.Url, timeout);
        }
    }
}
