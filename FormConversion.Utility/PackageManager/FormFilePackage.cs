/*
 * Reads form files out of a password-protected zip archive as a read-only package that reports the
 * hps type. Open loads the archive at the inherited FilePath into ZipArchive and marks the package
 * open, replacing any archive already open. GetFile then extracts a named entry into memory, so
 * Open must succeed first. Each public method logs and notifies its start, key values and end
 * through the logger and notifier handed to the base class.
 */
using System.IO;

using Ionic.Zip;

using FormConversion.Shared.Contracts;
using FormConversion.Shared.PackageFile;

namespace FormConversion.Utility.PackageManager
{
    public class FormFilePackage : ZipPackage, IReadOnlyPackage
    {
        public FormFilePackage(ILoggerUtility logger, INotificationUtility notifier) : base(logger, notifier) 
        { 

        }

        public override PackageFileType GetPackageType()
        {
            return PackageFileType.hps;
        }

        public override bool Open()
        {
            bool result = false;
            LoggerUtility.LogInfo("Starting FormFilePackage.Open()");
            NotificationUtility.NotifyInfo("Starting FormFilePackage.Open()");

            // Calling Open again closes the current archive before ZipArchive is reassigned.
            if (IsOpen())
            {
                Close();
            }

            // A missing file returns false with nothing loaded, and any archive that was open has
            // already been closed above.
            if (File.Exists(FilePath))
            {
                LoggerUtility.LogDebug("Package file exists.");
                NotificationUtility.NotifyDebug("Package file exists.");
                ZipArchive = Ionic.Zip.ZipFile.Read(FilePath);
                ZipArchive.Password = "<zip-password>";
                Zipopen = true;
                result = true;

            }
            LoggerUtility.LogDebug("Result = {0}", result);
            NotificationUtility.NotifyDebug("Result = {0}", result);
            LoggerUtility.LogInfo("Ending FormFilePackage.Open()");
            NotificationUtility.NotifyInfo("Ending FormFilePackage.Open()");

            return result;
        }

        public override System.IO.MemoryStream GetFile(string filename, IFormFileEntry formEntry)
        {
            MemoryStream result = null;
            LoggerUtility.LogInfo("Starting FormFilePackage.GetFile()");
            NotificationUtility.NotifyInfo("Starting FormFilePackage.GetFile()");
            LoggerUtility.LogDebug("Filename = {0}", filename);
            NotificationUtility.NotifyDebug("Filename = {0}", filename);
            // Without an opened archive or a matching entry the method returns null instead of
            // throwing.
            if (ZipArchive != null && ZipArchive.ContainsEntry(filename))
            {
                result = new System.IO.MemoryStream();
                ZipArchive[filename].Extract(result);
            }
            // -1 marks a null result in the log, as distinct from an extracted entry of length 0.
            LoggerUtility.LogDebug("MemoryStream Length = {0}", result == null ? -1 : result.Length);
            NotificationUtility.NotifyDebug("MemoryStream Length = {0}", result == null ? -1 : result.Length);
            LoggerUtility.LogInfo("Ending FormFilePackage.GetFile()");
            NotificationUtility.NotifyInfo("Ending FormFilePackage.GetFile()");
            return result;
        }

    }
}
