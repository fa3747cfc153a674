using System;
using System.IO;
using FormConversion.Manager.Cmd.Logger;
using FormConversion.Shared.Contracts;

// The converter's classes log through static loggers that the last ScriptConverter built sets,
// so classes running at once would write into one another's temporary folders.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace FormConversion.Tests
{
    /// <summary>
    /// A fresh folder for one test, removed afterwards.
    /// </summary>
    public sealed class TempFolder : IDisposable
    {
        public string Path { get; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "fc-test-" + Guid.NewGuid().ToString("N"));

        public TempFolder() { Directory.CreateDirectory(Path); }

        public string File(string name) { return System.IO.Path.Combine(Path, name); }

        public void Dispose()
        {
            if (Directory.Exists(Path)) Directory.Delete(Path, true);
        }
    }

    /// <summary>
    /// Notifications that go nowhere, for the classes that demand a notifier.
    /// </summary>
    public sealed class NoNotification : INotificationUtility
    {
        public void NotifyInfo(string messageFormat, params object[] messageFormatArgs) { }
        public void NotifyDebug(string messageFormat, params object[] messageFormatArgs) { }
        public void NotifyError(string messageFormat, params object[] messageFormatArgs) { }
        public void NotifyWarning(string messageFormat, params object[] messageFormatArgs) { }
        public void NotifyException(Exception ex) { }
        public void NotifyException(Exception ex, string messageFormat, params object[] messageFormatArgs) { }
    }

    public static class Loggers
    {
        public static LogFileUtility InFolder(TempFolder folder, string level = "ALL")
        {
            var logger = new LogFileUtility();
            logger.SetLogFileName(folder.File("ErrorLog.txt"));
            logger.SetLevel(level);
            logger.Reset();
            return logger;
        }
    }
}
