using System.Collections.Specialized;

namespace Quabevo.Core.Common.SOACaller
{
    /// <summary>
    /// Calls of the SOA service (QuabevoWebApiUrl.SoaUri): each sends its text as a plain UTF-8
    /// POST and returns the service's reply.
    /// </summary>
    public class SOACaller20
    {
        /// <summary>
        /// Reports a finished install; instFlag is sent as it is.
        /// </summary>
        public static string SendInstallSuceessfully(string instFlag)
        {
            return HttpHelper.UpLoadDataString(QuabevoWebApiUrl.SoaUri, instFlag);
        }

        /// <summary>
        /// Reports why the client was uninstalled; unloadReason is the JSON record built by the
        /// uninstaller.
        /// </summary>
        public static string SendUnloadReason(string unloadReason)
        {
            return HttpHelper.UpLoadDataString(QuabevoWebApiUrl.SoaUri, unloadReason);
        }

        /// <summary>
        /// GETs the address and reads the reply as UTF-8 text; timeout in milliseconds, 0 keeps
        /// the framework's default.
        /// </summary>
        public static string DownloadString(string url, int timeout)
        {
            return HttpHelper.DownloadDataString(url, timeout);
        }

        /// <summary>
        /// POSTs the form (application/x-www-form-urlencoded) and reads the reply as UTF-8 text.
        /// </summary>
        public static string DownloadStringByPost(string url, NameValueCollection form, int timeout)
        {
            using (var client = new QuabevoWebClient(timeout))
            {
                return HttpHelper.Encoding.GetString(client.UploadValues(url, KoalaSoaCaller.PostMethodName, form));
            }
        }

        /// <summary>
        /// The login token of a user: Base64 of MD5(key + loginName) without padding.
        /// </summary>
        public static string CreateToken(string key, string loginName)
        {
            return HttpHelper.CreateToken(key, loginName);
        }

        public static string Create64Token(byte[] data)
        {
            return HttpHelper.Create64Token(data);
        }
    }
}
