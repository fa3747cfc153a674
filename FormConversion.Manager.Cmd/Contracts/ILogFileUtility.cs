/*
 * Extends the logger contract with log-file controls and formatted logging at error, exception,
 * info, warning, debug and plain-message level. Several overloads also take a string-to-string
 * metadata dictionary.
 */
using System;
using System.Collections.Generic;
using FormConversion.Shared.Contracts;

namespace FormConversion.Manager.Cmd.Contracts
{
    public interface ILogFileUtility : ILoggerUtility
    {
        void SetLevel(string level);
        /// <summary>
        /// The setter takes a path, while GetLogFileName returns the value as a string.
        /// </summary>
        void SetLogFileName(string path);
        string GetLogFileName();
        void Reset();
        void TabIn();
        void TabOut();
        
        /// <summary>
        /// messageFormat uses composite-format placeholders filled from messageFormatArgs, as in
        /// string.Format. For example, "{1} - '{0}'" with ("x", 7) yields "7 - 'x'".
        /// </summary>
        void LogError(string messageFormat, params object[] messageFormatArgs);
        void LogError(IDictionary<string, string> metadata, string messageFormat, params object[] messageFormatArgs);
        /// <summary>
        /// The exception overloads either log the exception alone or add a formatted message and
        /// metadata.
        /// </summary>
        void LogException(Exception ex);
        void LogException(IDictionary<string, string> metadata, Exception ex);
        void LogException(Exception ex, string messageFormat, params object[] messageFormatArgs);
        void LogException(IDictionary<string, string> metadata, Exception ex, string messageFormat, params object[] messageFormatArgs);
        void LogInfo(string messageFormat, params object[] messageFormatArgs);
        void LogInfo(IDictionary<string, string> metadata, string messageFormat, params object[] messageFormatArgs);
        void LogWarning(string messageFormat, params object[] messageFormatArgs);
        void LogWarning(IDictionary<string, string> metadata, string messageFormat, params object[] messageFormatArgs);
        void LogDebug(string messageFormat, params object[] messageFormatArgs);
        void LogMessage(string messageFormat, params object[] messageFormatArgs);
    }
}
