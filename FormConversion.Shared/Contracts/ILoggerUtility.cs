/*
 * The first six calls have the same shapes as INotificationUtility's Notify calls: a string.Format
 * pattern with params arguments, or an exception with an optional pattern. LogMessage takes a
 * pattern as well, and TabIn and TabOut take nothing.
 */
using System;

namespace FormConversion.Shared.Contracts
{
    /// <summary>
    /// The logger every part writes to.
    /// </summary>
    public interface ILoggerUtility
    {
        void LogInfo(string messageFormat, params object[] messageFormatArgs);
        void LogDebug(string messageFormat, params object[] messageFormatArgs);
        void LogError(string messageFormat, params object[] messageFormatArgs);
        void LogWarning(string messageFormat, params object[] messageFormatArgs);
        void LogException(Exception ex);
        void LogException(Exception ex, string messageFormat, params object[] messageFormatArgs);
        void LogMessage(string messageFormat, params object[] messageFormatArgs);
        void TabIn();
        void TabOut();
    }
}
