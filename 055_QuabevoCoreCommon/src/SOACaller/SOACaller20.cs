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
    }
}
