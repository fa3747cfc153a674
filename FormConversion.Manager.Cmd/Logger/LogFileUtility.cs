/*
 * Writes a plain-text log, one line per call. Each public Log method hands off to a private helper
 * for its level, and that helper checks the matching Is...Enabled property, prefixes the
 * indentation and passes the text to SaveMessage. MESSAGE lines skip both the level check and the
 * indentation. The level and tab level are instance state read on every call and changed by
 * SetLevel, TabIn and TabOut. A caller sets the file name and then calls Reset to create the file,
 * since SaveMessage appends only to a file that already exists. Each write opens and closes the
 * file, so no handle is held between calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using FormConversion.Manager.Cmd.Contracts;

namespace FormConversion.Manager.Cmd.Logger
{
    /// <summary>
    /// Appends comma-separated lines of time, level and message to a text file. Messages below the
    /// current level are dropped, and nested scopes are indented by two spaces per tab level.
    /// </summary>
    public class LogFileUtility : ILogFileUtility
    {
        /// <summary>
        /// The constructor's default is a bare name, so it resolves against the process's current
        /// directory until SetLogFileName changes it.
        /// </summary>
        private string logFileName;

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

        /// <summary>
        /// Starts at All, so every message is written until SetLevel lowers it.
        /// </summary>
        private Level level;
        /// <summary>
        /// Counts nested TabIn calls; with a value of 3, each leveled line starts with six spaces.
        /// </summary>
        private int tabLevel;

        public LogFileUtility()
        {
            logFileName = "FormConversion.Manager.Cmd.Logger.LogFile.txt";
            // No file is created here, so logging stays silent until Reset runs.
            level = Level.All;
        }

        /// <summary>
        /// Matching ignores case. An unrecognised name leaves the current level unchanged, and a
        /// null argument throws.
        /// </summary>
        public void SetLevel(string newLevel)
        {
            switch (newLevel.ToUpper())
            {
                case "ALL":
                    level = Level.All;
                    break;
                case "DEBUG":
                    level = Level.Debug;
                    break;
                case "INFO":
                    level = Level.Info;
                    break;
                case "WARN":
                    level = Level.Warn;
                    break;
                case "ERROR":
                    level = Level.Error;
                    break;
                case "OFF":
                    level = Level.Off;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Creates the parent folder when one is given. A bare file name needs no folder.
        /// </summary>
        public void SetLogFileName(string path)
        {
            logFileName = path;
            // For a bare name such as "run.txt" the folder is empty and nothing is created; for
            // "logs/run.txt" the "logs" folder is created, nested folders included.
            var folderName = Path.GetDirectoryName(logFileName);

            // IsNullOrWhiteSpace also covers the null that GetDirectoryName returns for a root
            // path or a null argument.
            if (string.IsNullOrWhiteSpace(folderName))
                return;
            if (!Directory.Exists(folderName))
                Directory.CreateDirectory(folderName);
        }

        public string GetLogFileName()
        {
            return logFileName;
        }

        /// <summary>
        /// Starts a new file holding only the header line. Any failure is silently ignored, and
        /// writing stops if the file never gets created.
        /// </summary>
        public void Reset()
        {
            try
            {
                // A null name throws on Trim; the empty catch swallows it and no file is created.
                if (logFileName.Trim().Length > 0)
                {
                    // Deleting first lets the appending writer below create a new, empty file, so
                    // earlier entries are discarded.
                    if (File.Exists(logFileName))
                        File.Delete(logFileName);

                    using (var mWrite = new StreamWriter(logFileName, true))
                    {
                        // The header is not in the time,level,message form and carries only the
                        // short time, with no date.
                        mWrite.WriteLine($@"Superform Conversion Test Log Started at {DateTime.Now.ToShortTimeString()}");
                        mWrite.Flush();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public void TabIn()
        {
            // There is no upper bound; every increment adds two spaces to each later leveled line
            // until a matching TabOut.
            tabLevel++;
        }

        public void TabOut()
        {
            tabLevel--;
            // The tab level never goes below zero, so extra TabOut calls are harmless.
            if (tabLevel < 0) tabLevel = 0;
        }

        public void LogError(string messageFormat, params object[] messageFormatArgs)
        {
            // The format and arguments go to the leveled Error helper, so a call without arguments
            // is written verbatim and braces in it cause no error.
            Error(messageFormat, messageFormatArgs);
        }

        /// <summary>
        /// The metadata is accepted so the interface can be satisfied, but it is ignored in every
        /// overload.
        /// </summary>
        public void LogError(IDictionary<string, string> metadata, string messageFormat, params object[] messageFormatArgs)
        {
            Error(messageFormat, messageFormatArgs);
        }

        public void LogException(Exception ex)
        {
            // Only the exception message is written, after a fixed prefix; the stack trace, type
            // and inner exceptions are not.
            Error(ex);
        }

        public void LogException(IDictionary<string, string> metadata, Exception ex)
        {
            Error(ex);
        }

        public void LogException(Exception ex, string messageFormat, params object[] messageFormatArgs)
        {
            // The message is formatted before the level is checked, and unlike Message a bad
            // format string here is not caught, so the FormatException reaches the caller even
            // when errors are disabled.
            Error(string.Format(messageFormat, messageFormatArgs), ex);
        }

        public void LogException(IDictionary<string, string> metadata, Exception ex, string messageFormat,
            params object[] messageFormatArgs)
        {
            Error(string.Format(messageFormat, messageFormatArgs), ex);
        }

        public void LogInfo(string messageFormat, params object[] messageFormatArgs)
        {
            Info(messageFormat, messageFormatArgs);
        }

        public void LogInfo(IDictionary<string, string> metadata, string messageFormat, params object[] messageFormatArgs)
        {
            Info(messageFormat, messageFormatArgs);
        }

        public void LogWarning(string messageFormat, params object[] messageFormatArgs)
        {
            Warning(messageFormat, messageFormatArgs);
        }

        public void LogWarning(IDictionary<string, string> metadata, string messageFormat,
            params object[] messageFormatArgs)
        {
            Warning(messageFormat, messageFormatArgs);
        }

        public void LogDebug(string messageFormat, params object[] messageFormatArgs)
        {
            // Written only when the level is Debug or All.
            Debug(messageFormat, messageFormatArgs);
        }

        public void LogMessage(string messageFormat, params object[] messageFormatArgs)
        {
            // Written regardless of the level, without indentation.
            Message(messageFormat, messageFormatArgs);
        }

        /// <summary>
        /// Nothing is written unless the file already exists. Reset must create it first, or
        /// logging does nothing.
        /// </summary>
        private void SaveMessage(string theLevel, string message)
        {
            if (!string.IsNullOrWhiteSpace(logFileName) && File.Exists(logFileName))
                using (var mWrite = new StreamWriter(logFileName, true))
                {
                    // Fields are joined by bare commas with no quoting, so a message such as "a,
                    // b" adds an extra field; the time uses the current culture's default date
                    // format.
                    mWrite.WriteLine("{0},{1},{2}", DateTime.Now, theLevel, message);
                    mWrite.Flush();
                    mWrite.Close();
                }
        }

        /// <summary>
        /// MESSAGE lines ignore the level setting, so they are written even when the level is Off.
        /// Format errors go to the console instead of throwing.
        /// </summary>
        private void Message(string messageFormat, params object[] messageFormatArgs)
        {
            try
            {
                // Unlike the leveled helpers, Format runs even with no arguments, so a text such
                // as "x {y}" throws and goes to the console rather than the file.
                SaveMessage("MESSAGE", string.Format(messageFormat, messageFormatArgs));
            }
            catch (Exception exp)
            {
                Console.WriteLine(exp);
            }
        }

        private void Error(Exception ex)
        {
            var theTab = string.Empty;
            // The indentation is built before the level check, two spaces per tab level, so a tab
            // level of 2 gives four spaces.
            for (var i = 1; i <= tabLevel; i++)
                theTab += "  ";
            if (IsErrorEnabled)
            {
                var message = theTab + "General exception encountered. ";
                message += ex.Message;
                SaveMessage("ERROR", message);
            }
        }

        private void Error(string message, Exception ex)
        {
            var theTab = string.Empty;
            for (var i = 1; i <= tabLevel; i++)
                theTab += "  ";
            if (IsErrorEnabled)
            {
                // The caller's text and the exception message are joined by one space, for example
                // "Run() Access denied."
                var aMessage = theTab + message + " ";
                aMessage += ex.Message;
                SaveMessage("ERROR", aMessage);
            }
        }

        private void Error(string message, params object[] messageArgs)
        {
            var theTab = string.Empty;
            for (var i = 1; i <= tabLevel; i++)
                theTab += "  ";
            if (IsErrorEnabled)
            {
                // A message without arguments is written as it is, braces and all.
                message = theTab + (messageArgs.Length > 0 ? string.Format(message, messageArgs) : message);
                SaveMessage("ERROR", message);
            }
        }

        private void Warning(string message, params object[] messageArgs)
        {
            var theTab = string.Empty;
            for (var i = 1; i <= tabLevel; i++)
                theTab += "  ";
            if (IsWarnEnabled)
            {
                // Formatting happens only after the level check passes, so a disabled warning
                // never formats its arguments.
                message = theTab + (messageArgs.Length > 0 ? string.Format(message, messageArgs) : message);
                SaveMessage("WARNING", message);
            }
        }

        private void Info(string message, params object[] messageArgs)
        {
            var theTab = string.Empty;
            for (var i = 1; i <= tabLevel; i++)
                theTab += "  ";
            if (IsInfoEnabled)
            {
                message = theTab + (messageArgs.Length > 0 ? string.Format(message, messageArgs) : message);
                SaveMessage("INFO", message);
            }
        }

        private void Debug(string message, params object[] messageArgs)
        {
            var theTab = string.Empty;
            for (var i = 1; i <= tabLevel; i++)
                theTab += "  ";
            if (IsDebugEnabled)
            {
                message = theTab + (messageArgs.Length > 0 ? string.Format(message, messageArgs) : message);
                SaveMessage("DEBUG", message);
            }
        }

        /// <summary>
        /// Each of these properties is a switch rather than an ordered comparison; with the level
        /// at Warn, errors and warnings are enabled while info and debug are not.
        /// </summary>
        private bool IsDebugEnabled
        {
            get
            {
                var mResult = false;
                switch (level)
                {
                    case Level.Debug:
                    case Level.All:
                        mResult = true;
                        break;
                    case Level.Off:
                        break;
                    case Level.Error:
                        break;
                    case Level.Warn:
                        break;
                    case Level.Info:
                        break;
                }
                return mResult;
            }
        }

        /// <summary>
        /// Off is the only level that turns errors off.
        /// </summary>
        private bool IsErrorEnabled
        {
            get
            {
                var mResult = false;
                switch (level)
                {
                    case Level.Error:
                    case Level.Warn:
                    case Level.Info:
                    case Level.Debug:
                    case Level.All:
                        mResult = true;
                        break;
                    case Level.Off:
                        mResult = false;
                        break;
                }
                return mResult;
            }
        }

        private bool IsWarnEnabled
        {
            get
            {
                var mResult = false;
                switch (level)
                {
                    case Level.Warn:
                    case Level.Info:
                    case Level.Debug:
                    case Level.All:
                        mResult = true;
                        break;
                    case Level.Off:
                        break;
                    case Level.Error:
                        break;
                }
                return mResult;
            }
        }

        /// <summary>
        /// Enabled at Info, Debug and All.
        /// </summary>
        private bool IsInfoEnabled
        {
            get
            {
                var mResult = false;
                switch (level)
                {
                    case Level.Info:
                    case Level.Debug:
                    case Level.All:
                        mResult = true;
                        break;
                    case Level.Off:
                        break;
                    case Level.Error:
                        break;
                    case Level.Warn:
                        break;
                }
                return mResult;
            }
        }
    }
}
