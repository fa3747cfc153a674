using System;
using System.Net.Mail;
using FormConversion.Shared.Contracts;
using Unity;

namespace FormConversion.Manager.Cmd.Notification
{
    /// <summary>
    /// Sends each notification as one mail through an SMTP host given as "host" or "host:port"
    /// (port 25 when none is given). Recipients are addresses separated by ';' or ','.
    /// </summary>
    public class SmtpNotifier : INotifier
    {
        /// <summary>
        /// TypeFactory creates every notifier with the container; this one needs nothing from it.
        /// </summary>
        public SmtpNotifier(IUnityContainer container)
        {
        }

        public void Send(string host, string fromAddress, string recipients, string subject, string body)
        {
            using (var message = new MailMessage())
            {
                message.From = new MailAddress(fromAddress);
                foreach (var recipient in recipients.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
                    message.To.Add(recipient.Trim());
                message.Subject = subject;
                message.Body = body;

                var hostAndPort = host.Split(':');
                using (var client = hostAndPort.Length > 1
                    ? new SmtpClient(hostAndPort[0], int.Parse(hostAndPort[1]))
                    : new SmtpClient(host))
                {
                    client.Send(message);
                }
            }
        }
    }
}
