/*
 * Wraps an Ionic.Zip archive on disk as a read/write package store. A caller sets the path, and
 * optionally the password, then calls Open, which creates an empty archive if none exists and
 * loads it into the shared ZipArchive. Listing, extracting to memory, writing, checking and
 * clearing entries all work on that loaded archive, and the operations that change it save to disk
 * at once. Close saves and disposes the archive, while Dispose only disposes it. Open, Close and
 * the five entry operations log start and end messages to both the logger and the notifier, and on
 * failure report the exception to both before rethrowing it.
 */
using Ionic.Zip;
using FormConversion.Shared.Contracts;
using FormConversion.Shared.PackageFile;
using System;
using System.Collections.Generic;
using System.IO;

namespace FormConversion.Utility.PackageManager
{
    /// <summary>
    /// Holds one loaded archive at a time. The entry methods depend on the state Open sets up,
    /// which is the ZipArchive property.
    /// </summary>
    public class ZipPackage : IReadWritePackage
    {
        /// members
        private ILoggerUtility loggerUtility;
        private INotificationUtility notificationUtility;

        /// <summary>
        /// Defaults to empty, meaning no password. SetPackageFile resets it to empty, so a password
        /// must be assigned after the path is set.
        /// </summary>
        private string password = string.Empty;
        private string filePath = string.Empty;
        /// <summary>
        /// Set true only by a successful Open and false by Close. IsOpen reports it, but the entry
        /// methods test ZipArchive rather than this flag.
        /// </summary>
        private bool zipopen = false;
        /// <summary>
        /// Stays null until Open loads an archive. It is assigned through the ZipArchive property
        /// so that its setup runs.
        /// </summary>
        private ZipFile zipArchive = null;

        /// properties
        public string WorkingPath { get; set; }
        public ILoggerUtility LoggerUtility { get { return loggerUtility; } protected set { loggerUtility = value; } }
        public INotificationUtility NotificationUtility { get { return notificationUtility; } protected set { notificationUtility = value; } }

        public string FilePath { get { return filePath; } set { filePath = value; } }
        public string Password { get { return password; } set { password = value; } }

        /// <summary>
        /// Assigning disposes the archive held before, sets buffer sizes of 2,000,000 bytes and
        /// points the library's temporary files at WorkingPath, so WorkingPath should be set before
        /// Open. The new value is dereferenced, so it must not be null.
        /// </summary>
        protected ZipFile ZipArchive
        {
            get
            {
                return zipArchive;
            }
            set
            {
                // The old archive is disposed before the field changes, so it is released even
                // when the same path is opened again.
                if (ZipArchive != null)
                {
                    ZipArchive.Dispose();
                }

                zipArchive = value;

                // set zip file transfer performance properties
                zipArchive.BufferSize = 2000000;
                zipArchive.CodecBufferSize = 2000000;

                // set zip file temporary file folder
                zipArchive.TempFileFolder = WorkingPath;
                // This logging needs the logger and notifier given to the constructor to be
                // non-null, because the setter calls them directly.
                loggerUtility.LogDebug("Zip temp file path = {0}", zipArchive.TempFileFolder);
                notificationUtility.NotifyDebug("Zip temp file path = {0}", zipArchive.TempFileFolder);
            }
        }
        protected bool Zipopen { get { return zipopen; } set { zipopen = value; } }

        /// constructors
        public ZipPackage(ILoggerUtility logger, INotificationUtility notifier)
        {
            loggerUtility = logger;
            notificationUtility = notifier;
        }

        /// methods
        public virtual PackageFileType GetPackageType()
        {
            // A fixed type. Subclasses may override it to report another package format.
            return (PackageFileType.zipxml);
        }

        public bool IsOpen()
        {
            return zipopen;
        }

        /// <summary>
        /// Only records the path and clears the password. The archive on disk is not touched until
        /// Open runs.
        /// </summary>
        public virtual void SetPackageFile(string strPath)
        {
            this.FilePath = strPath;
            this.Password = string.Empty;
        }

        public virtual string GetPackageFile()
        {
            return this.FilePath;
        }

        /// <summary>
        /// Returns false without error when FilePath is blank or whitespace, and true once the
        /// archive is loaded. Any failure is logged and rethrown rather than returned as false.
        /// </summary>
        public virtual bool Open()
        {
            bool r = false;

            loggerUtility.LogInfo("Starting ZipPackage.Open()");
            notificationUtility.NotifyInfo("Starting ZipPackage.Open()");

            try
            {
                if (FilePath.Trim().Length > 0)
                {
                    // create the target file first if it does not exist, with password when one is set
                    if (!File.Exists(FilePath))
                    {
                        // Creating and saving an empty archive first means the Read below finds a
                        // file, so Open both creates new packages and opens existing ones. For
                        // example, a missing "out.zip" is written empty and then read back.
                        ZipFile emptyArchive = new ZipFile(FilePath);
                        if (Password.Trim().Length > 0)
                        {
                            emptyArchive.Password = Password;
                        }
                        else
                        {
                            emptyArchive.Password = null;
                        }
                        emptyArchive.Save();
                    }

                    if (File.Exists(FilePath))
                    {
                        ZipArchive = ZipFile.Read(FilePath);
                        // A blank or whitespace-only password counts as none and is set to null.
                        // Otherwise the archive's Password is used for entries added afterwards
                        // and for extraction.
                        if (Password.Trim().Length > 0)
                        {
                            ZipArchive.Password = Password;
                        }
                        else
                        {
                            ZipArchive.Password = null;
                        }
                        zipopen = true;
                        r = true;
                    }
                }
            }
            catch (Exception ex)
            {
                loggerUtility.LogException(ex);
                notificationUtility.NotifyException(ex);
                // Rethrowing with a bare throw keeps the original stack trace for the caller.
                throw;
            }

            loggerUtility.LogDebug("Status = {0}", r);
            notificationUtility.NotifyDebug("Status = {0}", r);

            loggerUtility.LogInfo("Ending ZipPackage.Open()");
            notificationUtility.NotifyInfo("Ending ZipPackage.Open()");

            return r;
        }

        /// <summary>
        /// Saves pending changes before disposing. The open flag is cleared even when no archive
        /// was loaded.
        /// </summary>
        public virtual void Close()
        {
            loggerUtility.LogInfo("Starting ZipPackage.Close()");
            notificationUtility.NotifyInfo("Starting ZipPackage.Close()");

            try
            {
                // close
                if (ZipArchive != null)
                {
                    ZipArchive.Save();
                    ZipArchive.Dispose();
                }
                zipopen = false;
            }
            catch (Exception ex)
            {
                loggerUtility.LogException(ex, "ZipPackage.Close()");
                notificationUtility.NotifyException(ex, "ZipPackage.Close()");
                throw;
            }

            loggerUtility.LogInfo("Ending ZipPackage.Close()");
            notificationUtility.NotifyInfo("Ending ZipPackage.Close()");
        }

        /// <summary>
        /// Names come back lowercased and trimmed, so they can differ from an entry's stored casing
        /// when passed back to GetFile or FileExists.
        /// </summary>
        public virtual List<string> GetFileList(IFormFileEntry formEntry)
        {
            System.Collections.Generic.List<string> r = new System.Collections.Generic.List<string>();

            loggerUtility.LogInfo("Starting ZipPackage.GetFileList()");
            notificationUtility.NotifyInfo("Starting ZipPackage.GetFileList()");

            try
            {
                if (ZipArchive != null)
                {
                    foreach (ZipEntry e in ZipArchive.Entries)
                    {
                        r.Add(e.FileName.ToLower().Trim());
                    }
                }
                else
                {
                    loggerUtility.LogError("Error : 'ZipArhive' member variable not set.");
                    notificationUtility.NotifyError("Error : 'ZipArhive' member variable not set.");
                    // The handler below catches this exception, so a missing archive is reported
                    // twice, first as an error and then as an exception, before it reaches the
                    // caller.
                    throw new System.NullReferenceException("Package not specified.");
                }
            }
            catch (Exception ex)
            {
                loggerUtility.LogException(ex);
                notificationUtility.NotifyException(ex);
                throw;
            }

            loggerUtility.LogDebug("FileList = " + string.Join(", ", r.ToArray()));
            notificationUtility.NotifyDebug("FileList = " + string.Join(", ", r.ToArray()));

            loggerUtility.LogInfo("Ending ZipPackage.GetFileList()");
            notificationUtility.NotifyInfo("Ending ZipPackage.GetFileList()");

            return r;
        }
        /// <summary>
        /// Returns null when no entry has that name, rather than throwing.
        /// </summary>
        public virtual MemoryStream GetFile(string filename, IFormFileEntry formEntry)
        {
            loggerUtility.LogInfo("Starting ZipPackage.GetFile()");
            notificationUtility.NotifyInfo("Starting ZipPackage.GetFile()");

            loggerUtility.LogDebug("Filename = {0}", filename);
            notificationUtility.NotifyDebug("Filename = {0}", filename);

            MemoryStream r = null;

            try
            {
                if (ZipArchive != null)
                {
                    if (ZipArchive.ContainsEntry(filename))
                    {
                        r = new MemoryStream();
                        // Extract writes into the stream and leaves its position at the end. A
                        // caller reading the result must seek back to zero first.
                        ZipArchive[filename].Extract(r);
                        loggerUtility.LogDebug("MemoryStream Length = {0}", r.Length);
                        notificationUtility.NotifyDebug("MemoryStream Length = {0}", r.Length);
                    }
                }
                else
                {
                    loggerUtility.LogError("Error : 'ZipArhive' member variable not set.");
                    notificationUtility.NotifyError("Error : 'ZipArhive' member variable not set.");
                    throw new System.NullReferenceException("Package not specified.");
                }
            }
            catch (Exception ex)
            {
                loggerUtility.LogException(ex, "ZipPackage.GetFile()");
                notificationUtility.NotifyException(ex, "ZipPackage.GetFile()");
                throw;
            }

            loggerUtility.LogInfo("Ending ZipPackage.GetFile()");
            notificationUtility.NotifyInfo("Ending ZipPackage.GetFile()");

            return r;
        }
        /// <summary>
        /// Returns false and changes nothing when stream is null. Otherwise it writes the entry,
        /// saves the archive to disk and returns true.
        /// </summary>
        public virtual bool PutFile(string filename, MemoryStream stream, IFormFileEntry entry)
        {
            bool r = false;

            loggerUtility.LogInfo("Starting ZipPackage.PutFile()");
            notificationUtility.NotifyInfo("Starting ZipPackage.PutFile()");

            loggerUtility.LogDebug("Filename: {0}", filename);
            notificationUtility.NotifyDebug("Filename: {0}", filename);

            try
            {
                if (ZipArchive != null)
                {
                    if (stream != null)
                    {
                        // set stream position
                        stream.Seek(0, SeekOrigin.Begin);

                        // get byte array
                        byte[] barray = stream.ToArray();

                        #region use Update
                        // An existing entry of the same name is removed and saved first, because
                        // AddEntry does not accept a duplicate name. Replacing an entry therefore
                        // rewrites the archive file twice.
                        if (ZipArchive.ContainsEntry(filename))
                        {
                            ZipArchive.RemoveEntry(filename);
                            ZipArchive.Save();
                        }

                        ZipArchive.AddEntry(filename, barray);
                        // Saving after each add puts every PutFile change on disk at once, at the
                        // cost of rewriting the whole archive per file.
                        ZipArchive.Save();
                        r = true;
                        #endregion
                    }
                }
                else
                {
                    loggerUtility.LogError("Error : 'ZipArchive' member variable not set.");
                    notificationUtility.NotifyError("Error : 'ZipArchive' member variable not set.");
                    throw new System.NullReferenceException("Package not specified.");
                }
            }
            catch (Exception ex)
            {
                loggerUtility.LogException(ex);
                notificationUtility.NotifyException(ex);
                throw;
            }

            loggerUtility.LogDebug("Status = {0}", r);
            notificationUtility.NotifyDebug("Status = {0}", r);

            loggerUtility.LogInfo("Ending ZipPackage.PutFile()");
            notificationUtility.NotifyInfo("Ending ZipPackage.PutFile()");

            return r;
        }

        /// <summary>
        /// Checks only the names in the loaded archive, and throws if Open has not loaded one.
        /// </summary>
        public virtual bool FileExists(string filename, IFormFileEntry formEntry)
        {
            loggerUtility.LogInfo("Starting ZipPackage.FileExists()");
            notificationUtility.NotifyInfo("Starting ZipPackage.FileExists()");

            bool r = false;

            try
            {
                if (ZipArchive != null)
                {
                    r = ZipArchive.ContainsEntry(filename);
                }
                else
                {
                    loggerUtility.LogError("Error : 'ZipArchive' member variable not set.");
                    notificationUtility.NotifyError("Error : 'ZipArchive' member variable not set.");
                    throw new System.NullReferenceException("Package not specified.");
                }
            }
            catch (Exception ex)
            {
                loggerUtility.LogException(ex);
                notificationUtility.NotifyException(ex);
                throw;
            }


            loggerUtility.LogInfo("Ending ZipPackage.FileExists()");
            notificationUtility.NotifyInfo("Ending ZipPackage.FileExists()");

            return r;
        }

        /// <summary>
        /// Unlike the other entry methods, does nothing and throws nothing when no archive is
        /// loaded. It also skips the save when the archive already has no entries.
        /// </summary>
        public void Clear(IFormFileEntry formEntry)
        {
            loggerUtility.LogInfo("Starting ZipPackage.Clear()");
            notificationUtility.NotifyInfo("Starting ZipPackage.Clear()");

            try
            {
                if (ZipArchive != null)
                {
                    if (ZipArchive.Count > 0)
                    {
                        // Entries matched by the "*.*" selection are removed together, then the
                        // archive is saved once.
                        ICollection<ZipEntry> entries = ZipArchive.SelectEntries("*.*");
                        ZipArchive.RemoveEntries(entries);
                        ZipArchive.Save();
                    }
                }
            }
            catch (Exception ex)
            {
                loggerUtility.LogException(ex);
                notificationUtility.NotifyException(ex);
                throw;
            }

            loggerUtility.LogInfo("Ending ZipPackage.Clear()");
            notificationUtility.NotifyInfo("Ending ZipPackage.Clear()");
        }

        #region IDispose pattern implementation
        /// <summary>
        /// Releases the archive without saving, so Close must come first for changes to be kept.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Nothing happens when disposing is false. Only the managed archive is released.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing && zipArchive != null)
            {
                zipArchive.Dispose();
            }
        }
        #endregion

    }
}
