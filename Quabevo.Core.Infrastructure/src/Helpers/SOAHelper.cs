using Quabevo.Core.Common.SOACaller;

namespace Quabevo.Core.Infrastructure.Helpers
{
    /// <summary>
    /// The identity of this client that the service calls send.
    /// </summary>
    public static class SOAHelper
    {
        public static string ClientId
        {
            get { return Computer.ClientId; }
        }

        public static string ClientVersionNumber
        {
            get { return Computer.ClientVersionNumber; }
        }

        public static string ComputerName
        {
            get { return Computer.ComputerName; }
        }

        public static string OSProductName
        {
            get { return Computer.OSProductName; }
        }

        /// <summary>
        /// Reads the service messages published as JSON at the address; default (null) when the
        /// address cannot be read. timeout in milliseconds, 0 keeps the default.
        /// </summary>
        public static T GetSysMessage<T>(string url, int timeout)
        {
            string json;
            try
            {
                json = SOACaller20.DownloadString(url, timeout);
            }
            catch (System.Net.WebException)
            {
                return default(T);
            }
            return JsonConvertHelper.DeserializeObject<T>(json);
        }

        /// <summary>
        /// Posts a custom report request as JSON to the SOA service and gives its reply ("1" when taken).
        /// </summary>
        public static string PostQuabevoCustomReportInfo<T>(T info)
        {
            return HttpHelper.UpLoadDataString(QuabevoWebApiUrl.SoaUri, JsonConvertHelper.SerializeObject(info));
        }
    }
}
