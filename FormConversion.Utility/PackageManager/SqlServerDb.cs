/*
 * Stores and reads conversion output files as rows of the ConversionResults table, keyed by
 * id_number and FileName, over one SqlConnection queried through Dapper. Open builds the
 * connection from the SuperformDb connection string, and it must succeed before any data method
 * does anything. Each data method checks IsOpen and, when the connection is closed, returns an
 * empty list, null or false, or does nothing. GetFileList, GetFile and PutFile retry on SQL Server
 * deadlocks, pausing one second between attempts. Each public data method logs and notifies its
 * start and end, and logs, notifies and rethrows any exception.
 */
using Dapper;
using FormConversion.Shared.Contracts;
using FormConversion.Shared.PackageFile;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Threading;

namespace FormConversion.Utility.PackageManager
{
    public class SqlServerDb : IReadWritePackage
    {
        /// <summary>
        /// Attempts allowed for each retrying operation: each deadlock uses one, so there are at
        /// most five tries and about five seconds of waiting before the loop gives up.
        /// </summary>
        private const int SqlDeadlockMaximumRetries = 5;
        private ILoggerUtility loggerUtility;
        private INotificationUtility notificationUtility;
        /// <summary>
        /// The single shared connection, which is null until Open and again after Close; its State
        /// is what IsOpen reports.
        /// </summary>
        private IDbConnection db;
        /// <summary>
        /// Holds only the name part of the path given to SetPackageFile, without its directories.
        /// </summary>
        private string packageFile = string.Empty;
        private string connectionString = string.Empty;
        /// <summary>
        /// Passed as commandTimeout to every query and command here, so a statement may run for up
        /// to four minutes before it fails with a timeout.
        /// </summary>
        private int databaseTimeout = 240; // In seconds

        // C'tor(s)
        public SqlServerDb(ILoggerUtility logger, INotificationUtility notifier)
        {
            this.loggerUtility = logger;
            this.notificationUtility = notifier;
        }

        // Destructor
        ~SqlServerDb()
        {
            // Finalizer calls Dispose(false)
            Dispose(false);
        }

        // IPackage implementations.
        public string WorkingPath
        {
            get; set;
        }

        /// <summary>
        /// Releases the connection through Dispose(true); unlike Close, it does not set the
        /// connection field back to null.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // Take object off finalization queue and prevent finalization code for this
            // object from executing a second time.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// False both before Open has created a connection and when a connection exists but is not
        /// in the Open state.
        /// </summary>
        public bool IsOpen()
        {
            bool r = false; // default

            if (this.db != null)
            {
                r = (this.db.State == ConnectionState.Open);
            }
            return (r);
        }

        /// <summary>
        /// A blank or whitespace-only name leaves the stored name unchanged, and a null name throws
        /// on Trim. Otherwise only the file name is kept, so work\out\pkg.xml is stored as pkg.xml.
        /// </summary>
        public void SetPackageFile(string fileName)
        {
            if (fileName.Trim().Length > 0)
            {
                this.packageFile = Path.GetFileName(fileName);
            }
        }

        public PackageFileType GetPackageType()
        {
            return PackageFileType.dbxml;
        }

        public string GetPackageFile()
        {
            return (this.packageFile);
        }

        /// <summary>
        /// Returns true only when the connection reaches the Open state. Every failure, including a
        /// state other than Open after the call, is logged, notified and rethrown rather than
        /// returned as false.
        /// </summary>
        public bool Open()
        {
            bool r = false; // default

            this.loggerUtility.LogInfo("Starting SQLServerDB.Open()");
            this.notificationUtility.NotifyInfo("Starting SQLServerDB.Open()");

            try
            {
                // The connection string is read from configuration only when no connection exists,
                // which is the first Open or the first Open after Close. A missing SuperformDb
                // entry makes the indexer return null, so reading ConnectionString throws. Calling
                // Open again while already open reaches SqlConnection.Open on an open connection,
                // which throws InvalidOperationException.
                if (this.db == null)
                {
                    this.connectionString = ConfigurationManager.ConnectionStrings["SuperformDb"].ConnectionString;
                    this.db = new SqlConnection(this.connectionString);
                }

                if (this.db != null)
                {
                    this.db.Open();
                    if (this.db.State == ConnectionState.Open)
                    {
                        r = true; // success
                    }
                    else
                    {
                        throw new Exception("SQLServerDB.Open() - Failed to open database.");
                    }
                }
            }
            catch(Exception ex)
            {
                this.loggerUtility.LogException(ex, "SQLServerDB.Open()");
                this.notificationUtility.NotifyException(ex, "SQLServerDB.Open()");
                throw;
            }

            this.loggerUtility.LogInfo("Ending SQLServerDB.Open()");
            this.notificationUtility.NotifyInfo("Ending SQLServerDB.Open()");

            return (r);
        }

        /// <summary>
        /// Closes, disposes and forgets the connection, so a later Open reads the configuration
        /// again and builds a new connection.
        /// </summary>
        public void Close()
        {
            this.Reset();  // Sets default state.
        }

        /// <summary>
        /// Returns the names stored for the entry's id_number in name order, lower-cased and
        /// trimmed. A null entry or an id_number of zero or less throws. A closed connection, or
        /// five deadlocks in a row, yields an empty list without an exception.
        /// </summary>
        public List<string> GetFileList(IFormFileEntry formEntry)
        {
            List<string> r = new List<string>(); // Fail

            this.loggerUtility.LogInfo("Starting SQLServerDB.GetFileList()");
            this.notificationUtility.NotifyInfo("Starting SQLServerDB.GetFileList()");

            try
            {
                if (formEntry != null && formEntry.Id_Number > 0)
                {
                    int retry = 0;
                    while (retry < SqlDeadlockMaximumRetries)
                    {
                        try
                        {
                            // The open check sits inside the retry loop, so a closed connection
                            // ends the loop on the first pass through the else branch.
                            if (this.IsOpen())
                            {
                                var sql = "SELECT [FileName] FROM [ConversionResults] WHERE [id_number] = @IdNumber ORDER BY [FileName];";
                                var list = db.Query<string>(sql, new { IdNumber = formEntry.Id_Number }, commandTimeout: databaseTimeout, commandType: CommandType.Text).ToList();

                                foreach (var element in list)
                                {
                                    r.Add(element.ToLower().Trim()); // Force lower case; file names have a tendency to mismatch case.
                                }
                                break;
                            }
                            else
                            {
                                break;
                            }
                        }
                        catch(SqlException sqlex)
                        {
                            // 1205 is the error SQL Server raises when it picks this command as a
                            // deadlock victim. Only that number is retried; any other SqlException
                            // leaves the loop and reaches the outer handler.
                            if(sqlex.Number == 1205)
                            {
                                retry++;
                                this.loggerUtility.LogException(sqlex, string.Format("SQLServerDB.GetFileList() : Deadlock Exception #{0}", retry));
                                Thread.Sleep(1000);
                            }
                            else
                            {
                                throw;
                            }
                        }
                    }
                }
                else
                {
                    // The error is logged here and, once thrown, logged a second time by the outer
                    // catch, which also sends the notification.
                    this.loggerUtility.LogError("SQLServerDB.GetFileList() - FormEntry is null or no id_number specified.");
                    throw new Exception("SQLServerDB.GetFileList() - FormEntry is null or no id_number specified.");
                }
            }
            catch (Exception ex)
            {
                this.loggerUtility.LogException(ex, string.Format("SQLServerDB.GetFileList() - FormId: {0}", formEntry?.Id_Number));
                this.notificationUtility.NotifyException(ex, string.Format("SQLServerDB.GetFileList() - FormId: {0}", formEntry?.Id_Number));
                throw;
            }

            this.loggerUtility.LogInfo("Ending SQLServerDB.GetFileList()");
            this.notificationUtility.NotifyInfo("Ending SQLServerDB.GetFileList()");

            return (r);
        }

        /// <summary>
        /// Returns the stored content as a new MemoryStream positioned at its start. It returns
        /// null when the connection is closed, when zero rows or more than one row match the
        /// id_number and name, or when five deadlocks in a row use up the retries.
        /// </summary>
        public MemoryStream GetFile(string filename, IFormFileEntry entry)
        {
            MemoryStream r = null; // Fail

            this.loggerUtility.LogInfo("Starting SQLServerDB.GetFile()");
            this.notificationUtility.NotifyInfo("Starting SQLServerDB.GetFile()");

            try
            {
                if (this.IsOpen())
                {
                    int retry = 0;
                    while (retry < SqlDeadlockMaximumRetries)
                    {
                        try
                        {
                            var sql = "SELECT * FROM [ConversionResults] WHERE [id_number] = @IdNumber AND [FileName] = @FileName";
                            // SELECT * yields dynamic rows, so FileContent is read by column name
                            // and cast to byte[] below.
                            var list = db.Query(sql, new { IdNumber = entry.Id_Number, FileName = filename }, commandTimeout: databaseTimeout, commandType: CommandType.Text).ToList();

                            // Exactly one match is required, so two rows sharing the same
                            // id_number and FileName return nothing.
                            if (list.Count() == 1)
                            {
                                // A MemoryStream built over an existing array cannot grow, so
                                // writes past its length throw.
                                byte[] data = (byte[])list.First().FileContent;
                                r = new MemoryStream(data);
                            }
                            break;
                        }
                        catch (SqlException sqlex)
                        {
                            if(sqlex.Number == 1205)
                            {
                                retry++;
                                this.loggerUtility.LogException(sqlex, string.Format("SQLServerDB.GetFile() : Deadlock Exception #{0}", retry));
                                Thread.Sleep(1000);
                            }
                            else
                            {
                                this.loggerUtility.LogException(sqlex, "SQLServerDB.PutFile() : SqlException not a deadlock.");
                                throw;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.loggerUtility.LogException(ex, "SQLServerDB.GetFile()");
                this.notificationUtility.NotifyException(ex, "SQLServerDB.GetFile()");
                throw;
            }

            this.loggerUtility.LogInfo("Ending SQLServerDB.GetFile()");
            this.notificationUtility.NotifyInfo("Ending SQLServerDB.GetFile()");

            return (r);
        }

        /// <summary>
        /// Writes the stream as the entry's file under the given name, replacing any row with the
        /// same FormId, FileName and id_number. Returns true when the batch reports affected rows.
        /// A closed connection, Stream.Null, or five deadlocks in a row leave it false, and the
        /// deadlock case is also logged as an error.
        /// </summary>
        public bool PutFile(string filename, MemoryStream stream, IFormFileEntry entry)
        {
            bool r = false; // Fail

            this.loggerUtility.LogInfo("Starting SQLServerDB.PutFile()");
            this.notificationUtility.NotifyInfo("Starting SQLServerDB.PutFile()");

            try
            {
                // The comparison is against the Stream.Null instance itself; any other stream,
                // even an empty one, is written.
                if (this.IsOpen() && (stream != Stream.Null))
                {
                    int retry = 0;
                    while (retry < SqlDeadlockMaximumRetries)
                    {
                        try
                        {
                            // Delete and insert run in one transaction, and Commit is reached only
                            // after Execute returns, so a failed attempt commits nothing before
                            // the next try.
                            using (IDbTransaction txn = db.BeginTransaction())
                            {
                                // Rewinds to the first byte before each attempt, because the
                                // caller's writes or an earlier attempt may have left the position
                                // elsewhere.
                                stream.Seek(0, SeekOrigin.Begin);

                                var param = new DynamicParameters();

                                param.Add("IdNumber", entry.Id_Number);
                                param.Add("FormId", entry.Name);
                                param.Add("RbPresent", entry.RbPresent);
                                param.Add("XmlPresent", entry.XmlPresent);
                                param.Add("Calculations", entry.HasCalculations);
                                param.Add("Complexity", entry.Complexity);
                                param.Add("revisionNumber", entry.RevisionNumber);

                                param.Add("FileName", filename);
                                param.Add("FileSize", stream.Length);
                                // A size of -1 marks the binary parameter as unbounded, the form
                                // SqlClient uses for varbinary(max), so content of any length is
                                // sent.
                                param.Add("FileContent", stream, DbType.Binary, ParameterDirection.Input, size: -1);
                                // Replace-by-delete-then-insert keeps one row per form and file
                                // name. The delete matches on FormId, FileName and id_number, so a
                                // same-named file stored under another id_number with the same
                                // FormId is left in place.
                                var sql = @"IF EXISTS (
	                                    SELECT *
	                                    FROM [ConversionResults]
	                                    WHERE [FormId]=@FormId
	                                    AND [FileName]=@FileName
	                                    AND [id_number]=@IdNumber
	                                    )
                                    DELETE FROM [ConversionResults]
                                    WHERE [FormId] = @FormId
                                    AND [FileName] = @FileName
                                    AND [id_number] = @IdNumber;

                                    INSERT INTO [ConversionResults] ([id_number], [FormId], [FileName], [DateAdded], [FileSize], [FileContent], [RbPresent], [XmlPresent], [Calculations], [Complexity], [RevisionNumber]) 
                                    VALUES (@IdNumber, @FormId, @FileName, GETDATE(), @FileSize, @FileContent, @RbPresent, @XmlPresent, @Calculations, @Complexity, @revisionNumber);
                                    ";

                                // Execute returns the rows affected across the whole batch. The
                                // insert alone makes count at least 1, and any rows removed by the
                                // delete add to it; one replaced row gives 2.
                                int count = db.Execute(sql, param, transaction: txn, commandTimeout: this.databaseTimeout, commandType: CommandType.Text);
                                txn.Commit();

                                if (count > 0)
                                {
                                    r = true;
                                }
                            }
                            break;
                        }
                        catch (SqlException sqlex)
                        {
                            if (sqlex.Number == 1205)
                            {
                                retry++;
                                this.loggerUtility.LogException(sqlex, string.Format("SQLServerDB.PutFile() : Deadlock Exception #{0}", retry));
                                Thread.Sleep(1000); // Wait a second
                            }
                            else
                            {
                                this.loggerUtility.LogException(sqlex, "SQLServerDB.PutFile() : SqlException not a deadlock.");
                                throw;
                            }
                        }
                    }
                    // Reached only when every attempt deadlocked, because a successful attempt
                    // breaks out with retry still below the limit and any other error throws.
                    if(retry >= SqlDeadlockMaximumRetries)
                    {
                        this.loggerUtility.LogError("SQLServerDB.PutFile() : Deadlock count exceeded.");
                    }
                }
            }
            catch(SqlException sqlex)
            {
                this.loggerUtility.LogException(sqlex, "SQLServerDB.PutFile() - SQL Server Exception");
                this.notificationUtility.NotifyException(sqlex, "SQLServerDB.PutFile() - SQL Server Exception");
                throw;
            }
            catch (Exception ex)
            {
                this.loggerUtility.LogException(ex, "SQLServerDB.PutFile()");
                this.notificationUtility.NotifyException(ex, "SQLServerDB.PutFile()");
                throw;
            }

            this.loggerUtility.LogDebug("Status: {0}", r);
            this.notificationUtility.NotifyDebug("Status: {0}", r);

            this.loggerUtility.LogInfo("Ending SQLServerDB.PutFile()");
            this.notificationUtility.NotifyInfo("Ending SQLServerDB.PutFile()");

            return (r);
        }

        /// <summary>
        /// True only when the COUNT for the entry's id_number and name is exactly 1. Zero, two or
        /// more matching rows, or a closed connection, give false. No deadlock retry is done here.
        /// </summary>
        public bool FileExists(string filename, IFormFileEntry formEntry)
        {
            bool r = false; // fail

            this.loggerUtility.LogInfo("Starting SQLServerDB.FileExists()");
            this.notificationUtility.NotifyInfo("Starting SQLServerDB.FileExists()");

            try
            {
                if (this.IsOpen())
                {
                    // Doubled backslashes in the name are collapsed to single ones before
                    // matching, so a\\b.xml is looked up as a\b.xml.
                    var result = db.Query($"SELECT COUNT([id_number]) AS [Result] FROM [ConversionResults] WHERE [id_number] = @Id_number AND [FileName] = @FileName", new { Id_number = formEntry.Id_Number, FileName = filename.Replace(@"\\", @"\") }, commandTimeout: databaseTimeout, commandType: CommandType.Text).SingleOrDefault();

                    if (result != null)
                    {
                        // Result comes from a dynamic row, so the comparison with 1 is resolved at
                        // run time against the integer that COUNT returns.
                        if (result.Result == 1)
                        {
                            r = true; // Pass
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.loggerUtility.LogException(ex, "SQLServerDB.FileExists()");
                this.notificationUtility.NotifyException(ex, "SQLServerDB.FileExists()");
                throw;
            }

            this.loggerUtility.LogInfo("Ending SQLServerDB.FileExists()");
            this.notificationUtility.NotifyInfo("Ending SQLServerDB.FileExists()");

            return (r);
        }

        /// <summary>
        /// Deletes every row stored for the entry's id_number in one transaction. A closed
        /// connection does nothing, and a deadlock is not retried but is logged, notified and
        /// rethrown.
        /// </summary>
        public void Clear(IFormFileEntry formEntry)
        {
            this.loggerUtility.LogInfo("Starting SQLServerDB.Clear()");
            this.notificationUtility.NotifyInfo("Starting SQLServerDB.Clear()");

            try
            {
                if (this.IsOpen())
                {
                    using (IDbTransaction txn = db.BeginTransaction())
                    {
                        db.Execute("DELETE FROM [ConversionResults] WHERE [id_number] = @IdNumber", new { IdNumber = formEntry.Id_Number }, transaction: txn, commandTimeout: this.databaseTimeout, commandType: CommandType.Text);
                        txn.Commit();
                    }
                }
            }
            catch(Exception ex)
            {
                this.loggerUtility.LogException(ex, "SQLServerDB.Clear()");
                this.notificationUtility.NotifyException(ex, "SQLServerDB.Clear()");
                throw;
            }

            this.loggerUtility.LogInfo("Ending SQLServerDB.Clear()");
            this.notificationUtility.NotifyInfo("Ending SQLServerDB.Clear()");
        }

        /// <summary>
        /// Works like Clear but only on rows whose FileName begins with datasets, so datasets/a.xml
        /// is removed while out/datasets.xml is kept.
        /// </summary>
        public void TestDatasetsDelete(IFormFileEntry entry)
        {
            this.loggerUtility.LogInfo("Starting SQLServerDB.TestDatasetsDelete()");
            this.notificationUtility.NotifyInfo("Starting SQLServerDB.TestDatasetsDelete()");

            try
            {
                if (this.IsOpen())
                {
                    using (IDbTransaction txn = db.BeginTransaction())
                    {
                        db.Execute("DELETE FROM [ConversionResults] WHERE [id_number]=@IdNumber AND [FileName] like 'datasets%'", new { IdNumber = entry.Id_Number }, transaction: txn, commandTimeout: this.databaseTimeout, commandType: CommandType.Text);
                        txn.Commit();
                    }
                }
            }
            catch(Exception ex)
            {
                this.loggerUtility.LogException(ex, "SQLServerDB.TestDatasetsDelete()");
                this.notificationUtility.NotifyException(ex, "SQLServerDB.TestDatasetsDelete()");
                throw;
            }

            this.loggerUtility.LogInfo("Ending SQLServerDB.TestDatasetsDelete()");
            this.notificationUtility.NotifyInfo("Ending SQLServerDB.TestDatasetsDelete()");
        }

        /// <summary>
        /// Does nothing when no connection exists, so Close may be called more than once. Setting
        /// the field to null is what lets a later Open build a fresh connection.
        /// </summary>
        private void Reset()
        {
            if (this.db != null)
            {
                this.db.Close();
                this.db.Dispose();
                this.db = null;
            }
        }

        /// <summary>
        /// Only the disposing path releases the connection; the finalizer's call with false does
        /// nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.db != null)
                {
                    this.db.Dispose();
                }
            }
        }
    }
}
