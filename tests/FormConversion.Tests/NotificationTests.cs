/*
 * Checks that the notification utility, wired as the program wires it, mails an error to the error
 * recipients, sends nothing for an info message below the configured level, and lets no exception
 * escape once the mail host is gone. The test rewrites the notificationUtility section of the test
 * process's own configuration file to point at a local SmtpListener, then refreshes the section so
 * the new values are read. The original file text is restored in the finally block. SmtpListener
 * accepts connections on a background task, answers a minimal SMTP dialogue and queues each
 * finished mail for the assertions.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using FormConversion.AppCmd;
using FormConversion.Manager.Cmd.Contracts;
using FormConversion.Shared.Configuration;
using FormConversion.Shared.Contracts;
using Unity;
using Unity.Lifetime;
using Xunit;

namespace FormConversion.Tests
{
    /// <summary>
    /// Tests that change the program's configuration file for the whole test process run alone.
    /// </summary>
    [CollectionDefinition("Configuration", DisableParallelization = true)]
    public class ConfigurationCollection { }

    /// <summary>
    /// The collection keeps this test from running beside others while the shared configuration
    /// file holds its rewritten values.
    /// </summary>
    [Collection("Configuration")]
    public class NotificationTests
    {
        [Fact]
        public void AnErrorGoesAsOneMailToTheErrorRecipients_AnInfoBelowTheLevelSendsNothing()
        {
            // The listener starts first so its port, chosen by the system, can be written into
            // SmtpHost.
            var smtp = new SmtpListener();
            var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            // The raw text is kept so the finally block can put the file back exactly, even if
            // saving or an assertion fails.
            string original = File.ReadAllText(config.FilePath);
            using var folder = new TempFolder();
            try
            {
                var section = (NotificationUtilityConfigurationSection)config.GetSection("notificationUtility");
                // With the level at warn, the later NotifyInfo is expected to send nothing, while
                // NotifyError sends a mail.
                section.Level.Value = "warn";
                section.ErrorRecipients.Value = "ops@example.test; dev@example.test";
                section.InfoRecipients.Value = "info@example.test";
                section.ExceptionRecipients.Value = "ops@example.test";
                section.SmtpHost.Value = "127.0.0.1:" + smtp.Port;
                section.FromAddress.Value = "converter@example.test";
                config.Save(ConfigurationSaveMode.Modified);
                // RefreshSection makes the next read of the section come from the saved file
                // rather than from the copy already loaded in memory.
                ConfigurationManager.RefreshSection("notificationUtility");

                // The logger, notifier and notification lines of Program.InitializeContainer.
                var container = new UnityContainer();
                var logger = Loggers.InFolder(folder);
                // One logger instance is registered under both interfaces, so anything resolving
                // either one gets the same object.
                container.RegisterInstance<ILogFileUtility>(logger, new ContainerControlledLifetimeManager());
                container.RegisterInstance<ILoggerUtility>(logger, new ContainerControlledLifetimeManager());
                var nf = TypeFactory.GetNotifierUtility(container);
                container.RegisterInstance<INotifier>(nf, new ContainerControlledLifetimeManager());
                var notificationUtility = TypeFactory.GetNotificationUtility(container);

                notificationUtility.NotifyInfo("Starting Validator.RunRuby()");
                notificationUtility.NotifyError("Regex {2} found no match");

                // A single mail proves both expectations at once: the info call sent nothing and
                // the error call sent exactly one mail.
                var mail = Assert.Single(smtp.Mails);
                Assert.Equal(new[] { "<ops@example.test>", "<dev@example.test>" }, mail.Recipients);
                Assert.Contains("converter@example.test", mail.Data);
                Assert.Contains("ERROR", mail.Data);
                Assert.Contains("Regex {2} found no match", mail.Data);

                // With the host gone, sending fails and the failure stays inside the notification.
                smtp.Stop();
                notificationUtility.NotifyException(new InvalidOperationException("lost"), "FormId: {0}", 12);
                // The count is still one, so the failed send neither threw out of NotifyException
                // nor reached the listener.
                Assert.Single(smtp.Mails);
            }
            finally
            {
                // Stop is called again here so the listener closes even when an assertion failed
                // before the first call.
                smtp.Stop();
                File.WriteAllText(config.FilePath, original);
                ConfigurationManager.RefreshSection("notificationUtility");
            }
        }

        /// <summary>
        /// Holds one message: the recipients gathered before DATA and the text received up to the
        /// closing dot.
        /// </summary>
        private sealed class Mail
        {
            public List<string> Recipients { get; } = new List<string>();
            public string Data { get; set; }
        }

        /// <summary>
        /// Just enough of an SMTP server on 127.0.0.1 to take mails and keep them.
        /// </summary>
        private sealed class SmtpListener
        {
            /// <summary>
            /// Port 0 lets the system choose a free port, which is read back only after Start.
            /// </summary>
            private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

            /// <summary>
            /// A concurrent queue because Serve fills it on a pool thread while the test reads it.
            /// </summary>
            public ConcurrentQueue<Mail> Mails { get; } = new ConcurrentQueue<Mail>();
            public int Port { get; }

            public SmtpListener()
            {
                listener.Start();
                Port = ((IPEndPoint)listener.LocalEndpoint).Port;
                // Serve runs unawaited and ends on its own once Stop makes the pending accept
                // throw.
                Task.Run(Serve);
            }

            public void Stop() { listener.Stop(); }

            /// <summary>
            /// Handles connections one at a time, each to completion, until the listener stops.
            /// </summary>
            private void Serve()
            {
                while (true)
                {
                    TcpClient client;
                    try
                    {
                        client = listener.AcceptTcpClient();
                    }
                    catch (Exception)
                    {
                        return; // stopped
                    }
                    using (client)
                    {
                        try
                        {
                            // Failures are swallowed per connection so one broken client does not
                            // end the server.
                            Converse(client);
                        }
                        catch (Exception)
                        {
                            // the client went away or stayed silent past the timeout
                        }
                    }
                }
            }

            private void Converse(TcpClient client)
            {
                // After 10000 ms without data ReadLine throws, and Serve catches that as a silent
                // client.
                client.ReceiveTimeout = 10000;
                var stream = client.GetStream();
                var reader = new StreamReader(stream, Encoding.ASCII);
                // SMTP needs CRLF line endings, and AutoFlush sends each reply at once so the
                // client never waits on a buffered line.
                var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
                var mail = new Mail();
                writer.WriteLine("220 localhost");
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.StartsWith("QUIT", StringComparison.OrdinalIgnoreCase))
                    {
                        writer.WriteLine("221 bye");
                        return;
                    }
                    if (line.StartsWith("RCPT", StringComparison.OrdinalIgnoreCase))
                        mail.Recipients.Add(line.Substring(line.IndexOf(':') + 1).Trim());
                    if (line.StartsWith("DATA", StringComparison.OrdinalIgnoreCase))
                    {
                        writer.WriteLine("354 end with .");
                        var data = new StringBuilder();
                        while ((line = reader.ReadLine()) != ".")
                        {
                            // A null line means the client closed mid-message, so the partial mail
                            // is dropped rather than queued.
                            if (line == null)
                                return;
                            data.AppendLine(line);
                        }
                        mail.Data = data.ToString();
                        Mails.Enqueue(mail);
                        // A fresh Mail lets a second message on the same connection start with no
                        // recipients.
                        mail = new Mail();
                    }
                    // Every other command, and the end of DATA, is answered with 250.
                    writer.WriteLine("250 OK");
                }
            }
        }
    }
}
