using System.Collections.Specialized;
using System.IO;
using Quabevo.Core.Common.SOACaller.Builder;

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

        /// <summary>
        /// Uploads a file (a photo or an attachment of a published bill) as multipart POST to
        /// SoaClientV2 + "/upload_file", under fileName or else its own name; returns the id the
        /// service gives the file, 0 when the upload fails.
        /// </summary>
        public static long UploadFile(string filePath, string fileName = null)
        {
            return RequestBuilder.Post(QuabevoWebApiUrl.SoaClientV2 + "/upload_file")
                .Param("file", fileName ?? Path.GetFileName(filePath), File.ReadAllBytes(filePath))
                .ExecuteUpload<long>();
        }

        /// <summary>
        /// GETs a stored file of the user by its id from SoaClientV2 + "/download_file"; type names
        /// the kind of file ("att" an attachment). Null when the download fails.
        /// </summary>
        public static byte[] DownloadFile(long userId, string fileId, string type)
        {
            return RequestBuilder.Get(QuabevoWebApiUrl.SoaClientV2 + "/download_file")
                .Param("userId", userId.ToString()).Param("id", fileId).Param("type", type)
                .ExecuteDownload().Bytes;
        }
    }
}
