using System;

namespace FormConversion.Shared.Contracts
{
    /// <summary>
    /// Passes messages at or above the configured level on to their recipients.
    /// </summary>
    public interface INotificationUtility
    {
        void NotifyInfo(string messageFormat, params object[] messageFormatArgs);
        void NotifyDebug(string messageFormat, params object[] messageFormatArgs);
        void NotifyError(string messageFormat, params object[] messageFormatArgs);
        void NotifyWarning(string messageFormat, params object[] messageFormatArgs);
        void NotifyException(Exception ex);
        void NotifyException(Exception ex, string messageFormat, params object[] messageFormatArgs);
    }
}
