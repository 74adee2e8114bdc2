using System;
using Quabevo.Core.Common.Helpers;

namespace Quabevo.Core.Common.SOACaller
{
    /// <summary>
    /// A short client log entry (a message or an event code such as "60101") for the SOA service.
    /// </summary>
    public class QuabevoLogInfo
    {
        private const int Timeout = 5000;

        private readonly string m_Message;

        private QuabevoLogInfo(string message)
        {
            m_Message = message;
        }

        public static QuabevoLogInfo New(string message)
        {
            return new QuabevoLogInfo(message);
        }

        /// <summary>
        /// Posts the entry as JSON to SoaClientV2 + "/client_log". Logging never breaks the caller:
        /// any failure gives false.
        /// </summary>
        public bool Request()
        {
            try
            {
                var json = JsonConvertHelper.SerializeObject(new
                {
                    clientId = Computer.ClientId,
                    clientVersion = SysHelper.VersionNumber,
                    computerName = SysHelper.ComputerName,
                    message = m_Message
                });
                HttpHelper.UpLoadDataString(QuabevoWebApiUrl.SoaClientV2 + "/client_log", json, Timeout);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
