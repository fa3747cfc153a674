using FormConversion.Shared.Contracts;
using System;
using System.IO;

namespace FormConversion.AppCmd
{
    /// <summary>
    /// Class to encapsulate the command line arguments and their values.
    /// </summary>
    /// <remarks>
    /// This class can be modified as required to support additional arguments
    /// and their values
    /// </remarks>
    public class Arguments
    {
        //Fields

        private readonly ILoggerUtility loggerUtility;
        private string inputFileName;
        private string outputFileName;

        //Constructors

        public Arguments(ILoggerUtility logger)
        {
            loggerUtility = logger;
            inputFileName = string.Empty;
            outputFileName = string.Empty;
        }

        // Properties

        /// <summary>
        /// Gets the name of the input package file.
        /// </summary>
        public string InputFileName
        {
            get
            {
                return inputFileName;
            }
        }

        /// <summary>
        /// Gets the name of the output package file.
        /// </summary>
        public string OutputFileName
        {
            get
            {
                return outputFileName;
            }
        }

        //Methods

        /// <summary>
        /// Loads the specified command line arguments and their values
        /// into the class properties.
        /// </summary>
        /// <param name="args">array of command line arguments</param>
        /// <returns>true if the minimum required arguments and values are present; otherwise false</returns>
        public bool Load(string[] args)
        {
            loggerUtility.LogInfo("Starting Arguments.Load()");
            // Logs every raw argument, including the executable path that
            // Environment.GetCommandLineArgs places first.
            loggerUtility.LogInfo(string.Format("Arguments:{0}", string.Join(" ", args)));

            // Unknown tokens fall through to the default case, so the executable path and any
            // value already consumed after a flag are simply skipped on the next pass.
            for (int index = 0; index < args.Length; index++)
            {
                // Flags are matched case-insensitively and with surrounding spaces removed, so
                // "--PackageFile" is accepted.
                switch (args[index].Trim().ToLower())
                {
                    case "--packagefile":
                        // The value must exist and must not itself look like a flag;
                        // "--packagefile --outputfile x" throws instead of taking "--outputfile"
                        // as a file name.
                        if (index < (args.Length - 1) && args[index + 1].Trim().StartsWith("--") == false)
                        {
                            // A repeated flag overwrites the earlier value, so the last occurrence
                            // wins.
                            inputFileName = args[index + 1].Trim();
                        }
                        else
                        {
                            loggerUtility.LogError("Invalid --packagefile argument requires a file name.");
                            throw new ArgumentException("Invalid --packagefile argument requires a file name.");
                        }

                        break;

                    case "--outputfile":
                        if (index < (args.Length - 1) && args[index + 1].Trim().StartsWith("--") == false)
                        {
                            outputFileName = args[index + 1].Trim();
                        }
                        else
                        {
                            loggerUtility.LogError("Invalid --outputfile argument requires a file name.");
                            throw new ArgumentException("Invalid --outputfile argument requires a file name.");
                        }

                        break;

                    default:
                        break;
                }
            }

            loggerUtility.LogInfo("Ending Arguments.Load()");

            // Load returns false rather than throwing when the files are wrong; only a missing
            // flag value throws.
            return IsValid();
        }

        // Helper Methods

        private bool IsValid()
        {
            // The input must already exist and the output must not, so a run never overwrites an
            // existing package. An empty name counts as not existing for both checks.
            return !File.Exists(OutputFileName) && File.Exists(InputFileName);
        }
    }
}
