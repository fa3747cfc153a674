/*
 * Profiles one form entry of a package and writes a companion ".out" package next to it. Run
 * drives the whole pipeline. It clears the shared profileData, builds the field list from doc.xml
 * through the Process*Item methods and applies the doc.link page data. It then runs the
 * RubyScript-based checks, flagging steps and scans over doc.rb, demotes numeric fields using the
 * test_*.zip datasets, and copies each input file under "original\" in the output package. All
 * results gather in the single profileData instance, which the caller receives through CopyFrom
 * even when a step fails. The private steps log and rethrow, leaving recovery to Run, which closes
 * both packages and returns false instead of throwing.
 */
using FormConversion.Shared.Contracts;
using FormConversion.Shared.DataGenerator;
using FormConversion.Shared.Exceptions;
using FormConversion.Shared.Forms;
using FormConversion.Shared.Handlers;
using FormConversion.Shared.Profiler;
using FormConversion.Shared.ScriptConverter;
using Ionic.Zip;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.Store;
using Lucene.Net.Util;
using Unity;
using STFWrapperCS;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace FormConversion.Profiler
{
    /// <summary>
    /// Profiles one form entry of a package: builds the field list from doc.xml, refines field
    /// types and flags from doc.link, doc.rb and the test_*.zip datasets, then copies every input
    /// file into the output package.
    /// </summary>
    [Serializable()]
    public sealed class Profiler : IDisposable, IProfiler
    {
        /// <summary>
        /// Excluded from serialization, like the notifier below. Most private steps write a
        /// "Starting" and an "Ending" message to this logger, and they hand any exception to
        /// LogException before rethrowing it.
        /// </summary>
        [NonSerialized()]
        private readonly ILoggerUtility loggerUtility;
        /// <summary>
        /// Receives nearly the same messages as the logger. The per-file lines of
        /// TransferOriginalFiles and the TabIn/TabOut indentation around the threshold scan go to
        /// the logger only.
        /// </summary>
        [NonSerialized()]
        private readonly INotificationUtility notificationUtility;
        /// <summary>
        /// Supplies the word list that ProfilePdfFile joins and indexes. No other method here reads
        /// it.
        /// </summary>
        private readonly IPdfInformationTool informationTool;
        /// <summary>
        /// The one store that every step reads and writes. The Process*Item methods add fields,
        /// later steps look them up by name and change their types and flags, and Run copies the
        /// store out at the end. The reference never changes, but its contents are cleared at the
        /// start of each Run and released by Dispose.
        /// </summary>
        private readonly IProfileData profileData;

        #region Constructor and Destructor

        /// <summary>
        /// RubyScript receives the logger and notifier through static members, so every Profiler
        /// shares them and the most recently constructed instance's utilities are the ones used.
        /// </summary>
        public Profiler(IUnityContainer container)
        {
            // Resolve throws when the container has no registration for the requested interface.
            // The logger, the notifier and the PDF information tool must all be registered before
            // a Profiler is built.
            loggerUtility = container.Resolve<ILoggerUtility>();
            notificationUtility = container.Resolve<INotificationUtility>();
            informationTool = container.Resolve<IPdfInformationTool>();
            // ProfileData receives the same logger and notifier, so its own messages go to the
            // same places as this class's.
            profileData = new ProfileData(loggerUtility, notificationUtility);
            RubyScript.LoggerUtility = loggerUtility;
            RubyScript.NotificationUtility = notificationUtility;
        }
        /// <summary>
        /// The finalizer only clears the profile data. Dispose does the real release and suppresses
        /// this finalizer.
        /// </summary>
        ~Profiler()
        {
            // The null-conditional is needed because a finalizer also runs for an object whose
            // constructor threw, for example when a Resolve call failed before profileData was
            // assigned.
            profileData?.Clear();
        }

        #endregion Constructor and Destructor

        #region Properties

        /// <summary>
        /// Used only to build the temporary PDF path. Nothing in this class assigns it, so callers
        /// set it before Run. When it is null, the interpolation yields a bare name such as
        /// "123.pdf", which is resolved against the process's current directory.
        /// </summary>
        public string WorkingPath { get; set; }

        #endregion Properties

        #region Events

        /// <summary>
        /// Raised synchronously on the thread that calls Run. Every status raised here passes an
        /// empty string and Guid.Empty besides the message, so only the message text tells handlers
        /// anything.
        /// </summary>
        public event StatusChangeHandler StatusChange;

        #endregion Events

        #region Methods

        #region Public Methods

        /// <summary>
        /// Reports the value from the most recent Run. Run resets the flag to false before it looks
        /// for doc.rb, so after Run a form without a script reads false.
        /// </summary>
        public bool HasCalculations()
        {
            return profileData.HasCalculations;
        }

        /// <summary>
        /// The order of steps matters. doc.xml must be read first because every later step looks
        /// fields up by name in the list it builds. Any exception is caught here, and the method
        /// then returns false instead of throwing.
        /// </summary>
        public bool Run(IReadOnlyPackage inputPackage, IReadWritePackage outputPackage, IFormFileEntry formEntry, ref IProfileData profiledata)
        {
            // Raised before the try, so an exception from a StatusChange handler here escapes Run
            // instead of turning into a false result. The same holds for the status raised in the
            // catch block and for the final "Ending." status.
            NotifyStatusChange(new ConversionEventArgs("Starting ...", string.Empty, Guid.Empty)); // Status update

            this.loggerUtility.LogInfo("Starting Profiler.Run()");
            this.notificationUtility.NotifyInfo("Starting Profiler.Run()");

            // Becomes true only after the output package closes without error. If either Open call
            // returns false, nothing throws, no error status is raised and the method still
            // returns false.
            bool retVal = false;
            try
            {
                // Clears the data left from a previous Run, because the same instance can be
                // reused for several forms.
                this.profileData.Clear();

                // When the input package fails to open, neither package is touched again and no
                // Close call is made.
                if (inputPackage.Open())
                {
                    string outputPackageFilename = inputPackage.GetPackageFile();
                    // The output package sits beside the input one with a ".out" extension, for
                    // example "forms\a.pkg" becomes "forms\a.out".
                    outputPackageFilename = Path.ChangeExtension(outputPackageFilename, ".out");

                    this.loggerUtility.LogDebug("Output Package file '{0}'", outputPackageFilename);
                    this.notificationUtility.NotifyDebug("Output Package file '{0}'", outputPackageFilename);

                    // The path is set before Open, so Open works on the ".out" file and not on any
                    // path the output package held before.
                    outputPackage.SetPackageFile(outputPackageFilename);
                    if (outputPackage.Open())
                    {
                        NotifyStatusChange(new ConversionEventArgs("Clearing old records ...", string.Empty, Guid.Empty)); // Status update
                        // Removes any records a previous run left for this form, so that rerunning
                        // does not leave stale entries.
                        outputPackage.Clear(formEntry);

                        // Read once and reused for every Contains test below. List.Contains
                        // compares strings ordinally and case-sensitively, so an entry named
                        // "DOC.XML" does not count as doc.xml and its step is skipped.
                        List<string> filelist = inputPackage.GetFileList(formEntry);

                        NotifyStatusChange(new ConversionEventArgs("Profiling XML file ...", string.Empty, Guid.Empty)); // Status update
                        // Only a provisional id. When doc.xml is present and parses,
                        // ProfileXmlData overwrites Documentid with the form element's ref
                        // attribute, and later messages that print Documentid show that value.
                        profileData.Documentid = formEntry.DocId;
                        // Without doc.xml the field list stays empty. Every field name the script
                        // mentions is then missing, so a form that has doc.rb but no doc.xml fails
                        // in CompareFieldNames unless the script names no fields.
                        if (filelist.Contains("doc.xml"))
                        {
                            using (var memXml = inputPackage.GetFile("doc.xml", formEntry))
                            {
                                ProfileXmlData(memXml);
                            }
                        }

                        NotifyStatusChange(new ConversionEventArgs("Profiling LINK file ...", string.Empty, Guid.Empty)); // Status update
                        // Must come after doc.xml, because the FIELDS section is applied only to
                        // fields that already exist in the profile.
                        if (filelist.Contains("doc.link"))
                        {
                            using (var memLink = inputPackage.GetFile("doc.link", formEntry))
                            {
                                ProfileLinkFile(memLink, formEntry);
                            }
                        }

                        NotifyStatusChange(new ConversionEventArgs("Profiling PDF file ...", string.Empty, Guid.Empty)); // Status update
                        if (filelist.Contains("doc.pdf"))
                        {
                            string fname = string.Empty;
                            using (var memPdf = inputPackage.GetFile("doc.pdf", formEntry))
                            {
                                if (memPdf.Length > 0)
                                {
                                    memPdf.Seek(0, SeekOrigin.Begin);
                                    // WorkingPath is concatenated as-is, so it must already end
                                    // with a directory separator. For example, "C:\work\" plus id
                                    // 123 gives "C:\work\123.pdf".
                                    fname = $"{WorkingPath}{formEntry.Id_Number}.pdf";
                                    using (FileStream fs = File.OpenWrite(fname))
                                    {
                                        memPdf.WriteTo(fs);
                                        fs.Flush();
                                    }
                                }
                            }
                            if (File.Exists(fname))
                                File.Delete(fname);
                        }

                        NotifyStatusChange(new ConversionEventArgs("Profiling Ruby script ...", string.Empty, Guid.Empty)); // Status update
                        // Reset before the doc.rb check, so a form without a script always reports
                        // no calculations.
                        this.profileData.HasCalculations = false;
                        // All script steps below work on this one stream. A failure in any of them
                        // leaves the block, and the catch in Run then ends the whole run.
                        if (filelist.Contains("doc.rb"))
                        {
                            using (var memstreamRb = inputPackage.GetFile("doc.rb", formEntry))
                            {
                                // Every field the script names must exist in doc.xml. If any is
                                // missing, the exception below is caught by Run, which returns
                                // false before any original files are transferred.
                                List<string> retlist = CompareFieldNames(memstreamRb);
                                if (retlist.Count > 0)
                                {
                                    CodeConsistencyException exc = new CodeConsistencyException(
                                        string.Format("DocId: {0} FormId: {1} : [{2}] - Ruby code uses fields that are not defined in doc.xml",
                                        formEntry.DocId, formEntry.Id_Number, string.Join(", ", retlist)));
                                    loggerUtility.LogException(exc);
                                    notificationUtility.NotifyException(exc);
                                    throw exc;
                                }

                                // Copied onto formEntry, so the caller's form entry carries the
                                // flag as well as the profile.
                                profileData.HasCalculations = RubyScript.CheckForCalculations(memstreamRb);
                                formEntry.HasCalculations = this.profileData.HasCalculations;

                                // Class Flags
                                List<string> profileClasses = RubyScript.GetProfileClassNames(memstreamRb);
                                // ProfileClasses keeps each name once, in first-seen order, while
                                // ProfileClassFlags.Set runs for every returned name, duplicates
                                // included.
                                foreach (string classname in profileClasses)
                                {
                                    if (!profileData.ProfileClasses.Contains(classname))
                                        profileData.ProfileClasses.Add(classname);

                                    profileData.ProfileClassFlags.Set(classname);
                                }
                                profileClasses.Clear();

                                // Precision
                                this.profileData.Precision = RubyScript.FindPrecision(memstreamRb);

                                // The complexity copied to formEntry is derived from the line
                                // counts that ProfileCalculationMetrics produces.
                                ProfileCalculationMetrics(RubyScript.GetCalculationsCode(memstreamRb));
                                formEntry.Complexity = this.profileData.CalculationMetrics.Complexity;
                                // These steps run in a fixed order. FlagCalculatedFields resolves
                                // UNKNOWN fields first. FlagTextFields then only touches fields
                                // that are still UNKNOWN or have a regex. FlagNumericFields
                                // overrides unconditionally. FlagGroupedFields turns CHECKBOX
                                // fields into GROUPED_CHECKBOX, so FlagActiveCheckboxes only sees
                                // ungrouped checkboxes, and it relies on the CalculatedField flag
                                // set earlier.
                                FlagCalculatedFields(memstreamRb);
                                FlagTextFields(memstreamRb);
                                FlagNumericFields(memstreamRb);
                                FlagGroupedFields(memstreamRb);
                                FlagActiveCheckboxes(memstreamRb);
                                // Scans the whole script for format strings and depends on the
                                // Precision read above.
                                ScanForPrecisionWidthValues(memstreamRb);
                                // Only the calculations section is searched for comparisons
                                // against constants.
                                ScanForThresholdValues(RubyScript.GetCalculationsCode(memstreamRb));
                                ScanForRegexFields();
                                // Fields are looked up by their current barcode type. A barcode
                                // field that an earlier step retyped, for example to NUMERIC by
                                // FlagNumericFields, is no longer scanned here.
                                ScanForFeaturesInRubyScript(memstreamRb);
                            }
                        }

                        NotifyStatusChange(new ConversionEventArgs("Saving Profile data ...", string.Empty, Guid.Empty)); // Status update

                        // Runs after all script-based typing, so only fields that no earlier step
                        // typed are left as unassigned.
                        ProcessUnassignedFields();
                        // Feature flags are computed before the test datasets are read, so a field
                        // that is demoted to TEXT below does not influence the text or font
                        // features.
                        ScanForFeaturesInProfileData(formEntry);

                        // Now process the test_* datasets.
                        foreach (string f in filelist)
                        {
                            // Test data can only demote a NUMERIC field to TEXT, and only when a
                            // non-empty, non-numeric value appears for it. No field is ever
                            // promoted.
                            if ((f.Trim().StartsWith("test_")) && (f.EndsWith(".zip")))
                            {
                                // The whole dataset archive is read into memory before the zip is
                                // opened over it.
                                using (MemoryStream memoryStream = inputPackage.GetFile(f, formEntry))
                                {
                                    memoryStream.Seek(0, SeekOrigin.Begin);
                                    // ZipFile.Read parses the archive from the stream. A corrupt
                                    // archive throws, and the catch below ends the run.
                                    using (ZipFile zip = ZipFile.Read(memoryStream))
                                    {
                                        foreach (ZipEntry zentry in zip)
                                        {
                                            // Any entry whose name contains ".dat" anywhere is
                                            // read, not only names that end in it.
                                            if (zentry.FileName.Contains(".dat"))
                                            {
                                                //Extract data from the Zip entry

                                                MemoryStream stm = new MemoryStream();
                                                zentry.Extract(stm);
                                                stm.Seek(0, SeekOrigin.Begin);

                                                // The data is decoded as ASCII and split on '\n'
                                                // only, so lines that end in "\r\n" keep their
                                                // trailing '\r' when they are passed to ParseEntry.
                                                string[] lines = Encoding.ASCII.GetString(stm.ToArray()).Split('\n');
                                                foreach (string line in lines)
                                                {
                                                    if (!string.IsNullOrWhiteSpace(line))
                                                    {
                                                        // ParseEntry returns null for lines it cannot turn
                                                        // into an entry, and those lines are skipped.
                                                        CustomValueEntry cve = CustomValueEntryUtility.ParseEntry(line);
                                                        if (cve != null)
                                                        {
                                                            FieldEntry fentry = this.profileData.Find(cve.FieldName);
                                                            // Only NUMERIC fields are considered, so names the
                                                            // profile does not know and fields of any other type
                                                            // are ignored. A value made only of whitespace, such
                                                            // as a lone "\r" left by the line split, never
                                                            // demotes a field.
                                                            if ((fentry != null) && (fentry.FieldType == FieldEntryType.NUMERIC) && (!string.IsNullOrWhiteSpace(cve.FieldValue)))
                                                            {
                                                                if (!CustomValueEntryUtility.IsNumeric(cve.FieldValue))
                                                                {
                                                                    // Once a field is demoted, later values for it fail
                                                                    // the NUMERIC test, so the change is final for this
                                                                    // run. A NUMERIC field for which IsNumeric rejects
                                                                    // any one non-blank value ends up TEXT, whatever the
                                                                    // order of the lines and datasets.
                                                                    fentry.FieldType = FieldEntryType.TEXT;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Logged after profiling, so the listing shows the same file names the
                        // steps above tested.
                        loggerUtility.LogDebug("InPackage filelist: {0}", String.Join(", ", filelist.ToArray()));
                        notificationUtility.NotifyDebug("InPackage filelist: {0}", String.Join(", ", filelist.ToArray()));

                        NotifyStatusChange(new ConversionEventArgs("Transferring original files ...", string.Empty, Guid.Empty)); // Status update
                        // Every input file is copied, including ones that were not profiled.
                        TransferOriginalFiles(inputPackage, outputPackage, formEntry);

                        // The output package is closed before the input one, and retVal is set
                        // only after this Close returns.
                        outputPackage.Close();
                        retVal = true;
                    }
                    // Also reached when the output package failed to open, so the input package is
                    // closed in that case too.
                    inputPackage.Close();
                }
            }
            catch (Exception ex)
            {
                // On any failure both packages are closed. Because of this, a partial output
                // package is possible if the error happened after clearing.
                inputPackage.Close();
                outputPackage.Close();
                retVal = false;

                // Raised inside the catch, so an exception thrown by a handler here leaves Run
                // uncaught.
                NotifyStatusChange(new ConversionEventArgs($"Error : {ex.Message}", string.Empty, Guid.Empty)); // Status update

                loggerUtility.LogException(ex, "Profiler.Run()");
                notificationUtility.NotifyException(ex, "Profiler.Run()");
                
                // A second entry repeats the exception together with the form id, so the failure
                // can be tied to a form in the logs.
                loggerUtility.LogException(ex, "FormId: {0}", formEntry.Id_Number);
                notificationUtility.NotifyException(ex, "FormId: {0}", formEntry.Id_Number);
            }

            // The caller always receives the profile data, even after a failure, in which case it
            // holds whatever was gathered before the error.
            profiledata.CopyFrom(this.profileData);

            loggerUtility.LogDebug("Run() Exit status = {0}", retVal);
            notificationUtility.NotifyDebug("Run() Exit status = {0}", retVal);

            loggerUtility.LogInfo("Ending Profiler.Run()");
            notificationUtility.NotifyInfo("Ending Profiler.Run()");

            NotifyStatusChange(new ConversionEventArgs("Ending.", string.Empty, Guid.Empty)); // Status update

            return retVal;
        }

        public void Dispose()
        {
            Dispose(true);
            // Suppressed after profileData is disposed, so the finalizer does not later call Clear
            // on the disposed data.
            GC.SuppressFinalize(this);
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Returns the script field names that have no entry in the profile, in the order
        /// RubyScript.FindFields gives them, and it returns an empty list when all are known. It
        /// only reports the problem; the caller decides whether to throw.
        /// </summary>
        private List<String> CompareFieldNames(MemoryStream memstreamRb)
        {
            // Built fresh on each call and returned to Run, which treats any entry in it as fatal.
            List<string> missingFieldList = new List<string>();
            this.loggerUtility.LogInfo("Starting Profiler.CompareFieldNames()");
            this.notificationUtility.NotifyInfo("Starting Profiler.CompareFieldNames()");
            try
            {
                // No duplicates are removed, so a name that appears more than once in the script
                // list is reported once per occurrence.
                List<string> rubyFieldNames = RubyScript.FindFields(memstreamRb);
                foreach (string name in rubyFieldNames)
                {
                    FieldEntry f = this.profileData.Find(name);
                    if (f == null)
                        missingFieldList.Add(name);
                }
                if (missingFieldList.Count > 0)
                {
                    // The problem is also written to the console, besides the logger and notifier,
                    // with the document id set earlier in Run.
                    Console.WriteLine($"Code consistency problem: {this.profileData.Documentid} : [{string.Join(", ", missingFieldList)}]");
                    this.loggerUtility.LogError($"Code consistency problem: {this.profileData.Documentid} : [{string.Join(", ", missingFieldList)}]");
                    this.notificationUtility.NotifyError($"Code consistency problem: {this.profileData.Documentid} : [{string.Join(", ", missingFieldList)}]");
                }
            }
            catch (Exception ex)
            {
                loggerUtility.LogException(ex, "Profiler.CompareFieldNames");
                notificationUtility.NotifyException(ex, "Profiler.CompareFieldNames");
                throw;
            }
            this.loggerUtility.LogInfo("Ending Profiler.CompareFieldNames()");
            this.notificationUtility.NotifyInfo("Ending Profiler.CompareFieldNames()");
            return missingFieldList;
        }

        private void ScanForRegexFields()
        {
            this.loggerUtility.LogInfo("Starting Profiler.ScanForRegexFields()");
            this.notificationUtility.NotifyInfo("Starting Profiler.ScanForRegexFields()");
            try
            {
                int count = this.profileData.FieldCount();
                for (int x = 0; x < count; x++)
                {
                    var fe = this.profileData.GetItem(x);
                    if (!string.IsNullOrWhiteSpace(fe.Regex))
                    {
                    }
                }

            }
            catch (Exception ex)
            {
                loggerUtility.LogException(ex, "Profiler.ScanForRegexFields");
                notificationUtility.NotifyException(ex, "Profiler.ScanForRegexFields");
                throw;
            }

            this.loggerUtility.LogInfo("Ending Profiler.ScanForRegexFields()");
            this.notificationUtility.NotifyInfo("Ending Profiler.ScanForRegexFields()");
        }

        /// <summary>
        /// Sets a Dynamic* barcode feature when any barcode field of that type is assigned from an
        /// expression that mentions a box field.
        /// </summary>
        private void ScanForFeaturesInRubyScript(MemoryStream memstreamRb)
        {
            // Matches box field names such as "box12_3". The first number cannot start with zero.
            Regex dynamicCdPattern = new Regex("(box[1-9][0-9]*_[0-9]+)");
            // Splitting on "\n" with RemoveEmptyEntries drops empty lines but keeps any '\r' at
            // line ends. A trailing '\r' simply becomes part of the Assigned text.
            string[] lines = RubyScript.GetCalculationsCode(memstreamRb).Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
            // Joins "<<" continuation lines in place, so an assignment spread over several lines
            // is tested as one line.
            this.ConcatenateLines(lines);

            #region Dynamic Code39

            // The Code39 scan is skipped both when GetFields returns null and when it returns no
            // fields. The blocks for the other barcode types check the same way.
            FieldEntry[] fields = this.profileData.GetFields(FieldEntryType.CODE39);
            if ((fields != null) && (fields.Any()))
            {
                foreach (FieldEntry c39 in fields)
                {
                    string fieldname = c39.Name.Trim();
                    // The field name is inserted into the pattern unescaped, so any regex
                    // metacharacters in a name act as pattern syntax. The Assigned group captures
                    // everything after the last "=" that follows the name.
                    Regex assignmentPattern = new Regex($@"^(.*)({fieldname})(\s*)(=)(?<Assigned>.*)$");
                    foreach (string line in lines)
                    {
                        // Match decides whether the line assigns the field. Replace then rewrites
                        // the whole line to its Assigned group, because the pattern spans the line
                        // from start to end. For example, with field box5_1 and the line "box5_1 =
                        // 'A' + box2_3", assignedCode is " 'A' + box2_3". That contains box2_3, so
                        // DynamicCode39 is set.
                        if (assignmentPattern.Match(line).Success)
                        {
                            string assignedCode = assignmentPattern.Replace(line, "${Assigned}");
                            // A comparison such as "if box5_1 == box2_3" passes the same test.
                            // Assigned then starts at the second '=' and still contains a box
                            // name.
                            if (dynamicCdPattern.Match(assignedCode).Success)
                            {
                                this.profileData.Features.DynamicCode39 = true;
                                // The break only leaves the line loop. The remaining fields are
                                // still scanned, even though the flag is already set.
                                break;
                            }
                        }
                    }
                }
            }

            #endregion Dynamic Code39

            #region Dynamic Int2Of5

            // The same scan as the Code39 block, applied to INT2OF5 fields and setting
            // DynamicInt2Of5.
            fields = this.profileData.GetFields(FieldEntryType.INT2OF5);
            if ((fields != null) && (fields.Any()))
            {
                foreach (FieldEntry i2of5 in fields)
                {
                    string fieldname = i2of5.Name.Trim();
                    Regex assignmentPattern = new Regex($@"^(.*)({fieldname})(\s*)(=)(?<Assigned>.*)$");
                    foreach (string line in lines)
                    {
                        if (assignmentPattern.Match(line).Success)
                        {
                            string assignedCode = assignmentPattern.Replace(line, "${Assigned}");
                            if (dynamicCdPattern.Match(assignedCode).Success)
                            {
                                this.profileData.Features.DynamicInt2Of5 = true;
                                break;
                            }
                        }
                    }
                }
            }

            #endregion Dynamic Int2Of5

            #region Dynamic Pdf417

            // The same scan as the Code39 block, applied to PDF417 fields and setting
            // DynamicPdf417.
            fields = this.profileData.GetFields(FieldEntryType.PDF417);
            if ((fields != null) && (fields.Any()))
            {
                foreach (FieldEntry pdf417 in fields)
                {
                    string fieldname = pdf417.Name.Trim();
                    Regex assignmentPattern = new Regex($@"^(.*)({fieldname})(\s*)(=)(?<Assigned>.*)$");
                    foreach (string line in lines)
                    {
                        if (assignmentPattern.Match(line).Success)
                        {
                            string assignedCode = assignmentPattern.Replace(line, "${Assigned}");
                            if (dynamicCdPattern.Match(assignedCode).Success)
                            {
                                this.profileData.Features.DynamicPdf417 = true;
                                break;
                            }
                        }
                    }
                }
            }

            #endregion Dynamic Pdf417

            #region Dynamic QrCode

            // The same scan as the Code39 block, applied to QRCODE fields and setting
            // DynamicQrCode.
            fields = this.profileData.GetFields(FieldEntryType.QRCODE);
            if ((fields != null) && (fields.Any()))
            {
                foreach (FieldEntry qrc in fields)
                {
                    string fieldname = qrc.Name.Trim();
                    Regex assignmentPattern = new Regex($@"^(.*)({fieldname})(\s*)(=)(?<Assigned>.*)$");
                    foreach (string line in lines)
                    {
                        if (assignmentPattern.Match(line).Success)
                        {
                            string assignedCode = assignmentPattern.Replace(line, "${Assigned}");
                            if (dynamicCdPattern.Match(assignedCode).Success)
                            {
                                this.profileData.Features.DynamicQrCode = true;
                                break;
                            }
                        }
                    }
                }
            }

            #endregion Dynamic QrCode
        }

        /// <summary>
        /// Modifies the array in place. A line ending in "&lt;&lt;" absorbs every following
        /// continuation line plus the first line without one, and the absorbed entries become
        /// empty. For example, ["a &lt;&lt;", "b &lt;&lt;", "c"] becomes ["a &lt;&lt; b &lt;&lt;
        /// c", "", ""].
        /// </summary>
        private void ConcatenateLines(string[] lines)
        {
            this.loggerUtility.LogInfo("Starting Profiler.ConcatenateLines()");
            this.notificationUtility.NotifyInfo("Starting Profiler.ConcatenateLines()");
            try
            {
                // The loop header never advances i. Each branch moves it forward, so absorbed
                // lines are stepped over and are not tested again as chain starts.
                for (int i = 0; i < lines.Length;)
                {
                    if (lines[i].Trim().EndsWith("<<"))
                    {
                        int start = i;
                        i++;
                        while (lines[i].Trim().EndsWith("<<"))
                        {
                            // Each appended line is trimmed and joined with one space. The
                            // starting line keeps its own leading whitespace and text, so a
                            // pattern anchored at the line start still sees it from its original
                            // beginning.
                            lines[start] += " " + lines[i].Trim();
                            lines[i] = string.Empty;
                            i++;
                        }

                        lines[start] += " " + lines[i].Trim();
                        lines[i] = string.Empty;
                        i++;
                    }
                    else
                        i++;
                }
            }
            catch (Exception ex)
            {
                loggerUtility.LogException(ex, "Profiler.ConcatenateLines()");
                notificationUtility.NotifyException(ex, "Profiler.ConcatenateLines()");
                throw;
            }
            this.loggerUtility.LogInfo("Ending Profiler.ConcatenateLines()");
            this.notificationUtility.NotifyInfo("Ending Profiler.ConcatenateLines()");
        }

        /// <summary>
        /// Derives form-level and field-level feature flags from the formEntry settings and the
        /// typed profile fields. A null formEntry leaves every feature unchanged.
        /// </summary>
        private void ScanForFeaturesInProfileData(IFormFileEntry formEntry)
        {
            this.loggerUtility.LogInfo("Starting Profiler.ScanForFeaturesInProfileData()");
            this.notificationUtility.NotifyInfo("Starting Profiler.ScanForFeaturesInProfileData()");
            try
            {
                if (formEntry != null)
                {
                    // These form-level flags come from the form entry, not from fields. Dropout
                    // sets DropoutText, Calibrate sets AbsolutePosition, and any non-empty
                    // Watermark text sets Watermark.
                    this.profileData.Features.DropoutText = formEntry.Dropout;
                    this.profileData.Features.AbsolutePosition = formEntry.Calibrate;
                    this.profileData.Features.Watermark = !String.IsNullOrEmpty(formEntry.Watermark);

                    #region Text and Fonts

                    FieldEntry[] fields = this.profileData.GetFields(FieldEntryType.TEXT);
                    if ((fields != null) && (fields.Any()))
                    {
                        // The "all fields" flags start true and are cleared by the first TEXT
                        // field that lacks the property. TEXT fields with no DisplayInfo count
                        // toward neither the "some" flags nor the "all" flags.
                        bool fixedFonts = true;
                        bool editableText = true;
                        foreach (FieldEntry f in fields)
                        {
                            if (f.DisplayInfo != null)
                            {
                                // A TEXT field whose DisplayInfo has no FontInfo counts as not
                                // locked, so it clears FixedFontsAllFields.
                                if ((f.DisplayInfo.FontInfo != null) && (f.DisplayInfo.FontInfo.Locked))
                                    this.profileData.Features.FixedFontsSomeFields = true;
                                else
                                    fixedFonts = false;

                                if (f.DisplayInfo.Editable)
                                    this.profileData.Features.EditableTextSomeFields = true;
                                else
                                    editableText = false;

                                // The match includes the trailing space, so a font name such as
                                // "OCR B" counts as OCR, but a name with no space after "ocr" does
                                // not.
                                if ((!String.IsNullOrEmpty(f.DisplayInfo.FontInfo?.Name)) && (f.DisplayInfo.FontInfo.Name.ToLower().Contains("ocr ")))
                                    this.profileData.Features.Ocr = true;
                            }
                        }

                        // With two TEXT fields, one with a locked font and one without,
                        // FixedFontsSomeFields becomes true and FixedFontsAllFields false. When
                        // GetFields returns no TEXT fields, these two "all" flags are not assigned
                        // here at all.
                        this.profileData.Features.EditableTextAllFields = editableText;
                        this.profileData.Features.FixedFontsAllFields = fixedFonts;
                    }

                    // TEXT fields are queried again for the name check. A name that contains
                    // "typewriter" in any letter case, such as "TypewriterLine1", sets
                    // TypewriterText.
                    fields = this.profileData.GetFields(FieldEntryType.TEXT);
                    if ((fields != null) && (fields.Any()))
                    {
                        foreach (FieldEntry f in fields)
                        {
                            if (f.Name.ToLower().Contains("typewriter"))
                                this.profileData.Features.TypewriterText = true;
                        }
                    }

                    #endregion Text and Fonts

                    #region Static CD39

                    fields = this.profileData.GetFields(FieldEntryType.CODE39);
                    if ((fields != null) && (fields.Any()))
                    {
                        foreach (FieldEntry c39 in fields)
                        {
                            // A barcode counts as static when doc.xml gave it fixed data. The same
                            // rule applies to each barcode type and to CID below.
                            if (!String.IsNullOrEmpty(c39.Data))
                                this.profileData.Features.StaticCode39 = true;
                        }
                    }

                    #endregion Static CD39

                    #region Static Int2Of5

                    fields = this.profileData.GetFields(FieldEntryType.INT2OF5);
                    if ((fields != null) && (fields.Any()))
                    {
                        foreach (FieldEntry i2of5 in fields)
                        {
                            if (!String.IsNullOrEmpty(i2of5.Data))
                                this.profileData.Features.StaticInt2Of5 = true;
                        }
                    }

                    #endregion Static Int2Of5

                    #region Static Pdf417

                    fields = this.profileData.GetFields(FieldEntryType.PDF417);
                    if ((fields != null) && (fields.Any()))
                    {
                        foreach (FieldEntry pdf417 in fields)
                        {
                            if (!String.IsNullOrEmpty(pdf417.Data))
                                this.profileData.Features.StaticPdf417 = true;
                        }
                    }

                    #endregion Static Pdf417

                    #region Static QrCode

                    fields = this.profileData.GetFields(FieldEntryType.QRCODE);
                    if ((fields != null) && (fields.Any()))
                    {
                        foreach (FieldEntry qrc in fields)
                        {
                            if (!String.IsNullOrEmpty(qrc.Data))
                                this.profileData.Features.StaticQrCode = true;
                        }
                    }

                    #endregion Static QrCode

                    #region Has CID

                    // CID data comes from the cid_value element in doc.xml, so any CID field that
                    // had a value sets Cid.
                    fields = this.profileData.GetFields(FieldEntryType.CID);
                    if ((fields != null) && (fields.Any()))
                    {
                        foreach (FieldEntry cid in fields)
                        {
                            if (!String.IsNullOrEmpty(cid.Data))
                                this.profileData.Features.Cid = true;
                        }
                    }

                    #endregion Has Cid
                }
            }
            catch (Exception ex)
            {
                loggerUtility.LogException(ex, "Profiler.ScanForFeaturesInProfileData()");
                notificationUtility.NotifyException(ex, "Profiler.ScanForFeaturesInProfileData()");
                throw;
            }
            this.loggerUtility.LogInfo("Ending Profiler.ScanForFeaturesInProfileData()");
            this.notificationUtility.NotifyInfo("Ending Profiler.ScanForFeaturesInProfileData()");
        }

        /// <summary>
        /// Reads the INI-style link file. GLOBAL/TAXTABLES sets the tax table page on both the
        /// profile and formEntry. The FIELDS section maps field names to instruction page numbers.
        /// </summary>
        private void ProfileLinkFile(MemoryStream memstreamLink, IFormFileEntry formEntry)
        {
            this.loggerUtility.LogInfo("Starting Profiler.ProfileLinkFile()");
            this.notificationUtility.NotifyInfo("Starting Profiler.ProfileLinkFile()");
            try
            {
                // A null stream skips the link file without any message, unlike ProfileXmlData,
                // which logs a debug line.
                if (memstreamLink != null)
                {
                    IniFileParser iniFile = new IniFileParser(loggerUtility, notificationUtility);
                    // When Read returns false, the link file is ignored and the run continues.
                    if (iniFile.Read(memstreamLink))
                    {
                        foreach (var section in iniFile.EnumSections())
                        {
                            // Section names are compared ordinally and case-sensitively. Only
                            // "GLOBAL" and "FIELDS", in exactly that case, are read, and every
                            // other section is skipped.
                            switch (section)
                            {
                                case ("GLOBAL"):
                                    foreach (var prop in iniFile.EnumSection(section))
                                    {
                                        // Only the TAXTABLES key is read from GLOBAL. Other keys
                                        // in that section are ignored.
                                        if (prop == "TAXTABLES")
                                        {
                                            var data = iniFile.GetSetting(section, prop);
                                            // A non-numeric TAXTABLES value is ignored, and the
                                            // previous page value stays.
                                            if (Int32.TryParse(data, out int val))
                                            {
                                                this.profileData.TaxTablePage = val;
                                                formEntry.TaxTablePage = val;
                                            }
                                        }
                                    }
                                    break;

                                case ("FIELDS"):
                                    foreach (var prop in iniFile.EnumSection(section))
                                    {
                                        // A key that names no profiled field is ignored. For
                                        // example, an entry for box3_1 with value 4 sets that
                                        // field's InstructionPageNumber to 4. A matching key with
                                        // a non-integer value makes Int32.Parse throw a
                                        // FormatException, which is logged and rethrown and ends
                                        // the run, unlike the lenient TAXTABLES handling.
                                        var data = iniFile.GetSetting(section, prop);
                                        FieldEntry field = this.profileData.Find(prop);
                                        if (field != null)
                                            field.InstructionPageNumber = Int32.Parse(data);
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                loggerUtility.LogException(ex, "Profiler.ProfileLinkFile()");
                notificationUtility.NotifyException(ex, "Profiler.ProfileLinkFile()");
                throw;
            }
            this.loggerUtility.LogInfo("Ending Profiler.ProfileLinkFile()");
            this.notificationUtility.NotifyInfo("Ending Profiler.ProfileLinkFile()");
        }

        private List<string> ProfilePdfFile(string fname)
        {
            List<string> words = new List<string>();
            this.loggerUtility.LogInfo("Starting Profiler.ProfilePdfFile()");
            this.notificationUtility.NotifyInfo("Starting Profiler.ProfilePdfFile()");
            try
            {
                if (File.Exists(fname))
                {
                    string wordText = String.Join(" ", informationTool.GetWordList(fname).ToArray<string>());
                    using (RAMDirectory ramDirectory = new RAMDirectory())
                    {
                        Document doc = new Document();
                        doc.Add(new TextField("content", wordText, Field.Store.YES));
                        // LUCENE_30 keeps the 3.0 analyzer this was written for: "U.S." gives "us", not "u.s".
#pragma warning disable CS0618
                        using (var analyzer = new StandardAnalyzer(LuceneVersion.LUCENE_30))
#pragma warning restore CS0618
                        {
                            using (IndexWriter indexWriter = new IndexWriter(ramDirectory, new IndexWriterConfig(LuceneVersion.LUCENE_48, analyzer) { OpenMode = OpenMode.CREATE }))
                            {
                                indexWriter.AddDocument(doc);
                                indexWriter.ForceMerge(1);
                            }
                            using (DirectoryReader indexReader = DirectoryReader.Open(ramDirectory))
                            {
                                foreach (AtomicReaderContext leaf in indexReader.Leaves)
                                {
                                    Terms terms = leaf.AtomicReader.GetTerms("content");
                                    if (terms == null) continue;
                                    TermsEnum enumerator = terms.GetEnumerator();
                                    while (enumerator.MoveNext())
                                    {
                                        words.Add(enumerator.Term.Utf8ToString());
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                loggerUtility.LogException(ex, "Profiler.ProfilePdfFile()");
                notificationUtility.NotifyException(ex, "Profiler.ProfilePdfFile()");
                throw;
            }
            this.loggerUtility.LogInfo("Ending Profiler.ProfilePdfFile()");
            this.notificationUtility.NotifyInfo("Ending Profiler.ProfilePdfFile()");
            return words;
        }

        /// <summary>
        /// Counts non-blank lines in three buckets. Comment lines are always counted as comments.
        /// Other lines count as data flow until the first end-of-dataflow line, and that line and
        /// every later one count as calculations. For example, with lines "x=1", the end marker,
        /// and "y=2", the result is 1 data-flow line and 2 calculation lines.
        /// </summary>
        private void ProfileCalculationMetrics(string strCalculations)
        {
            bool endOfDataflow = false;
            this.loggerUtility.LogInfo("Starting Profiler.ProfileCalculationMetrics()");
            this.notificationUtility.NotifyInfo("Starting Profiler.ProfileCalculationMetrics()");
            try
            {
                // Empty and whitespace-only entries survive the split but fail the length test, so
                // they count toward no bucket.
                string[] lines = strCalculations.Split(new string[] { "\n" }, StringSplitOptions.None);
                // Reset first, so repeated calls do not accumulate counts.
                this.profileData.CalculationMetrics.Reset();
                foreach (string line in lines)
                {
                    string tLine = line.Trim();
                    if (tLine.Length > 0)
                    {
                        // The flag is tested only until it turns true, so lines after the marker
                        // are never checked again and stay in the calculations bucket.
                        if (!endOfDataflow)
                        {
                            endOfDataflow = RubyScript.IsEndOfDataflowLine(tLine);
                        }

                        // A comment line adds to the comment count only, whether it comes before
                        // or after the marker.
                        if (RubyScript.IsCommentLine(tLine))
                            this.profileData.CalculationMetrics.LineCountComments++;
                        else
                        {
                            if (endOfDataflow)
                                this.profileData.CalculationMetrics.LineCountCalculations++;
                            else
                                this.profileData.CalculationMetrics.LineCountDataFlow++;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                loggerUtility.LogException(ex, "Profiler.ProfileCalculationMetrics()");
                notificationUtility.NotifyException(ex, "Profiler.ProfileCalculationMetrics()");
                throw;
            }
            this.loggerUtility.LogInfo("Ending Profiler.ProfilerCalculationMetrics()");
            this.notificationUtility.NotifyInfo("Ending Profiler.ProfilerCalculationMetrics()");
        }

        private void ScanForThresholdValues(string strCalculations)
        {
            // TabIn indents the logger's following messages, and the TabOut at the end of the
            // method undoes it.
            this.loggerUtility.TabIn();
            this.loggerUtility.LogInfo("Starting Profiler.ScanForThresholdValues()");
            this.notificationUtility.NotifyInfo("Starting Profiler.ScanForThresholdValues()");
            try
            {
                string[] lines = strCalculations.Split(new string[] { "\n" }, StringSplitOptions.None);
                foreach (string line in lines)
                {
                    // operatorCheck requires exactly one whitespace character after the operator.
                    // valueCheck requires one or more whitespace characters on both sides, and it
                    // alone carries the 4-second match timeout.
                    Regex operatorCheck = new Regex(@"(?<Operator>>|<|==|>=|<=)(\s)(?<Value>[0-9.]+)");
                    Regex valueCheck = new Regex(@"(.*)(?<Field>box[1-9][0-9]*_[0-9]+)(\s+)(?<Operator>>|<|==|>=|<=)(\s+)(?<Value>[0-9.]+)(.*)", RegexOptions.None, TimeSpan.FromSeconds(4));
                    try
                    {
                        // operatorCheck works as a pre-test. Because the two patterns differ, a
                        // line such as "box1_2 >  5", with two spaces after the operator, fails
                        // operatorCheck and is skipped, even though valueCheck alone would accept
                        // it.
                        if ((operatorCheck.Match(line).Success) && (valueCheck.Match(line).Success))
                        {
                            // Replace applies to the whole line because valueCheck spans it from
                            // start to end. Since the leading (.*) is greedy, only the last
                            // field-operator-number on a line is captured. For example, "if box3_1
                            // >= 100.5 then" gives field box3_1, operator ">=" and value 100.5.
                            string fieldname = valueCheck.Replace(line, "${Field}");
                            string value = valueCheck.Replace(line, "${Value}");
                            string oper = valueCheck.Replace(line, "${Operator}");
                            // Values whose magnitude is 1e-8 or less are not recorded, so
                            // comparisons against zero, such as "box1_2 > 0", never become
                            // thresholds.
                            if ((double.TryParse(value, out double val)) && (Math.Abs(val) > 0.00000001) && (fieldname.Trim().Length > 0) && (oper.Trim().Length > 0))
                            {
                                ThresholdValue td = new ThresholdValue();
                                td.Set(fieldname, val, oper);
                                this.profileData.AddThreshold(td);
                            }
                        }
                    }
                    catch (RegexMatchTimeoutException)
                    {
                        this.loggerUtility.LogWarning("When scanning a line for threshold values, the regex timed out.");
                        this.notificationUtility.NotifyWarning("When scanning a line for threshold values, the regex timed out.");
                        // A timeout is logged here and then rethrown, which aborts the whole run.
                        throw;
                    }
                }

            }
            catch (Exception ex)
            {
                loggerUtility.LogException(ex, "Profiler.ScanForThresholdValues()");
                notificationUtility.NotifyException(ex, "Profiler.ScanForThresholdValues()");
                throw;
            }
            this.loggerUtility.LogInfo("Ending Profiler.ScanForThresholdValues()");
            this.notificationUtility.NotifyInfo("Ending Profiler.ScanForThresholdValues()");
            this.loggerUtility.TabOut();
        }

        /// <summary>
        /// Reads per-field display formats from assignment lines that begin with a box field. A
        /// '%W.Pf' format sets width and precision as McFormat, and a '%Ni' format sets precision
        /// as OrbiformFormat. For example, "box2_1 = '%8.2f' % x" gives width 8 and precision 2.
        /// </summary>
        private void ScanForPrecisionWidthValues(MemoryStream memstreamRb)
        {
            this.loggerUtility.LogInfo("Starting Profiler.ScanForPrecisionWidthValues()");
            this.notificationUtility.NotifyInfo("Starting Profiler.ScanForPrecisionWidthValues()");
            try
            {
                // The box field must start the line, after optional whitespace, and be followed by
                // '='. A format on a line that starts differently, such as "x = '%8.2f' % box2_1",
                // sets nothing.
                Regex getLineField = new Regex(@"^\s*(?<Box>box[1-9][0-9]*_[0-9]+)\s*=.*$");
                // Width and precision are single digits each, and the '.' between them matches any
                // character.
                Regex getLineWidthPrecision = new Regex(@"^.*'\%(?<Width>[0-9]).(?<Precision>[0-9])f'.*$");
                // The digits may be one or more. For example, '%3i' gives precision 3, and the
                // width is left as it was.
                Regex getLinePrecision = new Regex(@"^.*'\%(?<Precision>[0-9]+)i'.*$");
                // Scans the whole script decoded as UTF-8, not only the calculations section.
                string[] scriptLines = System.Text.Encoding.UTF8.GetString(memstreamRb.ToArray()).Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string line in scriptLines)
                {
                    if (getLineWidthPrecision.Match(line).Success)
                    {
                        // Replace rewrites the whole matched line to the text of one group, as the
                        // other scans in this class do.
                        string width = getLineWidthPrecision.Replace(line, "${Width}");
                        string precision = getLineWidthPrecision.Replace(line, "${Precision}");
                        if (getLineField.Match(line).Success)
                        {
                            string fieldname = getLineField.Replace(line, "${Box}");
                            FieldEntry field = this.profileData.Find(fieldname);
                            // Box names that are not in the profile are skipped without a message.
                            if (field != null)
                            {
                                // Values are stored as trimmed strings. If a parse fails, the
                                // width becomes "0" and the precision falls back to the
                                // script-wide Precision read before this step.
                                field.PrecisionInformation.Width = int.TryParse(width, out _) ? width.Trim() : "0";
                                field.PrecisionInformation.Precision = int.TryParse(precision, out _) ? precision.Trim() : this.profileData.Precision.ToString().Trim();
                                field.PrecisionInformation.Type = FieldEntryPrecisionType.McFormat;
                            }
                        }
                    }
                    // Both patterns are checked on every line. If both match, the OrbiformFormat
                    // type set here is the one that remains.
                    if (getLinePrecision.Match(line).Success)
                    {
                        string precision = getLinePrecision.Replace(line, "${Precision}");
                        if (getLineField.Match(line).Success)
                        {
                            string fieldname = getLineField.Replace(line, "${Box}");
                            FieldEntry field = this.profileData.Find(fieldname);
                            if (field != null)
                            {
                                // A '%Ni' line does not touch Width, so a width set by an earlier
                                // '%W.Pf' line for the same field stays.
                                field.PrecisionInformation.Precision = int.TryParse(precision, out _) ? precision.Trim() : this.profileData.Precision.ToString().Trim();
                                field.PrecisionInformation.Type = FieldEntryPrecisionType.OrbiformFormat;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                loggerUtility.LogException(ex, "Profiler.ScanForPrecisionWidthValues()");
                notificationUtility.NotifyException(ex, "Profiler.ScanForPrecisionWidthValues()");
                throw;
            }
            this.loggerUtility.LogInfo("Ending Profiler.ScanForPrecisionWidthValues()");
            this.notificationUtility.NotifyInfo("Ending Profiler.ScanForPrecisionWidthValues()");
        }

        private void Dispose(bool disposing)
        {
            // Only the disposing path does anything: it disposes profileData when called from
            // Dispose. The false branch is empty, and the finalizer does not call this method.
            if (disposing)
            {
                this.profileData?.Dispose();
            }
        }

        private void FlagTextFields(MemoryStream memstreamRb)
        {
            this.loggerUtility.LogInfo("Starting Profiler.FlagTextFields()");
            this.notificationUtility.NotifyInfo("Starting Profiler.FlagTextFields()");
            try
            {
                // A null list means there is nothing to apply. Otherwise each returned name is
                // looked up, and unknown names are skipped without a warning.
                List<string> txtFields = RubyScript.FindTextFields(memstreamRb);
                if (txtFields != null)
                {
                    foreach (string s in txtFields)
                    {
                        FieldEntry f = this.profileData.Find(s);
                        if (f != null)
                        {
                            // A script text field overrides the type only while the field is still
                            // UNKNOWN, or when doc.xml gave it a regex.
                            if ((f.FieldType == FieldEntryType.UNKNOWN) || (!string.IsNullOrWhiteSpace(f.Regex)))
                                f.FieldType = FieldEntryType.TEXT;
                        }
                    }
                    txtFields.Clear();
                }
            }
            catch (Exception ex)
            {
                loggerUtility.LogException(ex, "Profiler.FlagTextFields()");
                notificationUtility.NotifyException(ex, "Profiler.FlagTextFields()");
                throw;
            }
            this.loggerUtility.LogInfo("Ending Profiler.FlagTextFields()");
            this.notificationUtility.NotifyInfo("Ending Profiler.FlagTextFields()");
        }

        private void ProcessUnassignedFields()
        {
            // The rules for which fields count as unassigned, and what happens to them, belong to
            // ProfileData.
            this.profileData.ProcessUnassignedFields();
        }

        private void NotifyStatusChange(ConversionEventArgs eventArgs)
        {
            // The null-conditional reads the event once, so a status raised with no subscribers is
            // simply dropped.
            StatusChange?.Invoke(this, eventArgs);
        }

        private void FlagGroupedFields(MemoryStream memstreamRb)
        {
            // A local counter, so group ids restart at 1 for each form and are unique only within
            // that form.
            int groupNumber = 0;
            this.loggerUtility.LogInfo("Starting Profiler.FlagGroupedFields()");
            this.notificationUtility.NotifyInfo("Starting Profiler.FlagGroupedFields()");

            try
            {
                // Group ids start at 1 and increase once per list in the order returned. A list
                // whose fields match no checkbox still uses up an id.
                List<List<string>> groupedFields = RubyScript.FindCheckListControlFields(memstreamRb);
                if (groupedFields != null)
                {
                    foreach (List<string> groupedFieldList in groupedFields)
                    {
                        groupNumber++;
                        foreach (string s in groupedFieldList)
                        {
                            FieldEntry f = this.profileData.Find(s);
                            if (f != null)
                            {
                                // Only plain CHECKBOX fields join a group. A checkbox named in two
                                // lists keeps the id of the first, because it is already
                                // GROUPED_CHECKBOX when the second list is reached. For example,
                                // the lists [a,b] and [b,c] give a and b id 1 and give c id 2.
                                if (f.FieldType == FieldEntryType.CHECKBOX)
                                {
                                    f.GroupCheckboxId = groupNumber;
                                    f.FieldType = FieldEntryType.GROUPED_CHECKBOX;
                                }
                            }
                        }
                        groupedFieldList.Clear();
                    }
                    groupedFields.Clear();
                }

                // Runs after grouping and overwrites the type without checking it. A field in both
                // a group list and the hidden list ends up HIDDEN_CHECKLOST_FIELD and keeps its
                // GroupCheckboxId.
                List<string> hiddenCheckboxFields = RubyScript.FindCheckListControlHiddenFields(memstreamRb);
                if (hiddenCheckboxFields != null)
                {
                    foreach (string s in hiddenCheckboxFields)
                    {
                        FieldEntry f = this.profileData.Find(s);
                        if (f != null)
                        {
                            f.FieldType = FieldEntryType.HIDDEN_CHECKLOST_FIELD;
                        }
                    }
                    hiddenCheckboxFields.Clear();
                }
            }
            catch (Exception ex)
            {
                loggerUtility.LogException(ex, "Profiler.FlagGroupedFields()");
                notificationUtility.NotifyException(ex, "Profiler.FlagGroupedFields()");
                throw;
            }
            this.loggerUtility.LogInfo("Ending Profiler.FlagGroupedFields()");
            this.notificationUtility.NotifyInfo("Ending Profiler.FlagGroupedFields()");
        }

        private void FlagNumericFields(MemoryStream memstreamRb)
        {
            this.loggerUtility.LogInfo("Starting Profiler.FlagNumericFields()");
            this.notificationUtility.NotifyInfo("Starting Profiler.FlagNumericFields()");
            try
            {
                // Each listed field becomes NUMERIC, whatever its type was. FlagNumericFields runs
                // before FlagGroupedFields, so a checkbox named here becomes NUMERIC and is
                // afterwards neither grouped nor marked active.
                List<string> numFields = RubyScript.FindNumericFields(memstreamRb);
                if (numFields != null)
                {
                    foreach (string s in numFields)
                    {
                        FieldEntry f = this.profileData.Find(s);
                        if (f != null)
                        {
                            f.FieldType = FieldEntryType.NUMERIC;
                        }
                        else
                        {
                            // A missing field is only a warning here. CompareFieldNames is the
                            // step that makes missing names fatal.
                            this.loggerUtility.LogWarning($"FormId:{this.profileData.Documentid} - Could not find field {s}.");
                            this.notificationUtility.NotifyWarning($"FormId:{this.profileData.Documentid} - Could not find field {s}.");
                        }
                    }
                    numFields.Clear();
                }
            }
            catch (Exception ex)
            {
                loggerUtility.LogException(ex, "Profiler.FlagNumericFields()");
                notificationUtility.NotifyException(ex, "Profiler.FlagNumericFields()");
                throw;
            }
            this.loggerUtility.LogInfo("Ending Profiler.FlagNumericFields()");
            this.notificationUtility.NotifyInfo("Ending Profiler.FlagNumericFields()");
        }

        /// <summary>
        /// Marks calculated fields. Only editable, visible fields get CalculatedField. Fields that
        /// are still UNKNOWN are typed TEXT or NUMERIC according to how the script assigns them.
        /// </summary>
        private void FlagCalculatedFields(MemoryStream memstreamRb)
        {
            this.loggerUtility.LogInfo("Starting Profiler.FlagCalculatedFields()");
            this.notificationUtility.NotifyInfo("Starting Profiler.FlagCalculatedFields()");
            try
            {
                // Returned names are handled in order. Each is looked up in the profile, and names
                // with no field are skipped without a message.
                List<string> calcFields = RubyScript.FindCalculatedFields(memstreamRb);
                if (calcFields != null)
                {
                    foreach (string s in calcFields)
                    {
                        // The calculations section is the text that IsCalculatedTextField searches
                        // for assignments to this field.
                        string calcCode = RubyScript.GetCalculationsCode(memstreamRb);
                        FieldEntry f = this.profileData.Find(s);
                        if (f != null)
                        {
                            // Assumes every profiled field has DisplayInfo.
                            if ((f.DisplayInfo.Editable) && (f.DisplayInfo.Visible))
                                f.CalculatedField = true;

                            // Runs before FlagTextFields and FlagNumericFields. As a result, text
                            // items from doc.xml are still UNKNOWN here, and copying from one of
                            // them does not make this field TEXT.
                            if (f.FieldType == FieldEntryType.UNKNOWN)
                                f.FieldType = IsCalculatedTextField(f.Name, calcCode) ? FieldEntryType.TEXT : FieldEntryType.NUMERIC;
                        }
                    }

                    calcFields.Clear();
                }
            }
            catch (Exception ex)
            {
                loggerUtility.LogException(ex, "Profiler.FlagCalculatedFields()");
                notificationUtility.NotifyException(ex, "Profiler.FlagCalculatedFields()");
                throw;
            }
            this.loggerUtility.LogInfo("Ending Profiler.FlagCalculatedFields()");
            this.notificationUtility.NotifyInfo("Ending Profiler.FlagCalculatedFields()");
        }

        /// <summary>
        /// A field counts as calculated text when the script assigns it something string-like: 'x'
        /// or 'X', a quoted literal, something involving scanline_cd or drawer_num, a concatenation
        /// with an empty or one-space string, or tmp. It also counts when it copies a box field
        /// already typed TEXT, CID or a barcode type. An empty name or empty code returns false.
        /// </summary>
        private bool IsCalculatedTextField(string name, string calcCode)
        {
            bool retVal = false;
            this.loggerUtility.LogInfo("Starting Profiler.IsCalculatedTextField()");
            this.notificationUtility.NotifyInfo("Starting Profiler.IsCalculatedTextField()");
            try
            {
                if ((name.Trim().Length > 0) && (calcCode.Trim().Length > 0))
                {
                    // Each pattern is tied to one line by Multiline and begins with the field name
                    // followed by '='. The name goes into the pattern unescaped. pattern1 accepts
                    // exactly 'x' or 'X' as the whole right side, as in "box2_1 = 'X'".
                    Regex pattern1 = new Regex($@"^(\s*)({name.Trim()})(\s*)(=)(\s*)('[xX]')$", RegexOptions.Multiline);
                    // pattern2 accepts a lone box name as the right side, as in "box7_2 = box3_1".
                    // It decides the result only through the type of that source field, which is
                    // checked below.
                    Regex pattern2 = new Regex($@"^(\s*)({name.Trim()})(\s*)(=)(\s*)(?<Box2>box[1-9][0-9]*_[0-9]+)$", RegexOptions.Multiline);
                    // pattern3 needs only that the right side starts with a double quote, an
                    // apostrophe or '|', the three characters in the class. The rest of the line
                    // is not examined.
                    Regex pattern3 = new Regex($@"^(\s*)({name.Trim()})(\s*)(=)(\s*)([""|'])", RegexOptions.Multiline);
                    // pattern4 needs whitespace after '=' and then " scanline_cd" later on the
                    // line, followed by whitespace, '|', '.', or the line end. An example is
                    // "box2_1 = x + scanline_cd.to_s".
                    Regex pattern4 = new Regex($@"^(\s*)({name.Trim()})(\s*)(=)(\s+)(.*)(( scanline_cd[\s|\.])(.*)$|( scanline_cd$))", RegexOptions.Multiline);
                    // pattern6 needs drawer_num right after the whitespace that follows '=', with
                    // at least one more whitespace character after it. As a result, "box2_1 =
                    // drawer_num" at the very end of a line does not match.
                    Regex pattern6 = new Regex($@"^(\s*)({name.Trim()})(\s*)(=)(\s+)(drawer_num[\s]+)(.*)$", RegexOptions.Multiline);
                    // pattern7 looks for '', ' ', "" or " " between two '+' signs, each with
                    // whitespace around it, as in "box2_1 = a + ' ' + b".
                    Regex pattern7 = new Regex($@"^(\s*)({name.Trim()})(\s*)(=)(\s+)(.*)(\+)(\s+)(''|' '|""""|"" "")(\s+)(\+)(.*)$", RegexOptions.Multiline);
                    // The character class matches one '+', '=' or '|' character before "tmp".
                    Regex pattern8 = new Regex($@"^(\s*)({name.Trim()})(\s*)([+=|=])(\s*)(tmp)(\s*)$", RegexOptions.Multiline);
                    // The string-like patterns are tried first. The copy-from-box check runs only
                    // when none of them matches.
                    if ((pattern1.Match(calcCode).Success) || (pattern3.Match(calcCode).Success) || (pattern4.Match(calcCode).Success) || (pattern7.Match(calcCode).Success) ||
                        (pattern8.Match(calcCode).Success) || (pattern6.Match(calcCode).Success))
                        retVal = true;
                    else if (pattern2.Match(calcCode).Success)
                    {
                        // Only the first copy-from-box assignment of this field is examined.
                        string tstr = pattern2.Match(calcCode).Value;
                        // The match value covers one line, so Replace on it yields just the source
                        // box name.
                        string boxname = pattern2.Replace(tstr, "${Box2}");
                        FieldEntry f = this.profileData.Find(boxname);
                        if (f != null)
                        {
                            // A source field that is still UNKNOWN, or is NUMERIC or a checkbox,
                            // gives false, and FlagCalculatedFields then types the field NUMERIC.
                            // For example, if box3_1 is CODE39, "box7_2 = box3_1" makes box7_2
                            // TEXT.
                            if ((f.FieldType == FieldEntryType.TEXT) || (f.FieldType == FieldEntryType.CID) || (f.FieldType == FieldEntryType.CODE39) || (f.FieldType == FieldEntryType.INT2OF5) || 
                                (f.FieldType == FieldEntryType.PDF417) || (f.FieldType == FieldEntryType.QRCODE))
                                retVal = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                loggerUtility.LogException(ex, "Profiler.IsCalculatedTextField()");
                notificationUtility.NotifyException(ex, "Profiler.IsCalculatedTextField()");
                throw;
            }
            this.loggerUtility.LogInfo("Ending Profiler.IsCalculatedField()");
            this.notificationUtility.NotifyInfo("Ending Profiler.IsCalculatedField()");
            return retVal;
        }

        private void FlagActiveCheckboxes(MemoryStream memstreamRb)
        {
            this.loggerUtility.LogInfo("Starting Profiler.FlagActiveCheckboxes()");
            this.notificationUtility.NotifyInfo("Starting Profiler.FlagActiveCheckboxes()");
            try
            {
                List<string> activeFields = RubyScript.FindEndOfDataflowFields(memstreamRb);
                if (activeFields != null)
                {
                    foreach (string s in activeFields)
                    {
                        FieldEntry f = this.profileData.Find(s);
                        // Only ungrouped CHECKBOX fields qualify. A checkbox that
                        // FlagCalculatedFields marked as CalculatedField is left out.
                        if ((f != null) && (f.FieldType == FieldEntryType.CHECKBOX) && (!f.CalculatedField))
                        {
                            f.ActiveCheckbox = true;
                        }
                    }
                    activeFields.Clear();
                }
            }
            catch (Exception ex)
            {
                loggerUtility.LogException(ex, "Profiler.FlagActiveCheckboxes()");
                notificationUtility.NotifyException(ex, "Profiler.FlagActiveCheckboxes()");
                throw;
            }
            this.loggerUtility.LogInfo("Ending Profiler.FlagActiveCheckboxes()");
            this.notificationUtility.NotifyInfo("Ending Profiler.FlagActiveCheckboxes()");
        }

        private void TransferOriginalFiles(IReadOnlyPackage inputPackage, IReadWritePackage outputPackage, IFormFileEntry formEntry)
        {
            this.loggerUtility.LogInfo("Starting Profiler.TransferOriginalFiles()");
            this.notificationUtility.NotifyInfo("Starting Profiler.TransferOriginalFiles()");
            try
            {
                // The list is read again from the package instead of being passed in from Run.
                List<string> flist = inputPackage.GetFileList(formEntry);
                this.loggerUtility.LogInfo("FileList = {0}", String.Join(", ", flist.ToArray()));
                foreach (string f in flist)
                {
                    this.loggerUtility.LogInfo("Putting file '{0}' from inPackage", f);
                    using (var memFile = inputPackage.GetFile(f, formEntry))
                    {
                        // Each file is stored under an "original\" prefix with its own name, so
                        // doc.xml becomes "original\doc.xml", and it is attached to the same form
                        // entry. The stream is disposed once PutFile returns.
                        outputPackage.PutFile($@"original\{f}", memFile, formEntry);
                    }
                }
                flist.Clear();
            }
            catch (Exception ex)
            {
                loggerUtility.LogException(ex, "Profiler.TransferOriginalFiles()");
                notificationUtility.NotifyException(ex, "Profiler.TransferOriginalFiles()");
                throw;
            }
            this.loggerUtility.LogInfo("Ending Profiler.TransferOriginalFiles()");
            this.notificationUtility.NotifyInfo("Ending Profiler.TransferOriginalFiles()");
        }

        private void ProfileXmlData(MemoryStream memXml)
        {
            this.loggerUtility.LogInfo("Starting Profiler.ProfileXmlData()");
            this.notificationUtility.NotifyInfo("Starting Profiler.ProfileXmlData()");
            try
            {
                // A null stream is logged at debug level, and the profile then stays without
                // fields.
                if (memXml != null)
                {
                    // Rewinds the stream, so deserialization starts at the first byte whatever
                    // position GetFile left it at.
                    memXml.Seek(0, SeekOrigin.Begin);
                    XmlSerializer xmlSerial = new XmlSerializer(typeof(form));
                    // Deserialize throws an InvalidOperationException when the XML does not fit
                    // the form type. The exception is logged and rethrown, which ends the run.
                    form frmData = (form)xmlSerial.Deserialize(memXml);
                    if (frmData != null)
                    {
                        this.profileData.Documentid = frmData.@ref;
                        // PageCount is the number of page elements in doc.xml.
                        this.profileData.PageCount = frmData.page.Length;

                        // Pages and their items are visited in document order, and that order
                        // decides which item wins when a ref repeats.
                        foreach (page pg in frmData.page)
                        {
                            if (pg.Items != null)
                            {
                                foreach (object obj in pg.Items)
                                {
                                    // Dispatch uses the runtime type name of each item. Any type
                                    // not listed throws, which aborts the run.
                                    switch (obj.GetType().Name)
                                    {
                                        case "text":
                                            ProcessTextItem((text)obj);
                                            break;

                                        case "code39":
                                            ProcessCode39Item((code39)obj);
                                            break;

                                        case "int2of5":
                                            ProcessInt2Of5Item((int2of5)obj);
                                            break;

                                        case "pdf417":
                                            ProcessPdf417Item((pdf417)obj);
                                            break;

                                        case "qrcode":
                                            ProcessQrCodeItem((qrcode)obj);
                                            break;

                                        case "cid":
                                            ProcessCidItem((cid)obj);
                                            break;

                                        default:
                                            loggerUtility.LogError($"Unknown Field Type '{obj.GetType().Name}'");
                                            notificationUtility.NotifyError($"Unknown Field Type '{obj.GetType().Name}'");
                                            throw new UnknownFieldTypeException($"Unknown Field Type '{obj.GetType().Name}'");
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    loggerUtility.LogDebug("MemoryStream was null.");
                    notificationUtility.NotifyDebug("MemoryStream was null.");
                }
            }
            catch (Exception ex)
            {
                loggerUtility.LogException(ex, "Profiler.ProfileXmlData()");
                notificationUtility.NotifyException(ex, "Profiler.ProfileXmlData()");
                throw;
            }
            this.loggerUtility.LogInfo("Ending Profiler.ProfilerXmlData()");
            this.notificationUtility.NotifyInfo("Ending Profiler.ProfilerXmlData()");
        }

        private void ProcessCidItem(FormConversion.Shared.Forms.cid cidItem)
        {
            this.loggerUtility.LogInfo("Starting Profiler.ProcessCidItem()");
            this.notificationUtility.NotifyInfo("Starting Profiler.ProcessCidItem()");
            try
            {
                // The first item with a given trimmed ref wins. Later items with the same ref are
                // ignored, including ones on other pages. The same rule applies to every
                // Process*Item method.
                if (!this.profileData.Contains(cidItem.@ref.Trim()))
                {
                    FormConversion.Shared.Profiler.FieldEntry pitem = new FormConversion.Shared.Profiler.FieldEntry();
                    pitem.Name = cidItem.@ref.Trim();
                    // Unlike the other item types, a CID item has no bounding box read. Its
                    // DisplayInfo keeps whatever a new FieldEntry starts with.
                    pitem.FieldType = FieldEntryType.CID;

                    // The parts of the cid_value text are joined with '\n', as the data text is
                    // for the barcode items.
                    if (cidItem.cid_value?.Text != null)
                        pitem.Data = string.Join("\n", cidItem.cid_value.Text);

                    loggerUtility.LogDebug("Field {0} - cid", pitem.Name);
                    notificationUtility.NotifyDebug("Field {0} - cid", pitem.Name);

                    this.profileData.AddField(pitem);
                    pitem.Dispose();
                }
            }
            catch (Exception ex)
            {
                loggerUtility.LogException(ex, "Profiler.ProcessCidItem()");
                notificationUtility.NotifyException(ex, "Profiler.ProcessCidItem()");
                throw;
            }
            this.loggerUtility.LogInfo("Ending Profiler.ProcessCidItem()");
            this.notificationUtility.NotifyInfo("Ending Profiler.ProcessCidItem()");
        }

        private void ProcessQrCodeItem(FormConversion.Shared.Forms.qrcode qrcodeItem)
        {
            this.loggerUtility.LogInfo("Starting Profiler.ProcessQrCodeItem()");
            this.notificationUtility.NotifyInfo("Starting Profiler.ProcessQrCodeItem()");
            try
            {
                if (!this.profileData.Contains(qrcodeItem.@ref.Trim()))
                {
                    FormConversion.Shared.Profiler.FieldEntry pitem = new FormConversion.Shared.Profiler.FieldEntry();
                    pitem.Name = qrcodeItem.@ref.Trim();

                    // The bbox strings are parsed with the current culture's number format.
                    pitem.DisplayInfo.BoundingBox.Top = float.Parse(qrcodeItem.bbox.top);
                    pitem.DisplayInfo.BoundingBox.Bottom = float.Parse(qrcodeItem.bbox.bottom);
                    pitem.DisplayInfo.BoundingBox.Left = float.Parse(qrcodeItem.bbox.left);
                    pitem.DisplayInfo.BoundingBox.Right = float.Parse(qrcodeItem.bbox.right);

                    pitem.FieldType = FieldEntryType.QRCODE;

                    // Multi-part data text is joined with '\n'.
                    if (qrcodeItem.data?.Text != null)
                        pitem.Data = string.Join("\n", qrcodeItem.data.Text);

                    loggerUtility.LogDebug("Field {0} - qrcode", pitem.Name);
                    notificationUtility.NotifyDebug("Field {0} - qrcode", pitem.Name);

                    this.profileData.AddField(pitem);
                    pitem.Dispose();
                }
            }
            catch (Exception ex)
            {
                loggerUtility.LogException(ex, "Profiler.ProcessQrCodeItem()");
                notificationUtility.NotifyException(ex, "Profiler.ProcessQrCodeItem()");
                throw;
            }
            this.loggerUtility.LogInfo("Ending Profiler.ProcessQrCodeItem()");
            this.notificationUtility.NotifyInfo("Ending Profiler.ProcessQrCodeItem()");
        }

        private void ProcessPdf417Item(pdf417 pdf417Item)
        {
            this.loggerUtility.LogInfo("Starting Profiler.ProcessPdf417Item()");
            this.notificationUtility.NotifyInfo("Starting Profiler.ProcessPdf417Item()");
            try
            {
                if (!this.profileData.Contains(pdf417Item.@ref.Trim()))
                {
                    FormConversion.Shared.Profiler.FieldEntry pitem = new FormConversion.Shared.Profiler.FieldEntry();
                    pitem.Name = pdf417Item.@ref.Trim();

                    // The same steps as for the QR code item: the bounding box is parsed with
                    // float.Parse, the type is set to PDF417 and the data parts are joined with
                    // '\n'. A value float.Parse cannot read throws a FormatException and ends the
                    // run.
                    pitem.DisplayInfo.BoundingBox.Top = float.Parse(pdf417Item.bbox.top);
                    pitem.DisplayInfo.BoundingBox.Bottom = float.Parse(pdf417Item.bbox.bottom);
                    pitem.DisplayInfo.BoundingBox.Left = float.Parse(pdf417Item.bbox.left);
                    pitem.DisplayInfo.BoundingBox.Right = float.Parse(pdf417Item.bbox.right);

                    pitem.FieldType = FieldEntryType.PDF417;

                    if (pdf417Item.data?.Text != null)
                        pitem.Data = string.Join("\n", pdf417Item.data.Text);

                    loggerUtility.LogDebug("Field {0} - pdf417", pitem.Name);
                    notificationUtility.NotifyDebug("Field {0} - pdf417", pitem.Name);

                    this.profileData.AddField(pitem);
                    pitem.Dispose();
                }
            }
            catch (Exception ex)
            {
                loggerUtility.LogException(ex, "Profiler.ProcessPdf417Item()");
                notificationUtility.NotifyException(ex, "Profiler.ProcessPdf417Item()");
                throw;
            }
            this.loggerUtility.LogInfo("Ending Profiler.ProcessPdf417Item()");
            this.notificationUtility.NotifyInfo("Ending Profiler.ProcessPdf417Item()");
        }

        private void ProcessInt2Of5Item(int2of5 int2Of5Item)
        {
            this.loggerUtility.LogInfo("Starting Profiler.ProcessInt2Of5Item()");
            this.notificationUtility.NotifyInfo("Starting Profiler.ProcessInt2Of5Item()");
            try
            {
                if (!this.profileData.Contains(int2Of5Item.@ref.Trim()))
                {
                    FormConversion.Shared.Profiler.FieldEntry pitem = new FormConversion.Shared.Profiler.FieldEntry();
                    pitem.Name = int2Of5Item.@ref.Trim();

                    // The same steps as for the QR code item, with the type set to INT2OF5.
                    pitem.DisplayInfo.BoundingBox.Top = float.Parse(int2Of5Item.bbox.top);
                    pitem.DisplayInfo.BoundingBox.Bottom = float.Parse(int2Of5Item.bbox.bottom);
                    pitem.DisplayInfo.BoundingBox.Left = float.Parse(int2Of5Item.bbox.left);
                    pitem.DisplayInfo.BoundingBox.Right = float.Parse(int2Of5Item.bbox.right);

                    pitem.FieldType = FieldEntryType.INT2OF5;

                    if (int2Of5Item.data?.Text != null)
                        pitem.Data = string.Join("\n", int2Of5Item.data.Text);

                    loggerUtility.LogDebug("Field {0} - int2of5", pitem.Name);
                    notificationUtility.NotifyDebug("Field {0} - int2of5", pitem.Name);

                    this.profileData.AddField(pitem);
                    pitem.Dispose();
                }
            }
            catch (Exception ex)
            {
                loggerUtility.LogException(ex, "Profiler.ProcessInt2Of5Item()");
                notificationUtility.NotifyException(ex, "Profiler.ProcessInt2Of5Item()");
                throw;
            }
            this.loggerUtility.LogInfo("Ending Profiler.ProcessInt2Of5Item()");
            this.notificationUtility.NotifyInfo("Ending Profiler.ProcessInt2Of5Item()");
        }

        private void ProcessCode39Item(code39 c39Item)
        {
            this.loggerUtility.LogInfo("Starting Profiler.ProcessCode39Item()");
            this.notificationUtility.NotifyInfo("Starting Profiler.ProcessCode39Item()");
            try
            {
                if (!this.profileData.Contains(c39Item.@ref.Trim()))
                {
                    FormConversion.Shared.Profiler.FieldEntry pitem = new FormConversion.Shared.Profiler.FieldEntry();
                    pitem.Name = c39Item.@ref.Trim();

                    // The same steps as for the QR code item, with the type set to CODE39.
                    pitem.DisplayInfo.BoundingBox.Top = float.Parse(c39Item.bbox.top);
                    pitem.DisplayInfo.BoundingBox.Bottom = float.Parse(c39Item.bbox.bottom);
                    pitem.DisplayInfo.BoundingBox.Left = float.Parse(c39Item.bbox.left);
                    pitem.DisplayInfo.BoundingBox.Right = float.Parse(c39Item.bbox.right);

                    pitem.FieldType = FieldEntryType.CODE39;

                    if (c39Item.data?.Text != null)
                        pitem.Data = string.Join("\n", c39Item.data.Text);

                    loggerUtility.LogDebug("Field {0} - code39", pitem.Name);
                    notificationUtility.NotifyDebug("Field {0} - code39", pitem.Name);

                    this.profileData.AddField(pitem);
                    pitem.Dispose();
                }
            }
            catch (Exception ex)
            {
                loggerUtility.LogException(ex, "Profiler.ProcessCode39Item()");
                notificationUtility.NotifyException(ex, "Profiler.ProcessCode39Item()");
                throw;
            }
            this.loggerUtility.LogInfo("Ending Profiler.ProcessCode39Item()");
            this.notificationUtility.NotifyInfo("Ending Profiler.ProcessCode39Item()");
        }

        private void ProcessTextItem(text txtItem)
        {
            this.loggerUtility.LogInfo("Starting Profiler.ProcessTextItem()");
            this.notificationUtility.NotifyInfo("Starting Profiler.ProcessTextItem()");
            try
            {
                if (!this.profileData.Contains(txtItem.@ref.Trim()))
                {
                    FormConversion.Shared.Profiler.FieldEntry pitem = new FormConversion.Shared.Profiler.FieldEntry();
                    pitem.Name = txtItem.@ref.Trim();

                    // Parsed like the barcode items. A bounding-box value that float.Parse cannot
                    // read throws a FormatException, and the run ends.
                    pitem.DisplayInfo.BoundingBox.Top = float.Parse(txtItem.bbox.top);
                    pitem.DisplayInfo.BoundingBox.Bottom = float.Parse(txtItem.bbox.bottom);
                    pitem.DisplayInfo.BoundingBox.Left = float.Parse(txtItem.bbox.left);
                    pitem.DisplayInfo.BoundingBox.Right = float.Parse(txtItem.bbox.right);

                    // Text items stay UNKNOWN until the script or the test data types them. Only
                    // checkboxes are typed here.
                    pitem.FieldType = FieldEntryType.UNKNOWN;

                    if (txtItem.data?.Text != null)
                        pitem.Data = string.Join("\n", txtItem.data.Text);

                    // The null-conditional chain makes the comparison false when validation, regex
                    // or its text is missing. Only regex text with at least one part is used.
                    if ((txtItem.validation != null) && (txtItem.validation.regex?.Text?.Length > 0))
                    {
                        string[] rtext = txtItem.validation.regex.Text;

                        // The parts are joined with '\n', and GenerateRegexMask splits on that
                        // same character to make one mask per part.
                        pitem.Regex = string.Join("\n", rtext);
                        // Only non-empty regexes get a mask. Otherwise the mask stays empty.
                        pitem.RegexMask = (!String.IsNullOrEmpty(pitem.Regex)) ? GenerateRegexMask(pitem.Regex) : string.Empty;
                    }

                    // The description is joined from its parts the same way, and only when it has
                    // at least one part.
                    if ((txtItem.validation != null) && (txtItem.validation.description?.Text?.Length > 0))
                    {
                        string[] dtext = txtItem.validation.description.Text;

                        pitem.Description = string.Join("\n", dtext);

                        // Required is derived from the validation description containing this
                        // phrase, compared case-insensitively.
                        pitem.Required = pitem.Description.ToLower().Contains("this field must be filled in");
                    }

                    // Justification values that are not listed keep "right".
                    pitem.DisplayInfo.Justification = "right";
                    switch (txtItem.justification)
                    {
                        case textJustification.decimalNumber:
                            pitem.DisplayInfo.Justification = "center";
                            break;

                        case textJustification.decimalNumberNoPoint:
                            pitem.DisplayInfo.Justification = "left";
                            break;

                        case textJustification.right:
                            pitem.DisplayInfo.Justification = "right";
                            break;

                        case textJustification.decimalJustification:
                            pitem.DisplayInfo.Justification = "decimal";
                            break;

                        case textJustification.decimalNoPointJustification:
                            pitem.DisplayInfo.Justification = "decimal_no_point";
                            break;
                    }

                    // Each switch from here on starts from a default string and maps the enum
                    // member to a string stored on DisplayInfo. Members without a case keep the
                    // default.
                    pitem.DisplayInfo.FontInfo.FontCase = "mixed";
                    switch (txtItem.@case)
                    {
                        case textCase.lower:
                            pitem.DisplayInfo.FontInfo.FontCase = "lower";
                            break;

                        case textCase.upper:
                            pitem.DisplayInfo.FontInfo.FontCase = "upper";
                            break;

                        case textCase.mixed:
                            pitem.DisplayInfo.FontInfo.FontCase = "mixed";
                            break;
                    }

                    pitem.DisplayInfo.InsertCommas = "false";
                    // The falsee and truee members map to the "_locked" variants, and auto maps to
                    // "true". NegativesInParenthesis below uses the same four-way mapping.
                    switch (txtItem.insert_commas)
                    {
                        case textInsert_commas.auto:
                            pitem.DisplayInfo.InsertCommas = "true";
                            break;

                        case textInsert_commas.@false:
                            pitem.DisplayInfo.InsertCommas = "false";
                            break;

                        case textInsert_commas.falsee:
                            pitem.DisplayInfo.InsertCommas = "false_locked";
                            break;

                        case textInsert_commas.truee:
                            pitem.DisplayInfo.InsertCommas = "true_locked";
                            break;
                    }

                    pitem.DisplayInfo.VerticalAlignment = "baseline";
                    // Only baseline and bottom are handled. Any other vertical alignment keeps
                    // "baseline".
                    switch (txtItem.vertical_alignment)
                    {
                        case textVertical_alignment.baseline:
                            pitem.DisplayInfo.VerticalAlignment = "baseline";
                            break;

                        case textVertical_alignment.bottom:
                            pitem.DisplayInfo.VerticalAlignment = "bottom";
                            break;
                    }

                    // Only the auto and true settings are editable. Every other value is not.
                    // Visible and MultiLine below follow the same pattern, with auto counting as
                    // true.
                    pitem.DisplayInfo.Editable = true;
                    switch (txtItem.editable)
                    {
                        case textEditable.auto:
                            pitem.DisplayInfo.Editable = true;
                            break;

                        default:
                            pitem.DisplayInfo.Editable = false;
                            break;

                        case textEditable.@true:
                            pitem.DisplayInfo.Editable = true;
                            break;
                    }

                    pitem.DisplayInfo.Visible = true;
                    // The member names are used as they stand. Only auto and true leave Visible
                    // set, as the note above Editable describes.
                    switch (txtItem.visable)
                    {
                        case textVisable.auto:
                            pitem.DisplayInfo.Visible = true;
                            break;

                        default:
                            pitem.DisplayInfo.Visible = false;
                            break;

                        case textVisable.@true:
                            pitem.DisplayInfo.Visible = true;
                            break;
                    }

                    pitem.DisplayInfo.MultiLine = false;
                    switch (txtItem.multiline)
                    {
                        case textMultiline.auto:
                            pitem.DisplayInfo.MultiLine = true;
                            break;

                        default:
                            pitem.DisplayInfo.MultiLine = false;
                            break;

                        case textMultiline.@true:
                            pitem.DisplayInfo.MultiLine = true;
                            break;
                    }

                    // "0" is the link value used when doc.xml gives none.
                    pitem.DisplayInfo.Link = "0";
                    if (txtItem.link != null)
                        pitem.DisplayInfo.Link = txtItem.link;

                    pitem.DisplayInfo.NegativesInParenthesis = "false";
                    switch (txtItem.negatives_in_parenthesis)
                    {
                        case textNegatives_in_parenthesis.auto:
                            pitem.DisplayInfo.NegativesInParenthesis = "true";
                            break;

                        case textNegatives_in_parenthesis.@false:
                            pitem.DisplayInfo.NegativesInParenthesis = "false";
                            break;

                        case textNegatives_in_parenthesis.falsee:
                            pitem.DisplayInfo.NegativesInParenthesis = "false_locked";
                            break;

                        case textNegatives_in_parenthesis.truee:
                            pitem.DisplayInfo.NegativesInParenthesis = "true_locked";
                            break;
                    }

                    pitem.DisplayInfo.FontInfo.Locked = false;
                    // When the text item has no font element, the null-conditional yields null,
                    // which falls to the default case, so Locked stays false. Only an explicit
                    // true locks the font.
                    switch (txtItem.font?.locked)
                    {
                        case fontLocked.auto:
                            pitem.DisplayInfo.FontInfo.Locked = false;
                            break;

                        default:
                            pitem.DisplayInfo.FontInfo.Locked = false;
                            break;

                        case fontLocked.@true:
                            pitem.DisplayInfo.FontInfo.Locked = true;
                            break;
                    }

                    // Default font settings, used when the font element omits them.
                    pitem.DisplayInfo.FontInfo.Size = 10;
                    pitem.DisplayInfo.FontInfo.Style = "regular";
                    pitem.DisplayInfo.FontInfo.Name = "Courier New";
                    if (txtItem.font != null)
                    {
                        // A missing or empty size keeps 10. A non-integer size such as "10.5"
                        // makes int.Parse throw, and the run ends.
                        if ((txtItem.font.size?.Trim().Length > 0))
                            pitem.DisplayInfo.FontInfo.Size = int.Parse(txtItem.font.size);

                        // A style member without a case keeps "regular".
                        switch (txtItem.font.style)
                        {
                            case fontStyle.bold:
                                pitem.DisplayInfo.FontInfo.Style = "bold";
                                break;

                            case fontStyle.bolditalic:
                                pitem.DisplayInfo.FontInfo.Style = "bolditalic";
                                break;

                            case fontStyle.italic:
                                pitem.DisplayInfo.FontInfo.Style = "italic";
                                break;

                            case fontStyle.regular:
                                pitem.DisplayInfo.FontInfo.Style = "regular";
                                break;
                        }

                        if (txtItem.font.Text != null)
                            pitem.DisplayInfo.FontInfo.Name = String.Join(",", txtItem.font.Text);
                    }

                    // Checkbox items are the only text items typed in this step.
                    if (txtItem.checkbox == textCheckbox.enabled)
                    {
                        loggerUtility.LogDebug("Field {0} - Checkbox", pitem.Name);
                        notificationUtility.NotifyDebug("Field {0} - Checkbox", pitem.Name);
                        pitem.FieldType = FieldEntryType.CHECKBOX;
                    }
                    else
                    {
                        loggerUtility.LogDebug("Field {0} - Text", pitem.Name);
                        notificationUtility.NotifyDebug("Field {0} - Text", pitem.Name);
                    }

                    this.profileData.AddField(pitem);
                    pitem.Dispose();
                }
            }
            catch (Exception ex)
            {
                loggerUtility.LogException(ex, "Profiler.ProcessTextItem()");
                notificationUtility.NotifyException(ex, "Profiler.ProcessTextItem()");
                throw;
            }
            this.loggerUtility.LogInfo("Ending Profiler.ProcessTextItem()");
            this.notificationUtility.NotifyInfo("Ending Profiler.ProcessTextItem()");
        }

        /// <summary>
        /// Produces one mask per non-empty line of the regex, joined with '\n' in the same order.
        /// Empty regex lines are dropped, so the mask lines can be fewer than the regex lines.
        /// </summary>
        private string GenerateRegexMask(string regex)
        {
            string result = string.Empty;
            this.loggerUtility.LogInfo("Starting Profiler.GenerateRegexMask()");
            this.notificationUtility.NotifyInfo("Starting Profiler.GenerateRegexMask()");
            try
            {
                // A null or empty regex returns an empty string without creating the wrapper.
                if (!String.IsNullOrEmpty(regex))
                {
                    string[] regstrings = regex.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    // One PdfWrapperCs is created per call and disposed after all lines are
                    // masked.
                    using (PdfWrapperCs wrapper = new PdfWrapperCs())
                    {
                        foreach (string str in regstrings)
                        {
                            // The separator test looks at result. If the first mask comes back
                            // empty, no '\n' is placed before the second one, so masks "" and then
                            // "999" give "999".
                            if (!String.IsNullOrEmpty(result))
                                result += "\n";

                            // Each line is cleaned before masking, so empty-input alternatives
                            // never reach GetRegexMask.
                            string regstr = CleanupRegex(str);
                            result += wrapper.GetRegexMask(regstr);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                loggerUtility.LogException(ex, "Profiler.GenerateRegexMask()");
                notificationUtility.NotifyException(ex, "Profiler.GenerateRegexMask()");
                throw;
            }
            this.loggerUtility.LogInfo("Ending Profiler.GenerateRegexMask()");
            this.notificationUtility.NotifyInfo("Ending Profiler.GenerateRegexMask()");
            return result;
        }

        private string CleanupRegex(string regexString)
        {
            // Removes the empty-input alternative at either end. For example, "^$|\d{3}" and
            // "\d{3}|^$" both become "\d{3}".
            return regexString.Replace("^$|", string.Empty).Replace("|^$", string.Empty);
        }

        #endregion Private Methods

        #endregion Methods
    }
}
