using FormConversion.Manager.Cmd.Contracts;
using FormConversion.Shared.Contracts;
using FormConversion.Shared.Forms;
using FormConversion.Shared.Handlers;
using FormConversion.Shared.PackageFile;
using System;
using System.IO;
using System.Text;
using Unity;

namespace FormConversion.AppCmd
{
    /// <summary>
    /// Class implementation of the Form Conversion Manager Command-Line
    /// Application.
    /// </summary>
    /// <remarks>
    /// This application type is designed to be executed from the command-line
    /// in an automated way by other applications.  It exits with an exit code
    /// that may be captured by .Net Core, C#, and other languages.  A zero exit
    /// code indicates `success` while a non-zero exit code indicates an `error`.
    /// The log is stored in a world writable location on the host device and
    /// can be retrieved by calling the GetLogFileName() method.
    /// </remarks>
    public class CommandLineApp
    {
        // Fields

        private IUnityContainer container;
        private ILogFileUtility logger;
        private INotificationUtility notifier;
        private IConversionManagerCmd manager;

        // Constructors

        public CommandLineApp(UnityContainer container)
        {
            try
            {
                this.container = container;

                logger = container.Resolve<ILogFileUtility>();
                notifier = container.Resolve<INotificationUtility>();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                throw;
            }
        }

        // Methods

        /// <summary>
        /// Runs the form conversion cmd application
        /// </summary>
        /// <remarks>
        /// This method does not require any parameters as the
        /// configuration is defined in the application.config file.  The log
        /// is stored in a world writable location and can be retrieved after
        /// the method completes by calling the GetLogFileName() method of the
        /// provider.
        /// </remarks>
        /// <returns></returns>
        public bool Run()
        {
            bool returnValue = false;
            // Created before the try block so its file names are still available to the cleanup
            // steps below, even when resolution or loading fails.
            var arguments = new Arguments(logger);

            try
            {
                // Resolved here rather than in the constructor so that a failure is logged and
                // turned into a false result instead of escaping Run.
                manager = container.Resolve<IConversionManagerCmd>();

                // Read from the process instead of taken as a parameter; element 0 is the
                // executable path, which Arguments.Load ignores.
                string[] args = Environment.GetCommandLineArgs();

                if (arguments.Load(args))
                {
                    logger.LogMessage("Starting conversion test run.");

                    returnValue = manager.Run(arguments.InputFileName, arguments.OutputFileName, true);
                }
                else
                {
                    logger.LogError("Error encountered loading command-line arguments.");
                }

                // Reached only when no exception occurs; an exception thrown by Run or Load skips
                // this call.
                manager.Dispose();
            }
            catch (Exception e)
            {
                returnValue = false;
                logger.LogException(e, "An exception was encountered during the conversion test.");
            }

            if (returnValue)
            {
                logger.LogMessage("Conversion test completed successfully.");
            }
            else
            {
                logger.LogMessage("Conversion test encountered an error.");
            }

            // An empty output name would make Path.GetDirectoryName throw, so it is replaced by an
            // empty string and then by the current directory below.
            var dir = string.IsNullOrEmpty(arguments.OutputFileName) ? string.Empty : Path.GetDirectoryName(arguments.OutputFileName);
            var filename = Path.GetFileName(arguments.OutputFileName);

            // A bare file name such as "out.pkg" has no directory part, so it is resolved against
            // the current directory.
            if (String.IsNullOrWhiteSpace(dir))
            {
                dir = Directory.GetCurrentDirectory();
            }

            dir = dir + Path.DirectorySeparatorChar;

            // Must happen before the log directory is deleted below, since the log file is read
            // from there.
            SaveErrorLogToResultFile(logger.GetLogFileName(), dir + filename);

            // get the location where the error exists, delete the error file here then remove the dir
            dir = Path.GetDirectoryName(logger.GetLogFileName());

            if (dir != null)
            {
                Directory.Delete(dir, true);
            }

            // delete the .out file created beside the input package
            String outputLocation = Path.ChangeExtension(arguments.InputFileName, ".out");

            if (File.Exists(outputLocation))
            {
                try
                {
                    File.Delete(outputLocation);
                }
                catch (IOException) { }
            }

            return returnValue;
        }

        /// <summary>
        /// Event handler for the `ManagerStatusChange` event
        /// </summary>
        /// <remarks>
        /// The `ManagerStatusChange` event is raised by the conversion
        /// manager to notify the application of the status of the
        /// conversion process.
        /// </remarks>
        /// <param name="sender">reference to object that raised the event</param>
        /// <param name="e">event arguments</param>
        public void ManagerStatusChange(object sender, ConversionEventArgs e)
        {
            // A null argument is ignored so that a status event cannot throw from the logger.
            if (e != null)
            {
                logger.LogInfo(string.Format("Status:{0}  Message:{1}", e.Status, e.Message));
            }
        }

        // Helper Methods

        /// <summary>
        /// Makes the application wait for the specified interval before
        /// returning control to the caller.
        /// </summary>
        /// <remarks>
        /// Use this method to provide a time for asynchonous activity to
        /// complete before the parent thread exits.  This activity would
        /// normally be controlled by events but because the conversion manager
        /// is a console application and the conversion is an asynchronous
        /// activity the developer is required to provide a delay for the callback
        /// thread to complete.
        /// </remarks>
        private void Wait(int seconds)
        {
            DateTime startTime = DateTime.Now;
            DateTime currentTime = startTime;

            while (true)
            {
                // TimeSpan.Seconds is only the 0-59 seconds component, not the total, so a value
                // of 60 or more is never reached and the loop never ends. The loop spins the CPU
                // while it waits.
                if (currentTime.Subtract(startTime).Seconds >= seconds)
                {
                    break;
                }

                currentTime = DateTime.Now;
            }
        }

        /// <summary>
        /// Writes the error log file contents as the "ErrorLog.txt" file to
        /// the result package.
        /// </summary>
        /// <remarks>
        /// If this method encounters any exception during the write operation
        /// it will log the error to the existing ErrorLog.txt but it will
        /// not throw an exception.  This is done to minimize the impact on the calling
        /// method as the function of this method is mainly to record additional information
        /// that typically will not exist in the ErrorLog.txt contents and will not generate
        /// a package that cannot be processed.
        /// </remarks>
        private void SaveErrorLogToResultFile(string logFileName, string outputFileName)
        {
            try
            {
                // Both files must exist; a missing one is logged rather than thrown, so the exit
                // code depends only on the conversion result.
                if (File.Exists(logFileName))
                {
                    if (File.Exists(outputFileName))
                    {
                        var dir = Path.GetDirectoryName(outputFileName);

                        // The package is opened in the output file's own directory so the error
                        // log is written into that existing result package.
                        var factory = container.Resolve<IPackageFactory>();
                        var package = factory.CreatePackage(logger, notifier, 
                            PackageFileType.zipxml, dir);

                        package.SetPackageFile(outputFileName);

                        string text = File.ReadAllText(logFileName);
                        // The log text is re-encoded as UTF-8 before it is stored, whatever
                        // encoding the log file used.
                        using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(text)))
                        {
                            var fileEntry = new FormFileEntry();

                            package.Open();
                            package.PutFile("ErrorLog.txt", ms, fileEntry);
                            package.Close();
                        }

                        package.Dispose();
                    }
                    else
                    {
                        logger.LogError(string.Format("Output file not found. {0}", outputFileName));
                    }
                }
                else
                {
                    logger.LogError(string.Format("Log file not found. {0}", logFileName));
                }
            }
            catch (Exception e)
            {
                // Any failure is logged and swallowed; when the log folder is deleted afterwards,
                // this entry goes with it and does not reach the package.
                logger.LogException(e, "An error was encountered attempting to save the log file.");
            }
        }
    }
}
