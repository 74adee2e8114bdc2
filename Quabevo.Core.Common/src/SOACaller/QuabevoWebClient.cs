using System;
using System.Net;

namespace Quabevo.Core.Common.SOACaller
{
    /// <summary>
    /// WebClient whose requests wait at most the given number of milliseconds; 0 keeps the
    /// framework's default (100 seconds).
    /// </summary>
    public class QuabevoWebClient : WebClient
    {
        private readonly int m_Timeout;

        public QuabevoWebClient(int timeout)
        {
            m_Timeout = timeout;
        }

        protected override WebRequest GetWebRequest(Uri address)
        {
            var request = base.GetWebRequest(address);
            if (request != null && m_Timeout > 0)
            {
                request.Timeout = m_Timeout;
            }
            return request;
        }
    }
}
