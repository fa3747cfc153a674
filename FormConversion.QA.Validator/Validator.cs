/*
 * Checks a converted form by running its original Ruby script and its generated web JavaScript on
 * the same test data, then comparing the values each one prints. Run and RunCustom open the output
 * package, read original\doc.rb, comment out message box calls and loop over the data sets. Each
 * set goes through RunValidation, RunThresholdValidation or RunCustomValidation, which build
 * temporary scripts in WorkingPath through the TestRubyScript and TestJavaScript overloads, run
 * them with RunRuby and RunJavaScript, parse both outputs with ParseResults and walk the Ruby keys
 * with CompareValues. Results go into the caller's ValidationMetrics, and comparison files are
 * written back into the package when a set fails. The profile field is set by Run or RunCustom and
 * read by every later step, so those two methods must run before anything that depends on it.
 */
using FormConversion.Shared.Contracts;
using FormConversion.Shared.DataGenerator;
using FormConversion.Shared.Handlers;
using FormConversion.Shared.PackageFile;
using FormConversion.Shared.Profiler;
using FormConversion.Shared.ScriptConverter;
using FormConversion.Shared.Validation;
using Unity;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace FormConversion.QA.Validator
{
    // Inside the namespace, so it wins over the FormConversion.Profiler namespace of 005.
    using Profiler = FormConversion.Shared.Profiler;

    /// <summary>
    /// Each Run or RunCustom call overwrites the single profile field, and WorkingPath is copied
    /// into a static. Two overlapping calls on one instance share that state, and so do several
    /// instances that use different paths.
    /// </summary>
    public class Validator : IDisposable, IValidator
    {
        /// <summary>
        /// Absolute gap below which two parsed numbers, whose strings differ, are filed as a
        /// precision mismatch instead of a rounding or value error. For example, 0.1 against
        /// 0.10000000001 differs by 1e-11 and passes. 0.1 against 0.1001 differs by 1e-4 and goes
        /// on to the relative-error check.
        /// </summary>
        private const double Tolerance = 0.00000001;
        /// <summary>
        /// The logger and the notifier receive the same message at almost every step. Dispose sets
        /// these service fields and the profile to null, so the object only works between
        /// construction and Dispose.
        /// </summary>
        private ILoggerUtility loggerUtility;
        private INotificationUtility notificationUtility;
        /// <summary>
        /// Used only by GetJavascriptSupportFiles, which opens the resources zip on every
        /// JavaScript test.
        /// </summary>
        private IPackageFactory packageFactory;
        /// <summary>
        /// Supplies the Ruby and JavaScript executable paths and argument formats, the three
        /// failure limits and the resources zip path. Each value is read at its point of use.
        /// </summary>
        private IConverterSettings configuration;
        /// <summary>
        /// Set from the profileData argument of Run or RunCustom. CompareValues looks fields up in
        /// it, the empty-output check reads HasCalculations, and TestJavaScript reads the document
        /// id, check box array, precision and field attributes from it.
        /// </summary>
        private IProfileData profile;
        /// <summary>
        /// Directory prefix for the temporary .rb and .js files and their .out captures. It is
        /// joined to a random name by plain string concatenation.
        /// </summary>
        private string workingPath;

        /// <summary>
        /// Resolves the four services from the container. The resolved IConverterSettings can be
        /// swapped later through Configuration.
        /// </summary>
        public Validator(IUnityContainer container)
        {
            loggerUtility = container.Resolve<ILoggerUtility>();
            notificationUtility = container.Resolve<INotificationUtility>();
            packageFactory = container.Resolve<IPackageFactory>();
            configuration = container.Resolve<IConverterSettings>();

            // These are static assignments. Every Validator constructed in the process points
            // RubyScript and Profiler.Utilities at its own logger and notifier, and the most
            // recent construction wins for all instances.
            RubyScript.LoggerUtility = loggerUtility;
            RubyScript.NotificationUtility = notificationUtility;

            Profiler.Utilities.LoggerUtility = loggerUtility;
            Profiler.Utilities.NotificationUtility = notificationUtility;
        }

        /// <summary>
        /// Dispose(false) does nothing, because all the work in Dispose(bool) sits in the disposing
        /// branch, so the finalizer releases nothing.
        /// </summary>
        ~Validator()
        {
            Dispose(false);
        }

        /// <summary>
        /// Raised through NotifyStatusChange with progress text. Every event raised in this class
        /// passes an empty second argument and Guid.Empty.
        /// </summary>
        public event StatusChangeHandler StatusChange;

        /// <summary>
        /// Must be set before Run or RunCustom. If it is left null, concatenation yields just the
        /// random name, so the temporary files are created relative to the process's current
        /// directory.
        /// </summary>
        public string WorkingPath
        {
            get
            {
                return workingPath;
            }
            set
            {
                // The setter also copies the value into the static Profiler.Utilities.WorkingPath,
                // which every instance shares.
                workingPath = value;
                Profiler.Utilities.WorkingPath = workingPath;
            }
        }

        /// <summary>
        /// Replacing the settings while a run is under way changes the limits, executable paths and
        /// resources zip used by later data sets, because each is read when it is needed.
        /// </summary>
        public IConverterSettings Configuration
        {
            get
            {
                return configuration;
            }
            set
            {
                configuration = value;
            }
        }

        /// <summary>
        /// Returns true only when every data set that was actually compared passed. It returns
        /// false when the package cannot be opened or any step throws. Non-threshold sets run first
        /// and threshold sets second, and each group has its own failure counter and limit in
        /// vmetrics. An exception is logged and swallowed here, so callers see only the false
        /// result.
        /// </summary>
        public bool Run(IReadWritePackage outPackage, IFormFileEntry formEntry, ValidationMetrics vmetrics, IProfileData profileData, List<TestDataSet> testDataSets)
        {
            // Progress events bracket the run. This one is "Starting...", each data set gets lines
            // of its own, and "Ending." follows the final logs, including after a caught
            // exception.
            NotifyStatusChange(new ConversionEventArgs("Starting...", string.Empty, Guid.Empty));
            loggerUtility.LogInfo("Starting Validator.Run()");
            notificationUtility.NotifyInfo("Starting Validator.Run()");
            // Starts false, so a package whose Open returns false is reported as a failed run.
            bool status = false;
            try
            {
                // When Open returns false, the whole body is skipped and Close is not called.
                if (outPackage.Open())
                {
                    // The profile must be stored before any data set runs, because the comparison
                    // and script-building methods read this field rather than a parameter.
                    profile = profileData;

                    string rubyContents = string.Empty;

                    // The original script is read once here and reused for every data set. Each
                    // test builder works on its own copy of the text.
                    using (MemoryStream ms = outPackage.GetFile(@"original\doc.rb", formEntry))
                    {
                        if (ms != null)
                        {
                            // Rewinds the stream so ReadToEnd starts at the first byte, wherever
                            // GetFile left the position.
                            ms.Seek(0, SeekOrigin.Begin);
                            // StreamReader defaults to UTF-8 with byte order mark detection, so a
                            // leading BOM is consumed rather than returned as text.
                            rubyContents = new StreamReader(ms).ReadToEnd();
                        }
                    }

                    // Message box calls are commented out before anything runs, so the headless
                    // Ruby process does not block waiting for user input.
                    rubyContents = DisableMessageBoxCalls(rubyContents);

                    // An empty or missing Ruby script leaves the status true. A form with nothing
                    // to compare counts as a success.
                    status = true;

                    // DisableMessageBoxCalls turns a missing or whitespace-only script into an
                    // empty string, so this one check covers both cases.
                    if (!string.IsNullOrEmpty(rubyContents))
                    {
                        // This first pass covers only the data sets that have no ThresholdField.
                        // Threshold data sets are handled in the second loop, so every generated
                        // set runs once and only once.
                        foreach (TestDataSet ds in testDataSets)
                        {
                            if (string.IsNullOrEmpty(ds.ThresholdField))
                            {
                                // Each set gets a status line here before any work starts, and
                                // another after it with the running result.
                                NotifyStatusChange(new ConversionEventArgs($"Validating {ds.Name}", string.Empty, Guid.Empty));
                                loggerUtility.LogDebug("Validating with DataSet {0}", ds.Name);
                                notificationUtility.NotifyDebug("Validating with DataSet {0}", ds.Name);

                                // If the form has no Ruby script, nothing is compared. The data
                                // set is then counted as neither a pass nor a fail, and the status
                                // stays true.
                                if (formEntry.RbPresent)
                                {
                                    // An exception from RunValidation lands in the catch below.
                                    // That stops the remaining data sets, closes the package and
                                    // makes the result false.
                                    bool ret = RunValidation(ds, outPackage, formEntry, vmetrics, rubyContents);
                                    if (ret)
                                    {
                                        // Pass and fail counts add to whatever vmetrics already
                                        // holds. Run does not reset them.
                                        vmetrics.AutoDatasetPasses++;
                                    }
                                    else
                                    {
                                        vmetrics.AutoDatasetFails++;
                                    }

                                    // The status is cumulative. One failed data set keeps the
                                    // whole Run false, and the per-set status message after it
                                    // reports this running value rather than the result of this
                                    // set alone.
                                    status &= ret;
                                }

                                NotifyStatusChange(new ConversionEventArgs($"{ds.Name} Validatation {(status ? "Succeeded" : "Failed")}", string.Empty, Guid.Empty));

                                // Validation stops after the configured number of failed data
                                // sets, to save time on a form that is clearly broken. The counter
                                // is held in vmetrics, so fails from earlier calls on the same
                                // metrics count toward the limit too.
                                if (vmetrics.AutoDatasetFails >= configuration.AutoFailedValidationLimit)
                                {
                                    break;
                                }
                            }
                        }
                        // This loop runs even when the first loop stopped at its failure limit,
                        // because the break only leaves the first loop.
                        foreach (TestDataSet ds in testDataSets)
                        {
                            if (!string.IsNullOrEmpty(ds.ThresholdField))
                            {
                                NotifyStatusChange(new ConversionEventArgs($"Validating {ds.Name}", string.Empty, Guid.Empty));
                                loggerUtility.LogDebug("Validating with threshold DataSet {0}", ds.Name);
                                notificationUtility.NotifyDebug("Validating with threshold DataSet {0}", ds.Name);

                                if (formEntry.RbPresent)
                                {
                                    // Threshold sets are built with the threshold field protected
                                    // from recalculation, and their outputs are split on newlines
                                    // rather than on \x03.
                                    bool ret = RunThresholdValidation(ds, outPackage, formEntry, vmetrics, rubyContents);
                                    if (ret)
                                    {
                                        vmetrics.ThresholdDatasetPasses++;
                                    }
                                    else
                                    {
                                        vmetrics.ThresholdDatasetFails++;
                                    }

                                    // Same cumulative rule as the first pass. A failed threshold
                                    // set keeps the whole result false.
                                    status &= ret;
                                }

                                NotifyStatusChange(new ConversionEventArgs($"{ds.Name} Validatation {(status ? "Succeeded" : "Failed")}", string.Empty, Guid.Empty));

                                // The threshold pass has its own fail counter and limit, so a run
                                // of failures in the first pass does not stop the threshold sets
                                // from running.
                                if (vmetrics.ThresholdDatasetFails >= configuration.ThresholdFailedValidationLimit)
                                {
                                    break;
                                }
                            }
                        }
                    }

                    // Close runs here on the normal path and in the catch on failure, so a package
                    // that opened is closed either way.
                    outPackage.Close();
                }
            }
            catch (Exception ex)
            {
                // Unlike RunCustom, the exception is not rethrown. It becomes a false result and
                // an "Error" status message.
                outPackage.Close();
                status = false;
                NotifyStatusChange(new ConversionEventArgs($"Error : {ex.Message}", string.Empty, Guid.Empty));
                loggerUtility.LogException(ex, "Validator.Run()");
                notificationUtility.NotifyException(ex, "Validator.Run()");
            }
            // The exit logs run after the catch as well, so the final status is logged for every
            // outcome.
            loggerUtility.LogDebug("Exit status = {0}", status);
            notificationUtility.NotifyDebug("Exit status = {0}", status);
            loggerUtility.LogInfo("Ending Validator.Run()");
            notificationUtility.NotifyInfo("Ending Validator.Run()");
            NotifyStatusChange(new ConversionEventArgs("Ending.", string.Empty, Guid.Empty));
            return status;
        }

        /// <summary>
        /// Runs user-defined data sets in one pass under CustomFailedValidationLimit and forwards
        /// saveComparisonResults to each set. Unlike Run, it raises no Starting or Ending events
        /// and lets exceptions escape after logging them.
        /// </summary>
        public bool RunCustom(IReadWritePackage outPackage, IFormFileEntry formEntry, ValidationMetrics vmetrics, IProfileData profileData, List<CustomTestDataSet> customDataSets, bool saveComparisonResults = false)
        {
            // Stays false until the package opens, so a package that fails to open returns false
            // without an error.
            bool status = false;
            loggerUtility.LogInfo("Starting Validator.RunCustom()");
            notificationUtility.NotifyInfo("Starting Validator.RunCustom()");
            try
            {
                // As in Run, a package that does not open is skipped without a Close call.
                if (outPackage.Open())
                {
                    profile = profileData;

                    string rubyContents = string.Empty;

                    using (MemoryStream ms = outPackage.GetFile(@"original\doc.rb", formEntry))
                    {
                        if (ms != null)
                        {
                            ms.Seek(0, SeekOrigin.Begin);
                            rubyContents = new StreamReader(ms).ReadToEnd();
                        }
                    }

                    // Same preparation as Run. After this, an empty string means there is no
                    // script, and status is set to true with nothing compared.
                    rubyContents = DisableMessageBoxCalls(rubyContents);

                    status = true;

                    if (!string.IsNullOrEmpty(rubyContents))
                    {
                        // Custom sets are not split by threshold. Each set in the list is tried in
                        // order until the custom failure limit is reached.
                        foreach (CustomTestDataSet ds in customDataSets)
                        {
                            NotifyStatusChange(new ConversionEventArgs($"Validating {ds.Name}", string.Empty, Guid.Empty));
                            loggerUtility.LogDebug("Validating with custom DataSet {0}", ds.Name);
                            notificationUtility.NotifyDebug("Validating with custom DataSet {0}", ds.Name);

                            if (formEntry.RbPresent)
                            {
                                // Passes saveComparisonResults through, so the CSV is stored even
                                // for a passing set.
                                bool ret = RunCustomValidation(ds, outPackage, formEntry, vmetrics, rubyContents, saveComparisonResults);
                                if (ret)
                                {
                                    vmetrics.CustomDatasetPasses++;
                                }
                                else
                                {
                                    vmetrics.CustomDatasetFails++;
                                }

                                status &= ret;
                            }

                            // As in Run, the message reports the running status, so a passing set
                            // after an earlier failure is announced as Failed.
                            NotifyStatusChange(new ConversionEventArgs($"{ds.Name} Validation {(status ? "Succeeded" : "Failed")}", string.Empty, Guid.Empty));

                            // Counted across calls because CustomDatasetFails lives in vmetrics. A
                            // metrics object that already holds enough fails stops after the first
                            // set.
                            if (vmetrics.CustomDatasetFails >= configuration.CustomFailedValidationLimit)
                            {
                                break;
                            }
                        }
                    }

                    outPackage.Close();
                }
            }
            catch (Exception ex)
            {
                outPackage.Close();
                loggerUtility.LogException(ex, "Validator.RunCustom");
                notificationUtility.NotifyException(ex, "Validator.RunCustom");
                // The exception is rethrown, so callers of RunCustom must handle failures
                // themselves. The package has already been closed at this point.
                throw;
            }
            loggerUtility.LogInfo("Ending Validator.RunCustom()");
            notificationUtility.NotifyInfo("Ending Validator.RunCustom()");
            return status;
        }

        /// <summary>
        /// Standard dispose pattern. Suppressing finalization means the finalizer's empty
        /// Dispose(false) call is skipped.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only drops references. Packages and temporary files are opened and released inside each
        /// call, so there is nothing further to close here.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                loggerUtility = null;
                notificationUtility = null;
                packageFactory = null;
                configuration = null;
                profile = null;
            }
        }

        /// <summary>
        /// Turns output records that the caller has already split into a key-to-value map. Callers
        /// split on \x03 for normal and custom runs and on newlines for threshold runs, so one
        /// parser serves both layouts. Keys keep any surrounding spaces; only the TestDataSet
        /// overload of CompareValues trims them later.
        /// </summary>
        private Dictionary<string, string> ParseResults(string[] items)
        {
            loggerUtility.LogInfo("Starting Validator.ParseResults()");
            notificationUtility.NotifyInfo("Starting Validator.ParseResults()");
            // An empty items array, as from a process that printed nothing, gives an empty map.
            // The callers treat that as no output.
            Dictionary<string, string> ret = new Dictionary<string, string>();
            try
            {
                foreach (string item in items)
                {
                    // Each item is one key/value record from the script output. The key and the
                    // value are split on the \x02 byte, and newlines are dropped first. For
                    // example, "\nLine1\x02123.45" gives the key "Line1" and the value "123.45".
                    // An item that has no \x02, or has more than one, is skipped without any
                    // error.
                    string[] pair = item.Replace("\n", string.Empty).Split('\x02');
                    // A record with no separator, such as an "Error: ..." text from a failed
                    // process start, splits into one part and is dropped, so that text never
                    // reaches the comparison.
                    if (pair.Length == 2)
                    {
                        // A \x03 byte that is left over and a trailing carriage return are
                        // removed, so Ruby output from Windows and JavaScript output compare
                        // equal.
                        pair[1] = pair[1].Replace("\x03", string.Empty);
                        if (pair[1].EndsWith("\r"))
                        {
                            pair[1] = pair[1].Substring(0, pair[1].Length - 1);
                        }
                        // A key that appears twice keeps its last value, so a later write in the
                        // script wins over an earlier one.
                        if (!ret.ContainsKey(pair[0]))
                        {
                            ret.Add(pair[0], pair[1]);
                        }
                        else
                        {
                            ret.Remove(pair[0]);
                            ret.Add(pair[0], pair[1]);
                        }
                    }
                }
                // Every parsed pair is logged and sent to the notifier at debug level, once for
                // the Ruby map and once for the JavaScript map of each data set.
                loggerUtility.LogDebug("List:");
                notificationUtility.NotifyDebug("List:");
                foreach (KeyValuePair<string, string> entry in ret)
                {
                    loggerUtility.LogDebug("{0}, {1}", entry.Key, entry.Value);
                    notificationUtility.NotifyDebug("{0}, {1}", entry.Key, entry.Value);
                }
            }
            catch (Exception ex)
            {
                loggerUtility.LogException(ex, "Validator.ParseResults()");
                notificationUtility.NotifyException(ex, "Validator.ParseResults()");
                throw;
            }
            loggerUtility.LogInfo("Ending Validator.ParseResults()");
            notificationUtility.NotifyInfo("Ending Validator.ParseResults()");
            return ret;
        }

        /// <summary>
        /// Runs one custom data set. It builds and runs both scripts, parses both outputs on \x03
        /// and compares each Ruby key. It returns false if any field fails, or if the Ruby side
        /// printed nothing for a form with calculations. testFiles gathers the generated scripts,
        /// both raw outputs and the comparison CSV so they can be stored in the package.
        /// </summary>
        private bool RunCustomValidation(CustomTestDataSet cds, IReadWritePackage outPackage, IFormFileEntry formEntry, ValidationMetrics vmetrics, string rubyContents, bool saveComparisonResults = false)
        {
            // CompareValues returns either the status it received or false. Once a field fails,
            // the set stays failed, but the remaining keys are still compared and written to the
            // CSV.
            bool status = true;

            StringBuilder sbBuilder = new StringBuilder();

            Dictionary<string, string> testFiles = new Dictionary<string, string>();

            loggerUtility.LogInfo("Starting Validator.RunCustomValidation()");
            notificationUtility.NotifyInfo("Starting Validator.RunCustomValidation()");

            try
            {
                // TestRubyScript adds the generated test script to testFiles itself. The raw
                // output is added here under its own name.
                string resRuby = TestRubyScript(cds, rubyContents, testFiles);
                string fileName = Profiler.Utilities.GetRubyFileName(cds.Name);
                testFiles.Add(fileName, resRuby);

                // The Ruby side runs before the JavaScript side, and each builder deletes its own
                // temporary file after running it.
                string resJava = TestJavaScript(cds, outPackage, formEntry, testFiles);
                fileName = Profiler.Utilities.GetJsFileName(cds.Name);
                testFiles.Add(fileName, resJava);

                // Example: the output "A\x0212\x03B\x027\x03" splits into "A\x0212" and "B\x027",
                // which ParseResults maps to A=12 and B=7. RemoveEmptyEntries drops the empty
                // piece after the last \x03.
                Dictionary<string, string> rubyItems = ParseResults(resRuby.Split(new[] { "\x03" }, StringSplitOptions.RemoveEmptyEntries));
                // Both outputs are split and parsed the same way, so a key only pairs up when both
                // scripts print exactly the same field name text.
                Dictionary<string, string> javaItems = ParseResults(resJava.Split(new[] { "\x03" }, StringSplitOptions.RemoveEmptyEntries));

                // Header of the CSV. CompareValues appends one row per Ruby key with the key, the
                // Ruby value and the JavaScript value, or the literal "hidden" for fields the
                // profile does not check.
                sbBuilder.AppendLine("Comparison,Ruby Key,Ruby Value,Javascript Value");
                if (rubyItems.Count > 0)
                {
                    foreach (KeyValuePair<string, string> entry in rubyItems)
                    {
                        // Only Ruby keys drive this loop, so the map's enumeration order sets the
                        // CSV row order.
                        status = CompareValues(cds, vmetrics, status, sbBuilder, javaItems, entry);
                    }
                }
                else
                {
                    // An empty Ruby result counts as a failure only when the profile says the form
                    // has calculations. A form without calculation code is expected to produce
                    // nothing.
                    if (!profile.HasCalculations)
                    {
                        sbBuilder.Append("The Ruby script has no calculation code.");
                    }
                    else
                    {
                        sbBuilder.Append("Error: There was no output from the Ruby script.");
                        status = false;
                    }
                }

                // The CSV is complete before any file is written, so it is the same whether it is
                // stored for the save option or for a failure.
                fileName = Profiler.Utilities.GetComparisonCsvFileName(cds.Name);
                testFiles.Add(fileName, sbBuilder.ToString());

                // When comparison saving is requested, only the .csv files are stored, even if the
                // data set passed. If it failed, the full set, including the .csv again, is
                // written again below.
                if (saveComparisonResults)
                {
                    foreach (KeyValuePair<string, string> entry in testFiles)
                    {
                        // Only entries whose trimmed name ends in .csv are written here. The
                        // generated scripts and raw outputs are skipped on a passing set.
                        if (entry.Key.Trim().EndsWith(".csv"))
                        {
                            // Encoding.UTF8.GetBytes adds no byte order mark, so each stored file
                            // starts with its first character.
                            using (MemoryStream outMS = new MemoryStream(Encoding.UTF8.GetBytes(entry.Value)))
                            {
                                outPackage.PutFile(entry.Key, outMS, formEntry);
                            }
                        }
                    }
                }

                // On failure, the generated scripts, both raw outputs and the CSV are all stored,
                // so the mismatch can be reproduced from the package.
                if (!status)
                {
                    // write all comparison files to package
                    foreach (KeyValuePair<string, string> entry in testFiles)
                    {
                        using (MemoryStream outMS = new MemoryStream(Encoding.UTF8.GetBytes(entry.Value)))
                        {
                            outPackage.PutFile(entry.Key, outMS, formEntry);
                        }
                    }
                }

                // Entries added to testFiles must have unique names. Dictionary.Add throws on a
                // duplicate, so each Get*FileName helper has to give a distinct name for the same
                // data set.
                testFiles.Clear();
            }
            catch (Exception ex)
            {
                loggerUtility.LogException(ex, "Validator.RunCustomValidation");
                notificationUtility.NotifyException(ex, "Validator.RunCustomValidation");
                throw;
            }
            loggerUtility.LogInfo("Ending Validator.RunCustomValidation()");
            notificationUtility.NotifyInfo("Ending Validator.RunCustomValidation()");
            return status;
        }

        /// <summary>
        /// Runs one generated data set in the same way as RunCustomValidation, but without the save
        /// option. On failure it logs an error naming the form id and the data set.
        /// </summary>
        private bool RunValidation(TestDataSet ds, IReadWritePackage outPackage, IFormFileEntry formEntry, ValidationMetrics vmetrics, string rubyContents)
        {
            bool status = true;

            StringBuilder sbBuilder = new StringBuilder();

            Dictionary<string, string> testFiles = new Dictionary<string, string>();

            loggerUtility.LogInfo("Starting Validator.RunValidation()");
            notificationUtility.NotifyInfo("Starting Validator.RunValidation()");

            try
            {
                string resRuby = TestRubyScript(ds, rubyContents, testFiles);
                string fileName = Profiler.Utilities.GetRubyFileName(ds.Name);
                testFiles.Add(fileName, resRuby);

                string resJava = TestJavaScript(ds, outPackage, formEntry, testFiles);
                fileName = Profiler.Utilities.GetJsFileName(ds.Name);
                testFiles.Add(fileName, resJava);

                // Generated sets use the same \x03 record layout as custom sets. Only threshold
                // sets switch to newline records.
                Dictionary<string, string> rubyItems = ParseResults(resRuby.Split(new[] { "\x03" }, StringSplitOptions.RemoveEmptyEntries));
                Dictionary<string, string> javaItems = ParseResults(resJava.Split(new[] { "\x03" }, StringSplitOptions.RemoveEmptyEntries));

                sbBuilder.AppendLine("Comparison,Ruby Key,Ruby Value,Javascript Value");
                if (rubyItems.Count > 0)
                {
                    foreach (KeyValuePair<string, string> entry in rubyItems)
                    {
                        // Calls the TestDataSet overload of CompareValues, which trims and
                        // normalises the values before comparing them, unlike the custom overload.
                        status = CompareValues(ds, vmetrics, status, sbBuilder, javaItems, entry);
                    }
                }
                else
                {
                    if (!profile.HasCalculations)
                    {
                        sbBuilder.Append("The Ruby script has no calculation code.");
                    }
                    else
                    {
                        sbBuilder.Append("Error: There was no output from the Ruby script.");
                        status = false;
                    }
                }
                fileName = Profiler.Utilities.GetComparisonCsvFileName(ds.Name);
                testFiles.Add(fileName, sbBuilder.ToString());

                // Nothing is written to the package for a passing generated set.
                if (!status)
                {
                    // write all comparison files to package
                    foreach (KeyValuePair<string, string> entry in testFiles)
                    {
                        using (MemoryStream outMS = new MemoryStream(Encoding.UTF8.GetBytes(entry.Value)))
                        {
                            outPackage.PutFile(entry.Key, outMS, formEntry);
                        }
                    }
                }

                testFiles.Clear();
            }
            catch (Exception ex)
            {
                loggerUtility.LogException(ex, "Validator.RunValidation()");
                notificationUtility.NotifyException(ex, "Validator.RunValidation()");
                throw;
            }
            loggerUtility.LogDebug("Status = {0}", status);
            notificationUtility.NotifyDebug("Status = {0}", status);
            // The error entry goes only to the logger, not to the notifier.
            if (!status)
            {
                loggerUtility.LogError("Validation Error - FormId: {0} TestDataSet: {1}", formEntry.Id_Number, ds.Name);
            }
            loggerUtility.LogInfo("Ending Validator.RunValidation()");
            notificationUtility.NotifyInfo("Ending Validator.RunValidation()");
            return status;
        }

        /// <summary>
        /// Compares one Ruby key with the JavaScript map for a custom data set and returns either
        /// the status passed in or false. It checks the raw strings first, then the parsed numbers
        /// against Tolerance, then the error relative to the Ruby value. Example: Ruby "100" and
        /// JavaScript "100.00" differ as strings, but both parse to 100. The gap is 0, so the field
        /// is recorded as a CustomPrecisionMismatch and the set keeps passing.
        /// </summary>
        private bool CompareValues(CustomTestDataSet ds, ValidationMetrics vmetrics, bool status, StringBuilder sb, Dictionary<string, string> javaItems, KeyValuePair<string, string> entry)
        {
            if (javaItems.ContainsKey(entry.Key))
            {
                // The lookup uses the key exactly as parsed, with no trimming.
                FieldEntry fEntry = profile.Find(entry.Key);
                // A field the profile does not know, or one that is only a placeholder, is written
                // as a hidden match. It is never counted in the metrics and cannot fail the data
                // set.
                if (fEntry != null && fEntry.FieldType != FieldEntryType.PlaceHolder)
                {
                    // double.TryParse without a culture argument uses the current culture, so
                    // separators are read according to the machine's settings. A value that does
                    // not parse becomes 0. Two different non-numeric strings therefore both become
                    // 0 and land in the precision mismatch branch.
                    if (!double.TryParse(entry.Value, out double rAmount))
                    {
                        rAmount = 0;
                    }

                    if (!double.TryParse(javaItems[entry.Key], out double jAmount))
                    {
                        jAmount = 0;
                    }

                    // Exact string equality counts as a Match whether or not the values are
                    // numbers, so matching text values pass here too.
                    if (javaItems[entry.Key] == entry.Value)
                    {
                        vmetrics.AddValue(ds.Name, entry.Key, ValidationMetrics.ValidationErrorTypes.None, entry.Value, javaItems[entry.Key]);
                        sb.AppendFormat("Match,{0},{1},{2}\n", entry.Key, entry.Value, javaItems[entry.Key]);
                    }
                    else
                    {
                        // The raw strings differ but the numbers agree within Tolerance, for
                        // example "100" and "100.0". This case is recorded as a precision mismatch
                        // and does not fail the data set.
                        if (Math.Abs(rAmount - jAmount) < Tolerance)
                        {
                            vmetrics.AddValue(ds.Name, entry.Key, ValidationMetrics.ValidationErrorTypes.CustomPrecisionMismatch, entry.Value, javaItems[entry.Key]);
                            sb.AppendFormat("PrecisionMismatch,{0},{1},{2}\n", entry.Key, entry.Value, javaItems[entry.Key]);
                        }
                        else
                        {
                            // None here means neither rounding level applied, which sends the
                            // field to the ValueError branch below.
                            ValidationMetrics.ValidationErrorTypes errorType = ValidationMetrics.ValidationErrorTypes.None;
                            // This is the relative error against the Ruby value. For example, Ruby
                            // 100 and JavaScript 102 give 0.02, which is level 2 and fails the
                            // data set. Ruby 100 and JavaScript 100.5 give 0.005, which is level 1
                            // and passes. If rAmount is 0, the division gives infinity or NaN, so
                            // neither level matches and the result falls through to ValueError. A
                            // value that does not parse as a number is treated as 0 as well.
                            double errorAmount = Math.Abs(rAmount - jAmount) / Math.Abs(rAmount);
                            // Below 1% is recorded as level 1 and does not change status. Anything
                            // from 1% to 5% inclusive fails. Anything above 5% becomes a
                            // ValueError.
                            if (errorAmount < .01)
                            {
                                errorType = ValidationMetrics.ValidationErrorTypes.CustomRoundingErrorLevel1;
                            }
                            else if (errorAmount >= .01 && errorAmount <= .05)
                            {
                                errorType = ValidationMetrics.ValidationErrorTypes.CustomRoundingErrorLevel2;
                            }
                            // Level 1 is recorded in the metrics and the CSV but leaves status
                            // unchanged.
                            if (errorType == ValidationMetrics.ValidationErrorTypes.CustomRoundingErrorLevel1)
                            {
                                vmetrics.AddValue(ds.Name, entry.Key, errorType, entry.Value, javaItems[entry.Key]);
                                sb.AppendFormat("RoundingErrorLevel1,{0},{1},{2}\n", entry.Key, entry.Value, javaItems[entry.Key]);
                            }
                            else if (errorType == ValidationMetrics.ValidationErrorTypes.CustomRoundingErrorLevel2)
                            {
                                vmetrics.AddValue(ds.Name, entry.Key, errorType, entry.Value, javaItems[entry.Key]);
                                status = false;
                                sb.AppendFormat("RoundingErrorLevel2,{0},{1},{2}\n", entry.Key, entry.Value, javaItems[entry.Key]);
                            }
                            else
                            {
                                // Covers every gap above 5%. The field is recorded with both raw
                                // values, and the set fails.
                                vmetrics.AddValue(ds.Name, entry.Key, ValidationMetrics.ValidationErrorTypes.CustomValueError, entry.Value, javaItems[entry.Key]);
                                status = false;
                                sb.AppendFormat("ValueError,{0},{1},{2}\n", entry.Key, entry.Value, javaItems[entry.Key]);
                            }
                        }
                    }
                }
                else
                {
                    // A field that is unknown to the profile, or is a placeholder, still gets a
                    // row so the CSV lists every Ruby key, but its values are masked.
                    sb.AppendFormat("Match,{0},hidden,hidden\n", entry.Key);
                }
            }
            else
            {
                // The Ruby script produced a key that the JavaScript did not. This always fails
                // the data set. The comparison is driven only by the Ruby keys, so keys that
                // appear only in the JavaScript output are ignored.
                vmetrics.AddValue(ds.Name, entry.Key, ValidationMetrics.ValidationErrorTypes.CustomMissingData, entry.Value, string.Empty);
                // The JavaScript column of this row is left empty, and the warning is raised once
                // for each missing key.
                status = false;
                sb.AppendFormat("MissingData,{0},{1},\n", entry.Key, entry.Value);
                loggerUtility.LogWarning($"FormId: {vmetrics.IdNumber} - MissingData in Javascript output. There may be errors in the Javascript.");
                notificationUtility.NotifyWarning($"FormId: {vmetrics.IdNumber} - MissingData in Javascript output. There may be errors in the Javascript.");
            }

            return status;
        }

        /// <summary>
        /// Auto counterpart of the custom comparison, used by generated and threshold sets. Both
        /// values are trimmed and lose one trailing period, and a JavaScript ".00" is cut when the
        /// Ruby value is whole. Example: Ruby "5." and JavaScript "5" become "5" and "5" with no
        /// JavaScript trim, so they are a Match. Ruby "42" and JavaScript "42.00" become equal only
        /// after the cut, so they are an AutoPrecisionMismatch.
        /// </summary>
        private bool CompareValues(TestDataSet ds, ValidationMetrics vmetrics, bool status, StringBuilder sb, Dictionary<string, string> javaItems, KeyValuePair<string, string> entry)
        {
            if (javaItems.ContainsKey(entry.Key))
            {
                // Unlike the custom comparison, this one trims the key and both values before
                // comparing. It also strips a single trailing period, so "5." compares as "5".
                string key = entry.Key.Trim();
                // Only one trailing period is removed, so "5.." becomes "5.".
                string evalue = entry.Value.Trim();
                if (evalue.EndsWith("."))
                {
                    evalue = evalue.Substring(0, evalue.Length - 1);
                }
                // The profile is searched with the trimmed key, while the JavaScript map is still
                // indexed with the raw key.
                FieldEntry fEntry = profile.Find(key);
                if (fEntry != null && fEntry.FieldType != FieldEntryType.PlaceHolder)
                {
                    bool isRvalLong = false;
                    // Checks whether the normalised Ruby value is a whole number. "42" and "-7"
                    // pass, but "42.5" and "42.0" do not, so only a whole Ruby value enables the
                    // ".00" cut.
                    if (long.TryParse(evalue, out _))
                    {
                        isRvalLong = true;
                    }

                    if (!double.TryParse(evalue, out double rAmount))
                    {
                        rAmount = 0;
                    }

                    // Marks that normalisation changed the JavaScript text. Trimming on the Ruby
                    // side does not set it.
                    bool jvalueTrimmed = false;

                    // javaItems is keyed by the untrimmed key, so the lookups use it; the trimmed
                    // key names the field.
                    string jvalue = javaItems[entry.Key].Trim();
                    // A trailing period on the JavaScript side counts as a change, so "7." against
                    // Ruby "7" is not an exact Match.
                    if (jvalue.EndsWith("."))
                    {
                        jvalue = jvalue.Substring(0, jvalue.Length - 1);
                        jvalueTrimmed = true;
                    }
                    // When the Ruby value is a whole number, a JavaScript value ending in ".00" is
                    // cut back to compare as an integer. For example, Ruby "42" and JavaScript
                    // "42.00" become "42" and "42".
                    if (isRvalLong && jvalue.EndsWith(".00"))
                    {
                        // Only the ".00" form is cut. "42.0" or "42.000" keeps its decimals and
                        // falls through to the numeric checks, where it still agrees with 42
                        // within Tolerance.
                        jvalue = jvalue.Substring(0, jvalue.Length - 3);
                        jvalueTrimmed = true;
                    }

                    // Parsed after both cuts, so "42.00" and "42" give the same number.
                    if (!double.TryParse(jvalue, out double jAmount))
                    {
                        jAmount = 0;
                    }

                    // A JavaScript value that had to be trimmed never counts as an exact match,
                    // even when the strings are now equal. It drops to the tolerance check and is
                    // recorded as a PrecisionMismatch instead.
                    if (jvalue == evalue && !jvalueTrimmed)
                    {
                        // An exact Match records the normalised values. Every other row records
                        // the raw ones.
                        vmetrics.AddValue(ds.Name, key, ValidationMetrics.ValidationErrorTypes.None, evalue, jvalue);
                        sb.AppendFormat("Match,{0},{1},{2}\n", key, evalue, jvalue);
                    }
                    else
                    {
                        if (Math.Abs(rAmount - jAmount) < Tolerance)
                        {
                            // The metrics and the CSV record the original untrimmed values, not
                            // the normalised ones used for the comparison.
                            vmetrics.AddValue(ds.Name, key, ValidationMetrics.ValidationErrorTypes.AutoPrecisionMismatch, entry.Value, javaItems[entry.Key]);
                            sb.AppendFormat("PrecisionMismatch,{0},{1},{2}\n", key, entry.Value, javaItems[entry.Key]);
                        }
                        else
                        {
                            ValidationMetrics.ValidationErrorTypes errorType = ValidationMetrics.ValidationErrorTypes.None;
                            // Relative error against the Ruby value. Example: Ruby 200 and
                            // JavaScript 199 give 0.005, which is level 1 and passes. JavaScript
                            // 190 gives 0.05, which is level 2 because the upper bound is
                            // inclusive, and fails. JavaScript 180 gives 0.1, which is a
                            // ValueError.
                            double errorAmount = Math.Abs(rAmount - jAmount) / Math.Abs(rAmount);
                            if (errorAmount < .01)
                            {
                                errorType = ValidationMetrics.ValidationErrorTypes.AutoRoundingErrorLevel1;
                            }
                            else if (errorAmount >= .01 && errorAmount <= .05)
                            {
                                errorType = ValidationMetrics.ValidationErrorTypes.AutoRoundingErrorLevel2;
                            }
                            if (errorType == ValidationMetrics.ValidationErrorTypes.AutoRoundingErrorLevel1)
                            {
                                vmetrics.AddValue(ds.Name, key, errorType, entry.Value, javaItems[entry.Key]);
                                sb.AppendFormat("RoundingErrorLevel1,{0},{1},{2}\n", key, entry.Value, javaItems[entry.Key]);
                            }
                            else if (errorType == ValidationMetrics.ValidationErrorTypes.AutoRoundingErrorLevel2)
                            {
                                vmetrics.AddValue(ds.Name, key, errorType, entry.Value, javaItems[entry.Key]);
                                status = false;
                                sb.AppendFormat("RoundingErrorLevel2,{0},{1},{2}\n", key, entry.Value, javaItems[entry.Key]);
                            }
                            else
                            {
                                vmetrics.AddValue(ds.Name, key, ValidationMetrics.ValidationErrorTypes.AutoValueError, entry.Value, javaItems[entry.Key]);
                                status = false;
                                sb.AppendFormat("ValueError,{0},{1},{2}\n", key, entry.Value, javaItems[entry.Key]);
                            }
                        }
                    }
                }
                else
                {
                    sb.AppendFormat("Match,{0},hidden,hidden\n", key);
                }
            }
            else
            {
                // The missing-data entry uses the raw key, whereas the branches above record the
                // trimmed one.
                vmetrics.AddValue(ds.Name, entry.Key, ValidationMetrics.ValidationErrorTypes.AutoMissingData, entry.Value, string.Empty);
                status = false;
                sb.AppendFormat("MissingData,{0},{1},\n", entry.Key, entry.Value);
                loggerUtility.LogWarning($"FormId: {vmetrics.IdNumber} - MissingData in Javascript output. There may be errors in the Javascript.");
                notificationUtility.NotifyWarning($"FormId: {vmetrics.IdNumber} - MissingData in Javascript output. There may be errors in the Javascript.");
            }

            return status;
        }

        /// <summary>
        /// Runs one threshold data set. The threshold field is passed to AddOverrides on both
        /// sides, so the calculations keep the test value, and the outputs are split on newlines.
        /// On failure it writes the same files as RunValidation. It logs the full comparison CSV at
        /// debug level instead of writing an error entry.
        /// </summary>
        private bool RunThresholdValidation(TestDataSet ds, IReadWritePackage outPackage, IFormFileEntry formEntry, ValidationMetrics vmetrics, string rubyContents)
        {
            bool status = true;

            StringBuilder sbBuilder = new StringBuilder();

            Dictionary<string, string> testFiles = new Dictionary<string, string>();

            loggerUtility.LogInfo("Starting Validator.RunThresholdValidation()");
            notificationUtility.NotifyInfo("Starting Validator.RunThresholdValidation()");

            try
            {
                string resRuby = TestRubyScript(ds, rubyContents, testFiles);
                string fileName = Profiler.Utilities.GetRubyFileName(ds.Name);
                testFiles.Add(fileName, resRuby);

                string resJava = TestJavaScript(ds, outPackage, formEntry, testFiles);
                fileName = Profiler.Utilities.GetJsFileName(ds.Name);
                testFiles.Add(fileName, resJava);

                // Threshold output is split on newlines, not on \x03 like the other runs.
                // ParseResults still expects \x02 between the key and the value within each line.
                Dictionary<string, string> rubyItems = ParseResults(resRuby.Split(new[] { "\n" }, StringSplitOptions.RemoveEmptyEntries));
                // RunRuby has already turned \r\n into \n, but the JavaScript output is not
                // normalised. ParseResults strips the trailing \r that each JavaScript line keeps
                // after this split.
                Dictionary<string, string> javaItems = ParseResults(resJava.Split(new[] { "\n" }, StringSplitOptions.RemoveEmptyEntries));

                sbBuilder.AppendLine("Comparison,Ruby Key,Ruby Value,Javascript Value");
                if (rubyItems.Count > 0)
                {
                    foreach (KeyValuePair<string, string> entry in rubyItems)
                    {
                        status = CompareValues(ds, vmetrics, status, sbBuilder, javaItems, entry);
                    }
                }
                else
                {
                    if (!profile.HasCalculations)
                    {
                        sbBuilder.Append("The Ruby script has no calculation code.");
                    }
                    else
                    {
                        sbBuilder.Append("Error: There was no output from the Ruby script.");
                        status = false;
                    }
                }

                fileName = Profiler.Utilities.GetComparisonCsvFileName(ds.Name);
                testFiles.Add(fileName, sbBuilder.ToString());

                if (!status)
                {
                    // write all comparison files to package
                    foreach (KeyValuePair<string, string> entry in testFiles)
                    {
                        using (MemoryStream outMS = new MemoryStream(Encoding.UTF8.GetBytes(entry.Value)))
                        {
                            outPackage.PutFile(entry.Key, outMS, formEntry);
                        }
                    }
                }

                testFiles.Clear();
            }
            catch (Exception ex)
            {
                loggerUtility.LogException(ex, "Validator.RunThresholdValidation()");
                notificationUtility.NotifyException(ex, "Validator.RunThresholdValidation()");
                throw;
            }
            // The whole CSV text is logged and sent to the notifier whether the set passed or
            // failed.
            loggerUtility.LogDebug("Comparison:\n{0}\n", sbBuilder.ToString());
            loggerUtility.LogDebug("Status = {0}", status);
            notificationUtility.NotifyDebug("Comparison:\n{0}\n", sbBuilder.ToString());
            notificationUtility.NotifyDebug("Status = {0}", status);
            loggerUtility.LogInfo("Ending Validator.RunThresholdValidation()");
            notificationUtility.NotifyInfo("Ending Validator.RunThresholdValidation()");

            return status;
        }

        /// <summary>
        /// Builds and runs the JavaScript test for a custom data set and returns the process
        /// output, or an empty string when there is no text to run. The file is assembled in this
        /// order: the support libraries and form script up to the end of the profile class marker;
        /// a Profiles namespace holding the test classes and stubs; the profile factory; the
        /// opening of the calculation module; the form's field data section; the test assignments;
        /// and the form's calculation code to the end. The calls that run and dump the results come
        /// last.
        /// </summary>
        private string TestJavaScript(CustomTestDataSet ds, IReadWritePackage outPackage, IFormFileEntry formEntry, Dictionary<string, string> testFiles)
        {
            string ret = string.Empty;
            loggerUtility.LogInfo("Starting Validator.TestJavaScript()");
            notificationUtility.NotifyInfo("Starting Validator.TestJavaScript()");
            try
            {
                // The support libraries come first in the buffer. The Find*Position helpers then
                // search this combined text, so every offset below is measured from the start of
                // the support files, not from the form script.
                string jsPreFix = GetJavascriptSupportFiles();

                // pull designer javascript from out.zip
                string jsName = $@"web\{profile.Documentid}.js";
                // The web script name comes from profile.Documentid, so the profile must be set
                // before this runs.
                using (MemoryStream ms = outPackage.GetFile(jsName, formEntry))
                {
                    // This assumes the form's web script exists in the package. If GetFile returns
                    // null, Seek throws and the whole validation of this data set fails.
                    ms.Seek(0, SeekOrigin.Begin);
                    using (StreamReader sr = new StreamReader(ms))
                    {
                        jsPreFix += sr.ReadToEnd();
                    }
                }

                // jsPreFix already holds the support libraries, so this is false only when they
                // and the form script are all empty.
                if (!string.IsNullOrEmpty(jsPreFix))
                {
                    // The random name keeps parallel runs in the same WorkingPath from overwriting
                    // each other's scripts. WorkingPath is joined without a separator, so it must
                    // end with one.
                    string jsfile = WorkingPath + Path.GetRandomFileName();
                    // ChangeExtension replaces the random name's own extension with .js.
                    jsfile = Path.ChangeExtension(jsfile, ".js");
                    // OpenWrite does not truncate an existing file. The random name means the file
                    // is new here.
                    using (FileStream jsFS = File.OpenWrite(jsfile))
                    {
                        int nlen;
                        // Everything up to and including the profile class marker is copied
                        // unchanged. The test profile classes are then spliced in straight after
                        // it.
                        int npos = JavaScript.FindProfileClassesPosition(jsPreFix, out nlen);
                        // From here on, the file differs from jsPreFix. Everything after the
                        // marker is replaced by generated sections and by two later slices of
                        // jsPreFix.
                        byte[] contents = Encoding.UTF8.GetBytes(jsPreFix.Substring(0, npos + nlen));
                        jsFS.Write(contents, 0, contents.Length);

                        // Opens the SFForms and Profiles wrapper functions, which the write after
                        // the class loops closes. The stub classes attach themselves to Profiles
                        // inside them.
                        contents = Encoding.UTF8.GetBytes("\r\n\r\nvar SFForms;\r\n(function (SFForms) {\r\n    var Profiles;\r\n        (function (Profiles) {\r\n");
                        jsFS.Write(contents, 0, contents.Length);

                        // inject newly assigned formType classes
                        foreach (TestClassDataset classDS in ds.ProfileClasses)
                        {
                            // Each test class's code is written as given, with no separator
                            // between classes.
                            contents = Encoding.UTF8.GetBytes(classDS.JavaScriptCode);
                            jsFS.Write(contents, 0, contents.Length);
                        }

                        // add in missing profile classes for form
                        List<string> jsClassNames = new List<string>(StaticCode.ProfileClassNames);
                        // Each profile class name that no supplied test class covers gets an empty
                        // stub class. This stops the factory below from failing on an undefined
                        // constructor. The match is a substring test, so a class named
                        // "IndividualX" also covers "Individual".
                        foreach (string jsClass in jsClassNames)
                        {
                            bool found = false;
                            foreach (TestClassDataset classDS in ds.ProfileClasses)
                            {
                                if (classDS.Name.Contains(jsClass))
                                {
                                    found = true;
                                }
                            }
                            if (!found)
                            {
                                // For "Entity", this writes "var Entity = (function () { function
                                // Entity() {} return Entity;})();" followed by "Profiles.Entity =
                                // Entity;". The doubled braces in the interpolated string produce
                                // single braces in the output.
                                string ClassCode = $"var {jsClass} = (function () {{ function {jsClass}() {{}} return {jsClass};}})();\nProfiles.{jsClass} = {jsClass};\n\n";
                                contents = Encoding.UTF8.GetBytes(ClassCode);
                                jsFS.Write(contents, 0, contents.Length);
                            }
                        }

                        // The "|| (... = {})" pattern reuses an existing SFForms.Profiles object
                        // instead of replacing it, so classes from earlier text and from this
                        // block end up on the same object.
                        contents = Encoding.UTF8.GetBytes("\r\n    })(Profiles = SFForms.Profiles || (SFForms.Profiles = {}));\r\n})(SFForms || (SFForms = {}));\r\n");
                        jsFS.Write(contents, 0, contents.Length);

                        // inject profile factory
                        contents = Encoding.UTF8.GetBytes(GetProfileFactoryCode());
                        // The factory is written after the classes, so its create function finds
                        // the constructors already attached to Profiles when it is called.
                        jsFS.Write(contents, 0, contents.Length);

                        // Opens the CalculationModule wrappers and the refreshCalculations
                        // function without closing them. The form script text appended below
                        // supplies the rest of that function body and the closing braces.
                        StringBuilder sb = new StringBuilder();
                        sb.AppendLine();
                        sb.AppendLine("var SFForms;");
                        sb.AppendLine("(function (SFForms) {");
                        sb.AppendLine("    var CalculationModule;");
                        sb.AppendLine("        (function (CalculationModule) {");
                        sb.AppendLine("          function getCheckBoxList() {");
                        // Only the custom test passes the profile's check box array. The generated
                        // test writes an empty getCheckBoxList that returns undefined.
                        sb.AppendLine($"             return {profile.CheckBoxArray};");
                        sb.AppendLine("          }");
                        sb.AppendLine("          CalculationModule.getCheckBoxList = getCheckBoxList;");
                        sb.AppendLine("          function getFieldAttributes() {");
                        // GetFieldAttributesArray(true) supplies the body of getFieldAttributes,
                        // which must declare fieldAttributes for the return line that follows.
                        using (MemoryStream ms = profile.GetFieldAttributesArray(true))
                        {
                            ms.Seek(0, SeekOrigin.Begin);
                            StreamReader sr = new StreamReader(ms);
                            // jsName is reused to hold the field attribute text. The web script
                            // name is not needed after this point.
                            jsName = sr.ReadToEnd();
                            sr.Dispose();
                        }
                        sb.Append(jsName);
                        sb.AppendLine("            return fieldAttributes;");
                        sb.AppendLine("          }");
                        sb.AppendLine("          CalculationModule.getFieldAttributes = getFieldAttributes;");
                        sb.AppendLine(string.Empty);
                        sb.AppendLine(string.Empty);
                        sb.AppendLine("          function refreshCalculations() {");
                        // The profile precision is written as a literal and handed to
                        // StorageManager before any field assignment runs.
                        sb.AppendLine($"            var precision = {profile.Precision};");
                        sb.AppendLine("            var formInstanceId = SFForms.StorageManager.getCurrentFormInstanceId();");
                        sb.AppendLine("            SFForms.StorageManager.beginEdit(formInstanceId);");
                        sb.AppendLine("            SFForms.StorageManager.setPrecision(formInstanceId, precision);");

                        contents = Encoding.UTF8.GetBytes(sb.ToString());
                        jsFS.Write(contents, 0, contents.Length);

                        // insert field assignments
                        npos = JavaScript.FindFieldDataPosition(jsPreFix, out nlen);
                        // Only the field data section itself is copied, from npos for nlen
                        // characters. The form text between the profile class marker and this
                        // section is not written.
                        byte[] baFieldDataPart = Encoding.UTF8.GetBytes(jsPreFix.Substring(npos, nlen));
                        jsFS.Write(baFieldDataPart, 0, baFieldDataPart.Length);

                        // The test assignments follow the form's own field data, so a test value
                        // replaces any earlier assignment of the same field.
                        byte[] baInc = Encoding.UTF8.GetBytes(ds.DumpAssignJava());
                        jsFS.Write(baInc, 0, baInc.Length);

                        baInc = Encoding.UTF8.GetBytes("\r\n");
                        jsFS.Write(baInc, 0, baInc.Length);

                        // insert calculation code
                        npos = JavaScript.FindCalculationsPosition(jsPreFix);

                        // Radio fields that the custom data explicitly set, and that are not at
                        // their defaults, are handed to AddOverrides, so the calculation code does
                        // not reset them.
                        List<string> rnames = new List<string>();
                        foreach (CustomTestDataValue dataValue in ds.Values)
                        {
                            if (dataValue.Valuetype == CustomTestDataValueType.Radio)
                            {
                                if (!dataValue.DefaultValue)
                                {
                                    if (!string.IsNullOrWhiteSpace(dataValue.Value))
                                    {
                                        rnames.Add(dataValue.Name.Trim());
                                    }
                                }
                            }
                        }

                        // Everything from the calculations position to the end of jsPreFix is
                        // copied, so the text between the field data section and that position is
                        // left out.
                        string jsCalculations = JavaScript.AddOverrides(jsPreFix.Substring(npos), rnames);
                        byte[] baCalculations = Encoding.UTF8.GetBytes(jsCalculations);
                        jsFS.Write(baCalculations, 0, baCalculations.Length);

                        // The calculations are run and then all stored values are dumped to
                        // stdout. This dump is the text that ParseResults reads on the JavaScript
                        // side.
                        byte[] refresh = Encoding.UTF8.GetBytes("\r\nSFForms.CalculationModule.refreshCalculations();\r\nSFForms.StorageManager.DumpData(SFForms.StorageManager.getCurrentFormInstanceId(), SFForms.StorageManager.getPrecision(SFForms.StorageManager.getCurrentFormInstanceId()), SFForms.CalculationModule.getFieldAttributes());\r\n");
                        jsFS.Write(refresh, 0, refresh.Length);

                        // Flushed before the stream closes, so the read-back below sees the
                        // complete file.
                        jsFS.Flush();
                    }

                    // The assembled script is read back and kept with the comparison files, so it
                    // can be inspected when the data set fails.
                    jsPreFix = File.ReadAllText(jsfile);

                    // The generated script is stored under its test name. The validation method
                    // adds the raw output later under a different name.
                    string fileName = Profiler.Utilities.GetTestJsFileName(ds.Name);
                    testFiles.Add(fileName, jsPreFix);

                    // The temporary file is deleted only after RunJavaScript returns. An exception
                    // goes straight to the catch.
                    ret = RunJavaScript(jsfile);

                    if (File.Exists(jsfile))
                    {
                        File.Delete(jsfile);
                    }
                }
            }
            catch (Exception ex)
            {
                loggerUtility.LogException(ex, "Validator.TestJavaScript");
                notificationUtility.NotifyException(ex, "Validator.TestJavaScript");
                throw;
            }
            loggerUtility.LogDebug("Output : \n{0}\n", ret);
            notificationUtility.NotifyDebug("Output : \n{0}\n", ret);
            loggerUtility.LogInfo("Ending Validator.TestJavaScript()");
            notificationUtility.NotifyInfo("Ending Validator.TestJavaScript()");

            return ret;
        }

        /// <summary>
        /// Generated and threshold counterpart of the custom JavaScript builder. It differs in two
        /// places: getCheckBoxList gets no body, and the only protected field is the data set's
        /// ThresholdField.
        /// </summary>
        private string TestJavaScript(TestDataSet ds, IReadWritePackage outPackage, IFormFileEntry formEntry, Dictionary<string, string> testFiles)
        {
            string ret = string.Empty;
            loggerUtility.LogInfo("Starting Validator.TestJavaScript()");
            notificationUtility.NotifyInfo("Starting Validator.TestJavaScript()");
            try
            {
                // The support libraries are read again from the resources zip for every data set.
                string jsPreFix = GetJavascriptSupportFiles();

                // pull designer javascript from out.zip
                string jsName = $@"web\{profile.Documentid}.js";
                using (MemoryStream ms = outPackage.GetFile(jsName, formEntry))
                {
                    ms.Seek(0, SeekOrigin.Begin);
                    using (StreamReader sr = new StreamReader(ms))
                    {
                        jsPreFix += sr.ReadToEnd();
                    }
                }

                if (!string.IsNullOrEmpty(jsPreFix))
                {
                    string jsfile = WorkingPath + Path.GetRandomFileName();
                    jsfile = Path.ChangeExtension(jsfile, ".js");
                    using (FileStream jsFS = File.OpenWrite(jsfile))
                    {
                        int nlen;
                        // As in the custom builder, offsets are measured in jsPreFix, which starts
                        // with the support libraries.
                        int npos = JavaScript.FindProfileClassesPosition(jsPreFix, out nlen);
                        byte[] contents = Encoding.UTF8.GetBytes(jsPreFix.Substring(0, npos + nlen));
                        jsFS.Write(contents, 0, contents.Length);

                        contents = Encoding.UTF8.GetBytes("\r\n\r\nvar SFForms;\r\n(function (SFForms) {\r\n    var Profiles;\r\n        (function (Profiles) {\r\n");
                        jsFS.Write(contents, 0, contents.Length);

                        // inject newly assigned formType classes
                        foreach (TestClassDataset classDS in ds.ProfileClasses)
                        {
                            contents = Encoding.UTF8.GetBytes(classDS.JavaScriptCode);
                            jsFS.Write(contents, 0, contents.Length);
                        }

                        // add in missing profile classes for form
                        List<string> jsClassNames = new List<string>(StaticCode.ProfileClassNames);
                        foreach (string jsClass in jsClassNames)
                        {
                            bool found = false;
                            foreach (TestClassDataset classDS in ds.ProfileClasses)
                            {
                                if (classDS.Name.Contains(jsClass))
                                {
                                    found = true;
                                }
                            }
                            if (!found)
                            {
                                string ClassCode = $"var {jsClass} = (function () {{ function {jsClass}() {{}} return {jsClass};}})();\nProfiles.{jsClass} = {jsClass};\n\n";
                                contents = Encoding.UTF8.GetBytes(ClassCode);
                                jsFS.Write(contents, 0, contents.Length);
                            }
                        }

                        contents = Encoding.UTF8.GetBytes("\r\n    })(Profiles = SFForms.Profiles || (SFForms.Profiles = {}));\r\n})(SFForms || (SFForms = {}));\r\n");
                        jsFS.Write(contents, 0, contents.Length);

                        // inject profile factory
                        contents = Encoding.UTF8.GetBytes(GetProfileFactoryCode());
                        jsFS.Write(contents, 0, contents.Length);

                        StringBuilder sb = new StringBuilder();
                        sb.AppendLine();
                        sb.AppendLine("var SFForms;");
                        sb.AppendLine("(function (SFForms) {");
                        sb.AppendLine("    var CalculationModule;");
                        sb.AppendLine("        (function (CalculationModule) {");
                        sb.AppendLine("          function getCheckBoxList() {");
                        sb.AppendLine("          }");
                        sb.AppendLine("          CalculationModule.getCheckBoxList = getCheckBoxList;");
                        sb.AppendLine("          function getFieldAttributes() {");
                        using (MemoryStream ms = profile.GetFieldAttributesArray(true))
                        {
                            ms.Seek(0, SeekOrigin.Begin);
                            StreamReader sr = new StreamReader(ms);
                            jsName = sr.ReadToEnd();
                            sr.Dispose();
                        }
                        sb.Append(jsName);
                        sb.AppendLine("            return fieldAttributes;");
                        sb.AppendLine("          }");
                        sb.AppendLine("          CalculationModule.getFieldAttributes = getFieldAttributes;");
                        sb.AppendLine(string.Empty);
                        sb.AppendLine(string.Empty);
                        sb.AppendLine("          function refreshCalculations() {");
                        sb.AppendLine($"            var precision = {profile.Precision};");
                        sb.AppendLine("            var formInstanceId = SFForms.StorageManager.getCurrentFormInstanceId();");
                        sb.AppendLine("            SFForms.StorageManager.beginEdit(formInstanceId);");
                        sb.AppendLine("            SFForms.StorageManager.setPrecision(formInstanceId, precision);");

                        contents = Encoding.UTF8.GetBytes(sb.ToString());
                        jsFS.Write(contents, 0, contents.Length);

                        // insert field assignments
                        npos = JavaScript.FindFieldDataPosition(jsPreFix, out nlen);
                        byte[] baFieldDataPart = Encoding.UTF8.GetBytes(jsPreFix.Substring(npos, nlen));
                        jsFS.Write(baFieldDataPart, 0, baFieldDataPart.Length);

                        byte[] baInc = Encoding.UTF8.GetBytes(ds.DumpAssignJava());
                        jsFS.Write(baInc, 0, baInc.Length);

                        baInc = Encoding.UTF8.GetBytes("\r\n");
                        jsFS.Write(baInc, 0, baInc.Length);

                        // insert calculation code
                        npos = JavaScript.FindCalculationsPosition(jsPreFix);

                        // For a threshold data set, only the threshold field is protected from
                        // being recalculated. A data set without one passes a null or empty name
                        // here.
                        List<string> rnames = new List<string>() { ds.ThresholdField };
                        // The calculation slice is written with only the threshold field
                        // overridden, which matches the Ruby side of the same data set.
                        string jsCalculations = JavaScript.AddOverrides(jsPreFix.Substring(npos), rnames);
                        byte[] baCalculations = Encoding.UTF8.GetBytes(jsCalculations);
                        jsFS.Write(baCalculations, 0, baCalculations.Length);

                        byte[] refresh = Encoding.UTF8.GetBytes("\r\nSFForms.CalculationModule.refreshCalculations();\r\nSFForms.StorageManager.DumpData(SFForms.StorageManager.getCurrentFormInstanceId(), SFForms.StorageManager.getPrecision(SFForms.StorageManager.getCurrentFormInstanceId()), SFForms.CalculationModule.getFieldAttributes());\r\n");
                        jsFS.Write(refresh, 0, refresh.Length);

                        jsFS.Flush();
                    }

                    jsPreFix = File.ReadAllText(jsfile);
                    string fileName = Profiler.Utilities.GetTestJsFileName(ds.Name);
                    testFiles.Add(fileName, jsPreFix);

                    ret = RunJavaScript(jsfile);

                    if (File.Exists(jsfile))
                    {
                        File.Delete(jsfile);
                    }
                }
            }
            catch (Exception ex)
            {
                loggerUtility.LogException(ex, "Validator.TestJavaScript()");
                notificationUtility.NotifyException(ex, "Validator.TestJavaScript()");
                throw;
            }
            loggerUtility.LogDebug("Output : \n{0}\n", ret);
            notificationUtility.NotifyDebug("Output : \n{0}\n", ret);
            loggerUtility.LogInfo("Ending Validator.TestJavaScript()");
            notificationUtility.NotifyInfo("Ending Validator.TestJavaScript()");

            return ret;
        }

        /// <summary>
        /// Returns JavaScript that adds ProfileFactory.create to SFForms.Profiles. create maps six
        /// profile type names to constructors on Profiles. The switch has no default, so any other
        /// name makes create return undefined.
        /// </summary>
        private string GetProfileFactoryCode()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine();
            sb.AppendLine("var SFForms;");
            sb.AppendLine("(function (SFForms) {");
            sb.AppendLine("    var Profiles;");
            sb.AppendLine("    (function (Profiles) {");
            sb.AppendLine("        var ProfileFactory;");
            sb.AppendLine("        (function (ProfileFactory) {");
            sb.AppendLine("            function create(profileType) {");
            // A JavaScript switch compares with strict equality, so the profile type names are
            // case-sensitive.
            sb.AppendLine("                switch (profileType) {");
            sb.AppendLine("                    case 'Individual':");
            sb.AppendLine("                        return new Profiles.Individual();");
            sb.AppendLine("                    case 'Entity':");
            sb.AppendLine("                        return new Profiles.Entity();");
            sb.AppendLine("                    case 'Fcc':");
            sb.AppendLine("                        return new Profiles.Fcc();");
            sb.AppendLine("                    case 'Preparer':");
            sb.AppendLine("                        return new Profiles.Preparer();");
            sb.AppendLine("                    case 'Fiduciary':");
            sb.AppendLine("                        return new Profiles.Fiduciary();");
            sb.AppendLine("                    case 'Ixvenor':");
            sb.AppendLine("                        return new Profiles.Ixvenor();");
            sb.AppendLine("                }");
            sb.AppendLine("            }");
            sb.AppendLine("            ProfileFactory.create = create;");
            // Each wrapper uses the same "||" pattern, so the factory is added to the Profiles
            // object built by the earlier block rather than to a new one.
            sb.AppendLine("        })(ProfileFactory = Profiles.ProfileFactory || (Profiles.ProfileFactory = {}));");
            sb.AppendLine("    })(Profiles = SFForms.Profiles || (SFForms.Profiles = {}));");
            sb.AppendLine("})(SFForms || (SFForms = {}));");
            sb.AppendLine();
            return sb.ToString();
        }

        /// <summary>
        /// Reads eight support libraries from the resources zip and joins them in a fixed order. It
        /// returns an empty string if the zip cannot be opened. A new package is created and opened
        /// on every call, and each TestJavaScript call makes one, so the zip is read once per data
        /// set.
        /// </summary>
        private string GetJavascriptSupportFiles()
        {
            string jsPreFix = string.Empty;
            loggerUtility.LogInfo("Starting Validator.GetJavascriptSupportFiles()");
            notificationUtility.NotifyInfo("Starting Validator.GetJavascriptSupportFiles()");
            try
            {
                // The support libraries are loaded from the resources zip in a fixed order. Each
                // library relies on the ones before it. A file missing from the zip is skipped
                // without any error.
                IReadWritePackage inPackage = packageFactory.CreatePackage(loggerUtility, notificationUtility, PackageFileType.zipxml, WorkingPath);
                // The zip path is read from configuration on each call, so a replaced
                // Configuration takes effect from the next data set.
                inPackage.SetPackageFile(configuration.FormConversionResources);

                // If Open fails, nothing is read and Close is not called. The empty result leaves
                // only the form script in jsPreFix.
                if (inPackage.Open())
                {

                    // Files are appended with no separator between them, so the end of one library
                    // runs straight into the start of the next.
                    using (MemoryStream ms = inPackage.GetFile("moment.js", null))
                    {
                        if (ms != null)
                        {
                            ms.Seek(0, SeekOrigin.Begin);
                            using (StreamReader sr = new StreamReader(ms))
                            {
                                jsPreFix += sr.ReadToEnd();
                            }
                        }
                    }

                    using (MemoryStream ms = inPackage.GetFile("Time.js", null))
                    {
                        if (ms != null)
                        {
                            ms.Seek(0, SeekOrigin.Begin);
                            using (StreamReader sr = new StreamReader(ms))
                            {
                                jsPreFix += sr.ReadToEnd();
                            }
                        }
                    }

                    using (MemoryStream ms = inPackage.GetFile("collections.js", null))
                    {
                        if (ms != null)
                        {
                            ms.Seek(0, SeekOrigin.Begin);
                            using (StreamReader sr = new StreamReader(ms))
                            {
                                jsPreFix += sr.ReadToEnd();
                            }
                        }
                    }

                    using (MemoryStream ms = inPackage.GetFile("StringPrototypes.js", null))
                    {
                        if (ms != null)
                        {
                            ms.Seek(0, SeekOrigin.Begin);
                            using (StreamReader sr = new StreamReader(ms))
                            {
                                jsPreFix += sr.ReadToEnd();
                            }
                        }
                    }

                    using (MemoryStream ms = inPackage.GetFile("NumberPrototypes.js", null))
                    {
                        if (ms != null)
                        {
                            ms.Seek(0, SeekOrigin.Begin);
                            using (StreamReader sr = new StreamReader(ms))
                            {
                                jsPreFix += sr.ReadToEnd();
                            }
                        }
                    }

                    using (MemoryStream ms = inPackage.GetFile("ArrayPrototypes.js", null))
                    {
                        if (ms != null)
                        {
                            ms.Seek(0, SeekOrigin.Begin);
                            using (StreamReader sr = new StreamReader(ms))
                            {
                                jsPreFix += sr.ReadToEnd();
                            }
                        }
                    }

                    using (MemoryStream ms = inPackage.GetFile("storage.js", null))
                    {
                        if (ms != null)
                        {
                            ms.Seek(0, SeekOrigin.Begin);
                            using (StreamReader sr = new StreamReader(ms))
                            {
                                jsPreFix += sr.ReadToEnd();
                            }
                        }
                    }

                    using (MemoryStream ms = inPackage.GetFile("SFForms.js", null))
                    {
                        if (ms != null)
                        {
                            ms.Seek(0, SeekOrigin.Begin);
                            using (StreamReader sr = new StreamReader(ms))
                            {
                                jsPreFix += sr.ReadToEnd();
                            }
                        }
                    }

                    inPackage.Close();
                }
            }
            catch (Exception ex)
            {
                loggerUtility.LogException(ex, "Validator.GetJavascriptSupportFiles()");
                notificationUtility.NotifyException(ex, "Validator.GetJavascriptSupportFiles()");
                throw;
            }
            loggerUtility.LogInfo("Ending Validator.GetJavascriptSupportFiles()");
            notificationUtility.NotifyInfo("Ending Validator.GetJavascriptSupportFiles()");
            return jsPreFix;
        }

        /// <summary>
        /// Starts the configured JavaScript runner on jsfile and returns everything it writes to
        /// standard output. There is no WaitForExit or timeout: the call returns once standard
        /// output reaches its end. If no process starts, a fixed error text is returned as the
        /// output instead.
        /// </summary>
        private string RunJavaScript(string jsfile)
        {
            loggerUtility.LogInfo("Starting Validator.RunJavaScript()");
            notificationUtility.NotifyInfo("Starting Validator.RunJavaScript()");
            string result;
            try
            {
                // Both values are read from configuration on each call.
                string customExePath = configuration.JsExecutablePath;
                string customArgsFormat = configuration.JsArgumentsFormat;

                // The executable and argument format come from configuration. {0} in the argument
                // format is replaced by the script path.
                Process proc = Process.Start(new ProcessStartInfo(customExePath)
                {
                    Arguments = string.Format(customArgsFormat, jsfile),
                    RedirectStandardInput = true,
                    RedirectStandardOutput = true,
                    UseShellExecute = false,
                    WindowStyle = ProcessWindowStyle.Hidden,
                    CreateNoWindow = true
                });
                // Process.Start returns null when no new process was started. That case yields an
                // error text, not an exception.
                if (proc != null)
                {
                    // Standard output is first copied to a .out file next to the script and then
                    // read back as bytes.
                    string outfile = $"{jsfile}.out";
                    // OpenOrCreate does not truncate an existing file. The random script name
                    // makes the .out name new as well.
                    using (FileStream writer = new FileStream(outfile, FileMode.OpenOrCreate))
                    {
                        // The whole of stdout is read before anything else happens. Standard error
                        // is not redirected, so error output from the script does not appear in
                        // the comparison.
                        proc.StandardOutput.BaseStream.CopyTo(writer);
                    }
                    byte[] buff = File.ReadAllBytes(outfile);
                    for (int i = 0; i < buff.Length; i++)
                    {
                        // NUL bytes are replaced with spaces, so the output decodes and splits as
                        // plain text. The \x02 and \x03 separators are kept as they are.
                        if (buff[i] == 0)
                        {
                            buff[i] = 32;
                        }
                    }
                    // The output is decoded with the system ANSI code page, not UTF-8, so
                    // characters outside that code page in the output may not round-trip.
                    result = Encoding.Default.GetString(buff);
                    // Close frees the Process object's resources. The process has already closed
                    // its standard output by this point.
                    proc.Close();

                    if (File.Exists(outfile))
                    {
                        File.Delete(outfile);
                    }
                }
                else
                {
                    // This text has no \x02, so ParseResults yields nothing for it. On the
                    // JavaScript side, every Ruby key then becomes MissingData.
                    result = "Error: Process failed to start.";
                }
            }
            catch (Exception ex)
            {
                loggerUtility.LogException(ex, "Validator.RunJavaScript()");
                notificationUtility.NotifyException(ex, "Validator.RunJavaScript()");
                throw;
            }

            loggerUtility.LogDebug("Output : \n{0}\n", result);
            notificationUtility.NotifyDebug("Output : \n{0}\n", result);
            loggerUtility.LogInfo("Ending Validator.RunJavaScript()");
            notificationUtility.NotifyInfo("Ending Validator.RunJavaScript()");

            return result;
        }

        /// <summary>
        /// Builds and runs the Ruby test for a custom data set and returns its output, or an empty
        /// string when there is no script. The file holds the script with the test profile classes,
        /// cut at the end of the field data section. The test assignments and a newline follow,
        /// then the calculation code from the calculations position, with the radio overrides
        /// applied.
        /// </summary>
        private string TestRubyScript(CustomTestDataSet ds, string rubyContents, Dictionary<string, string> testFiles)
        {
            string tmpRubyContent = rubyContents;

            string ret = string.Empty;

            loggerUtility.LogInfo("Starting Validator.TestRubyScript()");
            notificationUtility.NotifyInfo("Starting Validator.TestRubyScript()");
            try
            {
                if (!string.IsNullOrEmpty(tmpRubyContent))
                {
                    // Named the same way as on the JavaScript side: WorkingPath plus a random
                    // name, with the extension changed to .rb.
                    string rbfile = WorkingPath + Path.GetRandomFileName();
                    rbfile = Path.ChangeExtension(rbfile, ".rb");
                    using (FileStream rubyFS = File.OpenWrite(rbfile))
                    {
                        // The dataset's profile classes, the same values its JavaScript gets.
                        tmpRubyContent = ReplaceProfileClasses(tmpRubyContent, ds.ProfileClasses);

                        int markerLength;
                        // The script is cut at the field data section. Everything up to its end is
                        // kept, the test assignments come next, and the calculation code follows.
                        // Because of this order, the test values replace the defaults before any
                        // calculation reads them.
                        int contpos = RubyScript.FindFieldDataPosition(tmpRubyContent, out markerLength);
                        // The prefix ends at contpos plus markerLength, so the field data section
                        // itself is kept and the assignments land right after it.
                        byte[] newRubyPreFix = Encoding.UTF8.GetBytes(tmpRubyContent.Substring(0, contpos + markerLength));

                        rubyFS.Write(newRubyPreFix, 0, newRubyPreFix.Length);
                        byte[] baInc = Encoding.UTF8.GetBytes(ds.DumpAssignRuby());
                        rubyFS.Write(baInc, 0, baInc.Length);

                        baInc = Encoding.UTF8.GetBytes("\n");
                        rubyFS.Write(baInc, 0, baInc.Length);

                        // The calculations position is found in the same rebuilt text, and
                        // everything from it to the end is written. The text between the field
                        // data section and this position is left out.
                        contpos = RubyScript.FindCalculationsPosition(tmpRubyContent);

                        List<string> rnames = new List<string>();
                        // The radio selection rule is the same as in the custom JavaScript
                        // builder, so both scripts protect the same fields.
                        foreach (CustomTestDataValue dataValue in ds.Values)
                        {
                            if (dataValue.Valuetype == CustomTestDataValueType.Radio)
                            {
                                if (!dataValue.DefaultValue)
                                {
                                    if (!string.IsNullOrWhiteSpace(dataValue.Value))
                                    {
                                        rnames.Add(dataValue.Name.Trim());
                                    }
                                }
                            }
                        }

                        // call AddOverrides to setup up any radio values
                        string rubyCalculations = RubyScript.AddOverrides(tmpRubyContent.Substring(contpos), rnames);
                        byte[] baCalculations = Encoding.UTF8.GetBytes(rubyCalculations);
                        rubyFS.Write(baCalculations, 0, baCalculations.Length);

                        rubyFS.Flush();
                    }

                    // Read back after the stream is closed, so the stored copy is exactly what
                    // Ruby runs.
                    tmpRubyContent = File.ReadAllText(rbfile);

                    string fileName = Profiler.Utilities.GetTestRubyFileName(ds.Name);
                    testFiles.Add(fileName, tmpRubyContent);

                    // RunRuby returns the output with \r\n already turned into \n.
                    ret = RunRuby(rbfile);

                    if (File.Exists(rbfile))
                    {
                        File.Delete(rbfile);
                    }
                }
            }
            catch (Exception ex)
            {
                loggerUtility.LogException(ex, "Validator.TestRubyScript");
                notificationUtility.NotifyException(ex, "Validator.TestRubyScript");
                throw;
            }
            loggerUtility.LogDebug("Output :\n{0}\n", ret);
            notificationUtility.NotifyDebug("Output :\n{0}\n", ret);
            loggerUtility.LogInfo("Ending Validator.TestRubyScript()");
            notificationUtility.NotifyInfo("Ending Validator.TestRubyScript()");

            return ret;

        }

        /// <summary>
        /// Generated and threshold counterpart of the custom Ruby builder. The only override passed
        /// to AddOverrides is the data set's ThresholdField.
        /// </summary>
        private string TestRubyScript(TestDataSet ds, string rubyContents, Dictionary<string, string> testFiles)
        {
            string tmpRubyContent = rubyContents;

            string ret = string.Empty;

            loggerUtility.LogInfo("Starting Validator.TestRubyScript()");
            notificationUtility.NotifyInfo("Starting Validator.TestRubyScript()");
            try
            {
                if (!string.IsNullOrEmpty(tmpRubyContent))
                {
                    string rbfile = WorkingPath + Path.GetRandomFileName();
                    rbfile = Path.ChangeExtension(rbfile, ".rb");
                    using (FileStream rubyFS = File.OpenWrite(rbfile))
                    {
                        tmpRubyContent = ReplaceProfileClasses(tmpRubyContent, ds.ProfileClasses);

                        int markerLength;
                        // Positions are found again in the rebuilt script, because the class
                        // splice moved every offset after the profile class marker.
                        int contpos = RubyScript.FindFieldDataPosition(tmpRubyContent, out markerLength);
                        byte[] newRubyPreFix = Encoding.UTF8.GetBytes(tmpRubyContent.Substring(0, contpos + markerLength));

                        rubyFS.Write(newRubyPreFix, 0, newRubyPreFix.Length);
                        byte[] baInc = Encoding.UTF8.GetBytes(ds.DumpAssignRuby());
                        rubyFS.Write(baInc, 0, baInc.Length);

                        baInc = Encoding.UTF8.GetBytes("\n");
                        rubyFS.Write(baInc, 0, baInc.Length);

                        contpos = RubyScript.FindCalculationsPosition(tmpRubyContent);

                        // For a non-threshold set, this list holds a single null or empty entry,
                        // and that is what AddOverrides receives.
                        List<string> rnames = new List<string>() { ds.ThresholdField };
                        string rubyCalculations = RubyScript.AddOverrides(tmpRubyContent.Substring(contpos), rnames);
                        byte[] baCalculations = Encoding.UTF8.GetBytes(rubyCalculations);
                        rubyFS.Write(baCalculations, 0, baCalculations.Length);

                        rubyFS.Flush();
                    }

                    tmpRubyContent = File.ReadAllText(rbfile);

                    string fileName = Profiler.Utilities.GetTestRubyFileName(ds.Name);
                    testFiles.Add(fileName, tmpRubyContent);

                    ret = RunRuby(rbfile);

                    if (File.Exists(rbfile))
                    {
                        File.Delete(rbfile);
                    }
                }
            }
            catch (Exception ex)
            {
                loggerUtility.LogException(ex, "Validator.TestRubyScript()");
                notificationUtility.NotifyException(ex, "Validator.TestRubyScript()");
                throw;
            }
            loggerUtility.LogDebug("Output :\n{0}\n", ret);
            notificationUtility.NotifyDebug("Output :\n{0}\n", ret);
            loggerUtility.LogInfo("Ending Validator.TestRubyScript()");
            notificationUtility.NotifyInfo("Ending Validator.TestRubyScript()");

            return ret;
        }

        /// <summary>
        /// The script's own profile class section is replaced by the test classes. The text from
        /// the profile class marker up to the field data section is dropped.
        /// </summary>
        private static string ReplaceProfileClasses(string rubyContents, List<TestClassDataset> profileClasses)
        {
            // Example: with the marker at position 100 and the field data section at 400,
            // characters 0 to 99 are kept, the test classes' Ruby code follows, and the text from
            // 400 on is appended.
            int npos = RubyScript.FindProfileClassesPosition(rubyContents);
            string newRubyTop = rubyContents.Substring(0, npos);
            foreach (TestClassDataset classDS in profileClasses)
            {
                // Each class's code is appended as given, with no separator. An empty list removes
                // the section entirely.
                newRubyTop += classDS.RubyCode;
            }

            // The field data position is found in the original text, not in newRubyTop, so the
            // splice does not shift it.
            int fieldDataPos = RubyScript.FindFieldDataPosition(rubyContents, out _);
            return newRubyTop + rubyContents.Substring(fieldDataPos);
        }

        /// <summary>
        /// Comments out whole lines that begin with "mb.Call(" or "messageBox(" and returns the
        /// rebuilt script. Example: "  mb.Call(x)" becomes "#   mb.Call(x)", which keeps the
        /// original indentation after the hash.
        /// </summary>
        private string DisableMessageBoxCalls(string tmpRubyContent)
        {
            string ret = string.Empty;

            string strMessageBoxCallType1 = "mb.Call(";
            string strMessageBoxCallType2 = "messageBox(";

            if (tmpRubyContent != null && tmpRubyContent.Trim().Length > 0)
            {
                // The script is split on \n only, so lines ending in \r keep it. Only lines that
                // begin with one of the two calls, after trimming, are turned into Ruby comments.
                // Calls placed in the middle of a line are left alone.
                string[] scriptLines = tmpRubyContent.Split(new[] { '\n' });
                foreach (string val in scriptLines)
                {
                    string strVal = val;

                    // StartsWith here is case-sensitive, so a line beginning "MessageBox(" is not
                    // matched.
                    if (val.Trim().StartsWith(strMessageBoxCallType1) || val.Trim().StartsWith(strMessageBoxCallType2))
                    {
                        strVal = "# " + val;
                    }

                    // Every line gets a "\n" added, so the result ends with one extra newline.
                    // Null or blank input returns an empty string, which Run treats as "no
                    // script".
                    ret = ret + strVal + "\n";
                }
            }
            return ret;
        }

        /// <summary>
        /// Starts the configured Ruby interpreter on rubyFile and returns its standard output, with
        /// NUL bytes turned into spaces and \r\n into \n. As with RunJavaScript, there is no
        /// timeout, and the call returns when standard output ends.
        /// </summary>
        private string RunRuby(string rubyFile)
        {
            loggerUtility.LogInfo("Starting Validator.RunRuby()");
            notificationUtility.NotifyInfo("Starting Validator.RunRuby()");
            string result;
            try
            {
                string customExePath = configuration.RubyExecutablePath;
                string customArgsFormat = configuration.RubyArgumentsFormat;

                // The argument format gets two values: {0} is the script path and {1} is the same
                // .out path that standard output is copied into below.
                Process proc = Process.Start(new ProcessStartInfo(customExePath)
                {
                    Arguments = string.Format(customArgsFormat, rubyFile, $"{rubyFile}.out"),
                    RedirectStandardInput = true,
                    RedirectStandardOutput = true,
                    UseShellExecute = false,
                    CreateNoWindow = true
                });
                if (proc != null)
                {
                    string outfile = $"{rubyFile}.out";
                    using (FileStream writer = new FileStream(outfile, FileMode.OpenOrCreate))
                    {
                        proc.StandardOutput.BaseStream.CopyTo(writer);
                    }
                    byte[] buff = File.ReadAllBytes(outfile);
                    for (int i = 0; i < buff.Length; i++)
                    {
                        if (buff[i] == 0)
                        {
                            buff[i] = 32;
                        }
                    }
                    result = Encoding.Default.GetString(buff);
                    proc.Close();

                    if (File.Exists(outfile))
                    {
                        File.Delete(outfile);
                    }
                }
                else
                {
                    // Like the JavaScript error text, this has no \x02, so it parses to an empty
                    // map. For a form with calculations, the set then fails with the no-output
                    // message.
                    result = "Error: Ruby Process failed to start.";
                }

                // Line endings are normalised to \n, so the Ruby output splits the same way as the
                // JavaScript output in the threshold pass.
                result = result.Replace("\r\n", "\n");
            }
            catch (Exception ex)
            {
                loggerUtility.LogException(ex, "Validator.RunRuby()");
                notificationUtility.NotifyException(ex, "Validator.RunRuby()");
                throw;
            }

            loggerUtility.LogDebug("Output :\n{0}\n", result);
            notificationUtility.NotifyDebug("Output :\n{0}\n", result);
            loggerUtility.LogInfo("Ending Validator.RunRuby()");
            notificationUtility.NotifyInfo("Ending Validator.RunRuby()");
            return result;
        }

        /// <summary>
        /// Handlers run synchronously on the validating thread, so a slow handler delays the
        /// validation.
        /// </summary>
        private void NotifyStatusChange(ConversionEventArgs eventArgs)
        {
            // The copy taken by ?. means a subscriber removed on another thread does not cause a
            // null reference here.
            StatusChange?.Invoke(this, eventArgs);
        }
    }
}
