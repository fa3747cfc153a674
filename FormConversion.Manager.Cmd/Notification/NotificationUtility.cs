using System;
using System.Configuration;
using FormConversion.Shared.Configuration;
using FormConversion.Shared.Contracts;
using Unity;

namespace FormConversion.Manager.Cmd.Notification
{
    /// <summary>
    /// Hands each message at or above the configured level to the registered notifier, addressed to
    /// the recipients of its severity, as the "notificationUtility" section sets them. Nothing is
    /// sent below the level or to an empty recipient list, and a failure to send is ignored, since
    /// most calls sit in catch blocks just before the original exception is rethrown.
    /// </summary>
    public class NotificationUtility : INotificationUtility
    {
        /// <summary>
        /// The order matters: each level enables itself and every level above it in severity.
        /// </summary>
        private enum Level
        {
            Off,
            Error,
            Warn,
            Info,
            Debug,
            All
        }

        private readonly INotifier notifier;
        private readonly Level level;
        private readonly string exceptionRecipients;
        private readonly string errorRecipients;
        private readonly string warningRecipients;
        private readonly string infoRecipients;
        private readonly string debugRecipients;
        private readonly string smtpHost;
        private readonly string fromAddress;

        /// <summary>
        /// The level names are the log's (ALL, DEBUG, INFO, WARN, ERROR, OFF), matched ignoring case;
        /// OFF or an unrecognised name sends nothing.
        /// </summary>
        public NotificationUtility(IUnityContainer container)
        {
            notifier = container.Resolve<INotifier>();

            var section = ConfigurationManager.GetSection("notificationUtility") as NotificationUtilityConfigurationSection;

            if (!Enum.TryParse(section.Level.Value, true, out level) || !Enum.IsDefined(level))
            {
                level = Level.Off;
            }

            exceptionRecipients = section.ExceptionRecipients.Value;
            errorRecipients = section.ErrorRecipients.Value;
            warningRecipients = section.WarningRecipients.Value;
            infoRecipients = section.InfoRecipients.Value;
            debugRecipients = section.DebugRecipients.Value;
            smtpHost = section.SmtpHost.Value;
            fromAddress = section.FromAddress.Value;
        }

        public void NotifyInfo(string messageFormat, params object[] messageFormatArgs)
        {
            if (level >= Level.Info)
                Send("INFO", infoRecipients, Format(messageFormat, messageFormatArgs));
        }

        public void NotifyDebug(string messageFormat, params object[] messageFormatArgs)
        {
            if (level >= Level.Debug)
                Send("DEBUG", debugRecipients, Format(messageFormat, messageFormatArgs));
        }

        public void NotifyError(string messageFormat, params object[] messageFormatArgs)
        {
            if (level >= Level.Error)
                Send("ERROR", errorRecipients, Format(messageFormat, messageFormatArgs));
        }

        public void NotifyWarning(string messageFormat, params object[] messageFormatArgs)
        {
            if (level >= Level.Warn)
                Send("WARNING", warningRecipients, Format(messageFormat, messageFormatArgs));
        }

        public void NotifyException(Exception ex)
        {
            if (level >= Level.Error)
                Send("EXCEPTION", exceptionRecipients, "General exception encountered. " + ex?.Message);
        }

        public void NotifyException(Exception ex, string messageFormat, params object[] messageFormatArgs)
        {
            if (level >= Level.Error)
                Send("EXCEPTION", exceptionRecipients, Format(messageFormat, messageFormatArgs) + " " + ex?.Message);
        }

        /// <summary>
        /// Formats as the log does, but a message that doesn't fit string.Format (braces with no
        /// arguments, or too few arguments) is sent as it is instead of throwing.
        /// </summary>
        private static string Format(string messageFormat, object[] messageFormatArgs)
        {
            try
            {
                return string.Format(messageFormat, messageFormatArgs);
            }
            catch (Exception)
            {
                return messageFormat;
            }
        }

        private void Send(string theLevel, string recipients, string message)
        {
            if (string.IsNullOrWhiteSpace(recipients))
                return;
            try
            {
                notifier.Send(smtpHost, fromAddress, recipients, "Form conversion " + theLevel, message);
            }
            catch (Exception)
            {
            }
        }
    }
}
