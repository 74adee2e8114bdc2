using System.Net;
using System.Net.Mail;

namespace Quabevo.Core.Common.Helpers
{
    /// <summary>
    /// Sends plain text mail through an SMTP server, from the account set by SetAddressform.
    /// </summary>
    public class MailHelper
    {
        private readonly SmtpClient _client;
        private string _from;

        public MailHelper(string host, int port)
        {
            _client = new SmtpClient(host, port);
        }

        /// <summary>
        /// The sender's address and the password it logs in to the server with.
        /// </summary>
        public void SetAddressform(string address, string password)
        {
            _from = address;
            _client.Credentials = new NetworkCredential(address, password);
        }

        public void SendMail(string[] to, string subject, string body)
        {
            using (var message = new MailMessage { From = new MailAddress(_from), Subject = subject, Body = body })
            {
                foreach (var address in to)
                {
                    message.To.Add(address);
                }
                _client.Send(message);
            }
        }
    }
}
