using System;
using Quabevo.Core.Common.Helpers;

namespace Quabevo.Core.Common.SOACaller
{
    /// <summary>
    /// An error report of the client for the SOA service.
    /// </summary>
    public class QuabevoErrorLogInfo
    {
        private const int Timeout = 5000;

        private long m_UserId;
        private long m_MemberId;
        private string m_LoginName;
        private string m_Message;
        private QuabevoErrorLogType m_ErrorType;
        private string m_Remark1;
        private string m_Remark2;

        private QuabevoErrorLogInfo()
        {
        }

        public static QuabevoErrorLogInfo New(long userId, long memberId, string loginName, string message, QuabevoErrorLogType errorType, string remark1 = "", string remark2 = "")
        {
            return new QuabevoErrorLogInfo
            {
                m_UserId = userId,
                m_MemberId = memberId,
                m_LoginName = loginName,
                m_Message = message,
                m_ErrorType = errorType,
                m_Remark1 = remark1,
                m_Remark2 = remark2
            };
        }

        /// <summary>
        /// A report of an exception: its full text (type, message and stack) is the message.
        /// </summary>
        public static QuabevoErrorLogInfo New(long userId, long memberId, string loginName, Exception ex, QuabevoErrorLogType errorType)
        {
            return New(userId, memberId, loginName, ex == null ? null : ex.ToString(), errorType, string.Empty, string.Empty);
        }

        /// <summary>
        /// Posts the report as JSON to SoaClientV2 + "/client_error_log". Reporting never breaks
        /// the caller: any failure gives false.
        /// </summary>
        public bool Request()
        {
            try
            {
                var json = JsonConvertHelper.SerializeObject(new
                {
                    userId = m_UserId,
                    memberId = m_MemberId,
                    loginName = m_LoginName,
                    clientId = Computer.ClientId,
                    clientVersion = SysHelper.VersionNumber,
                    errorType = m_ErrorType.ToString(),
                    message = m_Message,
                    remark1 = m_Remark1,
                    remark2 = m_Remark2
                });
                HttpHelper.UpLoadDataString(QuabevoWebApiUrl.SoaClientV2 + "/client_error_log", json, Timeout);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
