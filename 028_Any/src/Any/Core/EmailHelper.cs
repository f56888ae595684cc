using System.Net;
using System.Net.Mail;
using System.Text;

namespace Any.Core
{
    /// <summary>
    /// Sends mail through an SMTP account.
    /// </summary>
    public static class EmailHelper
    {
        /// <summary>
        /// Sends one HTML mail from the account's address, under the display name, to each of the
        /// recipients (separated by ',' or ';'). The site's domain goes into the X-Site header.
        /// </summary>
        public static void SendEmail(string host, int port, string userName, string password, bool isSsl,
            string senderAddress, string sysDomain, string recipients, string displayName, string subject, string body)
        {
            using (MailMessage message = new MailMessage())
            {
                message.From = new MailAddress(senderAddress, displayName, Encoding.UTF8);
                foreach (string recipient in recipients.Split(new[] { ',', ';' }, System.StringSplitOptions.RemoveEmptyEntries))
                {
                    message.To.Add(recipient.Trim());
                }
                message.Subject = subject;
                message.SubjectEncoding = Encoding.UTF8;
                message.Body = body;
                message.BodyEncoding = Encoding.UTF8;
                message.IsBodyHtml = true;
                if (!string.IsNullOrEmpty(sysDomain))
                {
                    message.Headers.Add("X-Site", sysDomain);
                }
                using (SmtpClient client = new SmtpClient(host, port))
                {
                    client.EnableSsl = isSsl;
                    client.Credentials = new NetworkCredential(userName, password);
                    client.Send(message);
                }
            }
        }
    }
}
