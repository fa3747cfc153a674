/*
 * Converts a form's script into TypeScript and JavaScript calculation code and writes it into the
 * package, along with an updated copy of the form's profile data. Run opens the package; when
 * original\doc.rb exists, ProcessScriptFile splits that script into sections and builds the module
 * text in the ConvertedScripts buffer. It hands the calculations section to ConvertCalculations,
 * which rewrites it line by line through BlockConverter passes and then post-processes the output.
 * When doc.rb is absent but original\doc.xml exists, Run writes a fixed JavaScript module with
 * empty calculations instead. The fields profileData, calculatedFields, fieldData and
 * variableNames carry state between these steps within one Run.
 */
using FormConversion.Shared.Contracts;
using FormConversion.Shared.Handlers;
using FormConversion.Shared.Profiler;
using FormConversion.Shared.ScriptConverter;
using Unity;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace FormConversion.Converter.Scripts
{
    /// <summary>
    /// Drives one form conversion per Run call. Its list fields and the ConvertedScripts buffer are
    /// overwritten for each form, so one instance handles one Run at a time. Dispose must be called
    /// to release the ConvertedScripts instance, because the finalizer path does not touch it.
    /// </summary>
    public class ScriptConverter :IDisposable, IScriptConverter
    {
        #region Events

        /// <summary>
        /// Raised with a ConversionEventArgs message at the start and end of each stage and on
        /// errors; with no subscribers nothing is raised.
        /// </summary>
        public event StatusChangeHandler StatusChange;

        #endregion Events

        #region Private Fields

        /// <summary>
        /// Names returned by profileData.GetCalculatedFieldNames(); cleared and refilled just
        /// before each PopulateFieldData call, which reads it while emitting text-field
        /// declarations.
        /// </summary>
        private readonly List<string> calculatedFields = new List<string>();

        /// <summary>
        /// Generated TypeScript declaration lines, one per supported page item, that read each
        /// field's stored value. PopulateFieldData rebuilds it, and ProcessScriptFile emits it at
        /// the top of refreshCalculations, ahead of the converted calculations.
        /// </summary>
        private readonly List<string> fieldData = new List<string>();

        private readonly ILoggerUtility loggerUtility;

        private readonly INotificationUtility notificationUtility;

        /// <summary>
        /// Accumulates the TypeScript text, compiles it through the configured executable and
        /// exposes the TypeScript, JavaScript and error text that Run and SaveConvertedScripts
        /// save; it is owned by this instance and disposed in Dispose(true).
        /// </summary>
        private readonly ConvertedScripts scripts;

        /// <summary>
        /// Variable registry shared by PopulateFieldData, the BlockConverter checks that receive
        /// it, and InsertGlobalVariableDeclarations, which reads it to emit global declarations;
        /// cleared by Reset.
        /// </summary>
        private readonly ScriptVariables variableNames = new ScriptVariables();

        /// <summary>
        /// Working copy of the caller's profile for the current Run; created at the start of Run,
        /// disposed and set to null before Run returns, so every private method that reads it is
        /// valid only while Run is executing.
        /// </summary>
        private ProfileData profileData;

        private string workingPath;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Resolves the logger, notifier, package factory and converter settings from the Unity
        /// container. Resolution failures surface as exceptions from the constructor.
        /// </summary>
        public ScriptConverter(IUnityContainer container)
        {
            loggerUtility = container.Resolve<ILoggerUtility>();
            notificationUtility = container.Resolve<INotificationUtility>();
            var packageFactory = container.Resolve<IPackageFactory>();
            // The converted-script buffer shares this converter's logger and notifier, so its
            // messages go to the same outputs.
            scripts = new ConvertedScripts(packageFactory, loggerUtility, notificationUtility);
            scripts.TypeScriptExecutablePath = container.Resolve<IConverterSettings>().TypeScriptExecutablePath;
            // These assignments set static members, so every converter in the process uses the
            // logger and notifier of the most recently constructed instance.
            RubyScript.LoggerUtility = loggerUtility;
            RubyScript.NotificationUtility = notificationUtility;
            BlockConverter.LoggerUtility = loggerUtility;
            BlockConverter.NotificationUtility = notificationUtility;
            Utilities.LoggerUtility = loggerUtility;
            Utilities.NotificationUtility = notificationUtility;
        }

        #endregion Public Constructors

        #region Destructor

        /// <summary>
        /// Finalizer path: Dispose(false) releases nothing, so the ConvertedScripts instance is
        /// released only when Dispose() is called explicitly.
        /// </summary>
        ~ScriptConverter()
        {
            Dispose(false);
        }

        #endregion Destructor

        #region Public Properties

        /// <summary>
        /// Folder used during conversion. Run copies it to the ConvertedScripts buffer just before
        /// compiling the TypeScript.
        /// </summary>
        public string WorkingPath
        {
            get
            {
                return workingPath;
            }

            set
            {
                // The setter also updates the static Utilities.WorkingPath, so the value is shared
                // by every instance in the process.
                workingPath = value;
                Utilities.WorkingPath = workingPath;
            }
        }

        /// <summary>
        /// Passed to ConvertTypeScript when the generated TypeScript is compiled; Run forwards it
        /// without inspecting it.
        /// </summary>
        public string ConverterResources { get; set; }

        #endregion Public Properties

        #region Public Methods

        #region public Run

        /// <summary>
        /// Returns true when the TypeScript path completes every stage, or whenever doc.rb is
        /// absent, including when doc.xml is also missing. It returns false when the package cannot
        /// be opened, script processing yields nothing, the profile cannot be saved, compilation
        /// fails or the scripts cannot be saved. Exceptions are logged and reported, and they also
        /// yield false. The caller's theProfileData is updated only after ProcessScriptFile
        /// succeeds.
        /// </summary>
        public bool Run(IReadWritePackage outPackage, IFormFileEntry formEntry, ref IProfileData theProfileData)
        {
            var status = false;

            loggerUtility.LogInfo("Starting ScriptConverter.Run()");
            notificationUtility.NotifyInfo("Starting ScriptConverter.Run()");
            // Indents subsequent log output; the matching TabOut at the end of the method restores
            // it.
            loggerUtility.TabIn();

            NotifyStatusChange(new ConversionEventArgs("Starting ..."));

            try
            {
                // When Open returns false, no branch runs and Close is not called; status stays
                // false.
                if (outPackage.Open())
                {
                    // Works on a copy so a failure part-way through leaves the caller's profile
                    // unchanged; the copy is written back below only after the script is
                    // processed.
                    profileData = new ProfileData(loggerUtility, notificationUtility);
                    profileData.CopyFrom(theProfileData);

                    if (profileData != null)
                    {
                        // Two outcomes: a form with a doc.rb entry gets the full script
                        // conversion, and a form without one gets at most a fixed JavaScript
                        // module built from the profile alone.
                        if (outPackage.FileExists(@"original\doc.rb", formEntry))
                        {
                            // Processing must succeed before anything is written back, so the
                            // profile copy, saved profile and compiled scripts all reflect the
                            // same conversion.
                            if (ProcessScriptFile(outPackage, formEntry))
                            {
                                // Pass updated profileData out of convertor.
                                theProfileData.CopyFrom(profileData);

                                // Save updated ProfileData.
                                if (Utilities.SaveProfileData(outPackage, formEntry, profileData))
                                {
                                    // The buffer needs the working path before ConvertTypeScript
                                    // runs, and the property may have changed since the previous
                                    // form.
                                    scripts.WorkingPath = WorkingPath;

                                    // Compiles the assembled TypeScript; on success the TypeScript
                                    // and JavaScript streams are saved into the package, and
                                    // status becomes true only if that save reports success too.
                                    if (scripts.ConvertTypeScript(ConverterResources, formEntry))
                                    {
                                        if (SaveConvertedScripts(outPackage, formEntry))
                                        {
                                            status = true;
                                        }
                                    }
                                    else
                                    {
                                        // Compilation failed: the compiler's error text is stored
                                        // as reports\TypescriptError.err in the package only when
                                        // it has non-blank content, and status stays false either
                                        // way.
                                        if (scripts.Errortext.Trim().Length > 0)
                                        {
                                            // The error text is UTF-8 encoded into a stream so
                                            // PutFile can store it as a package entry.
                                            using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(scripts.Errortext)))
                                            {
                                                outPackage.PutFile(@"reports\TypescriptError.err", ms, formEntry);
                                            }
                                            loggerUtility.LogError("Typescript Error. Form Id_Number: {0}", formEntry.Id_Number);
                                            notificationUtility.NotifyError("Typescript Error. Form Id_Number: {0}", formEntry.Id_Number);
                                        }
                                    }
                                }
                                else
                                {
                                    loggerUtility.LogError("ScriptConverter.Run() - Error encountered saving updated ProfileData.");
                                    notificationUtility.NotifyError("ScriptConverter.Run() - Error encountered saving updated ProfileData.");
                                }
                            }
                        }
                        else
                        {
                            // Fallback for forms without a script: when doc.xml exists and the
                            // profile has at least one field, a ready-made JavaScript module is
                            // written so the web form still exposes the same three functions.
                            if (outPackage.FileExists(@"original\doc.xml", formEntry))
                            {
                                if (profileData.FieldCount() > 0)
                                {
                                    // Builds the module as plain JavaScript in the namespace form
                                    // SFForms.CalculationModule, so no TypeScript compilation is
                                    // needed. getCheckBoxList returns an empty array and
                                    // refreshCalculations has an empty body.
                                    var script = new StringBuilder();

                                    script.AppendLine("/// <reference path=\"references.ts\" />");
                                    script.AppendLine("// ------------------------------------------------------------");
                                    script.AppendLine("var SFForms;");
                                    script.AppendLine("(function (SFForms) {");
                                    script.AppendLine("    var CalculationModule;");
                                    script.AppendLine("    (function (CalculationModule) {");
                                    script.AppendLine("        function getCheckBoxList() {");
                                    script.AppendLine("            return [];");
                                    script.AppendLine("        }");
                                    script.AppendLine("        CalculationModule.getCheckBoxList = getCheckBoxList;");
                                    script.AppendLine("        function getFieldAttributes() {");

                                    // The generated function ends with "return fieldAttributes",
                                    // so the text this stream holds must declare that name; the
                                    // stream is disposed once its bytes are copied into the
                                    // builder.
                                    using (MemoryStream fieldAttributesStream = profileData.GetFieldAttributesArray(true))
                                    {
                                        script.AppendLine(Encoding.UTF8.GetString(fieldAttributesStream.ToArray()));
                                        script.AppendLine("            return fieldAttributes;");
                                    }

                                    script.AppendLine("        }");
                                    script.AppendLine("        CalculationModule.getFieldAttributes = getFieldAttributes;");
                                    script.AppendLine("        function refreshCalculations() {");
                                    script.AppendLine("        }");
                                    script.AppendLine("        CalculationModule.refreshCalculations = refreshCalculations;");
                                    script.AppendLine("    })(CalculationModule = SFForms.CalculationModule || (SFForms.CalculationModule = {}));");
                                    script.AppendLine("})(SFForms || (SFForms = {}));");

                                    string fileData = script.ToString();
                                    // Same entry name that SaveConvertedScripts uses for compiled
                                    // JavaScript, so either path leaves the form's script at
                                    // web\{Documentid}.js.
                                    string entryName = $@"web\{profileData.Documentid}.js";

                                    using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(fileData)))
                                    {
                                        outPackage.PutFile(entryName, stream, formEntry);
                                    }
                                }
                            }

                            // Logged whether or not the fallback module was written; a form with
                            // neither doc.rb nor doc.xml still ends with status true.
                            loggerUtility.LogInfo("No doc.rb file in the Form File.");
                            notificationUtility.NotifyInfo("No doc.rb file in the Form File.");

                            status = true;
                        }

                        // this has to freed no matter what, because we don't know what we did with it beforehand.
                        profileData.Dispose();
                    }
                    else
                    {
                        // Reports a profile copy that could not be retrieved; no conversion step
                        // runs in this case.
                        NotifyStatusChange(new ConversionEventArgs("Error : Could not retrieve profile data."));
                        loggerUtility.LogError("Error : Could not retrieve profile data.");
                        notificationUtility.NotifyError("Error : Could not retrieve profile data.");
                    }

                    // Cleared so later calls cannot use the disposed profile copy.
                    profileData = null;

                    // Closes the package on the normal path; the catch block below closes it when
                    // an exception escapes.
                    outPackage.Close();
                }
            }
            catch (Exception exc)
            {
                // Any exception from the stages above, including ones rethrown by the private
                // methods, ends here: the package is closed, status forced to false, and the
                // form's Id_Number included in every report.
                outPackage.Close();
                status = false;
                NotifyStatusChange(new ConversionEventArgs($"Error : {exc.Message}, Id_number: {formEntry.Id_Number}"));
                loggerUtility.LogException(exc, "Error : {0}, Id_number: {1}", exc.Message, formEntry.Id_Number);
                notificationUtility.NotifyException(exc, "Error : {0}, Id_number: {1}", exc.Message, formEntry.Id_Number);
                loggerUtility.TabOut();
            }

            // Runs on both the normal and the exception path, so the exit status is always logged
            // and an "Ending." status event is always raised.
            loggerUtility.LogDebug("Run() Exit status = {0}", status);
            notificationUtility.NotifyDebug("Run() Exit status = {0}", status);
            loggerUtility.LogInfo("Ending ScriptConverter.Run()");
            notificationUtility.NotifyInfo("Ending ScriptConverter.Run()");
            NotifyStatusChange(new ConversionEventArgs("Ending."));
            loggerUtility.TabOut();

            return status;
        }

        #endregion public Run

        /// <summary>
        /// Standard dispose pattern: releases the ConvertedScripts instance and suppresses the
        /// finalizer, which would otherwise run Dispose(false).
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the managed ConvertedScripts instance is released, and only when called from
        /// Dispose(); the finalizer passes false and releases nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                scripts.Dispose();
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Null-conditional invoke: with no subscribers no handler runs and no exception is raised.
        /// </summary>
        private void NotifyStatusChange(ConversionEventArgs eventArgs)
        {
            StatusChange?.Invoke(this, eventArgs);
        }

        #region private void ProcessScriptFile()

        /// <summary>
        /// Builds the full TypeScript module in the scripts buffer from the doc.rb sections and
        /// returns true. It returns false without appending anything when doc.rb cannot be read.
        /// Exceptions are logged and rethrown to Run. It must run while profileData is set, because
        /// it reads the profile and changes it through GetCheckBoxListArray's result and
        /// ConvertCalculations.
        /// </summary>
        private bool ProcessScriptFile(IReadWritePackage outPackage, IFormFileEntry formEntry)
        {
            var status = false;

            NotifyStatusChange(new ConversionEventArgs("Processing script file..."));
            loggerUtility.LogInfo("Starting ScriptConverter.ProcessScriptFile()");
            notificationUtility.NotifyInfo("Starting ScriptConverter.ProcessScriptFile()");
            loggerUtility.TabIn();

            // Clears the buffers and lists left by any previous form so nothing from it leaks into
            // this module.
            Reset();

            try
            {
                // A null stream means the entry could not be read; the method then skips all
                // generation and returns false.
                MemoryStream readStream = outPackage.GetFile(@"original\doc.rb", formEntry);

                if (readStream != null)
                {
                    // All four section extractions receive the same stream object, one after
                    // another.
                    string codeFixesCode = RubyScript.GetCodeFixesCode(readStream);
                    string profileCode = RubyScript.GetProfileCode(readStream);
                    string fieldDataCode = RubyScript.GetFieldDataCode(readStream);
                    string calculationsCode = RubyScript.GetCalculationsCode(readStream);

                    loggerUtility.LogDebug("\nCode Fixes;\n------------------------\n{0}\n------------------------\n", codeFixesCode);
                    loggerUtility.LogDebug("\nProfile Classes;\n------------------------\n{0}\n------------------------\n", profileCode);
                    loggerUtility.LogDebug("\nField Data;\n------------------------\n{0}\n------------------------\n", fieldDataCode);
                    loggerUtility.LogDebug("\nCalculations;\n------------------------\n{0}\n------------------------\n", calculationsCode);
                    notificationUtility.NotifyDebug("\nCode Fixes;\n------------------------\n{0}\n------------------------\n", codeFixesCode);
                    notificationUtility.NotifyDebug("\nProfile Classes;\n------------------------\n{0}\n------------------------\n", profileCode);
                    notificationUtility.NotifyDebug("\nField Data;\n------------------------\n{0}\n------------------------\n", fieldDataCode);
                    notificationUtility.NotifyDebug("\nCalculations;\n------------------------\n{0}\n------------------------\n", calculationsCode);

                    // Reading the form XML before conversion registers every text field name in
                    // variableNames, so the BlockConverter checks below see those names as known
                    // variables.
                    MemoryStream xmlStream = outPackage.GetFile(@"original\doc.xml", formEntry);
                    if (xmlStream != null)
                    {
                        calculatedFields.Clear();
                        calculatedFields.AddRange(profileData.GetCalculatedFieldNames());

                        PopulateFieldData(xmlStream);

                        xmlStream.Close();
                    }

                    readStream.Close();

                    // Assembly order of the module: reference header, namespace header,
                    // getCheckBoxList, getFieldAttributes with a placeholder, then the body of
                    // refreshCalculations. The body starts with the edit and precision setup,
                    // followed by the field declarations and the converted calculations.
                    scripts.AppendTypeScript("/// <reference path=\"references.ts\" />\n");
                    scripts.AppendTypeScript("// ------------------------------------------------------------\n");

                    scripts.AppendTypeScript(StaticCode.CalculationModuleNamespaceHeader);

                    // The same array literal is returned by getCheckBoxList and stored on the
                    // profile, so the saved profile and the generated script agree. The result is
                    // "[]" when no chk_list assignment is found.
                    var checkBoxArray = GetCheckBoxListArray(calculationsCode);

                    profileData.CheckBoxArray = checkBoxArray;

                    scripts.AppendTypeScript("export function getCheckBoxList(): any {\n");
                    scripts.AppendTypeScript($"    return {checkBoxArray};\n");
                    scripts.AppendTypeScript("}\n");
                    scripts.AppendTypeScript("\n");
                    scripts.AppendTypeScript("export function getFieldAttributes(): any {\n");
                    // Placeholder only; the field attributes are inserted at the end, after
                    // ConvertCalculations has had the chance to change field types in the profile.
                    scripts.AppendTypeScript("\n<<<FIELDATTRIBUTES>>>\n");
                    scripts.AppendTypeScript("\n   return fieldAttributes;\n");
                    scripts.AppendTypeScript("}\n");
                    scripts.AppendTypeScript("\n");
                    scripts.AppendTypeScript("export function refreshCalculations() {\n\n");
                    // The precision value is baked into the generated code as a literal taken from
                    // the profile at conversion time.
                    scripts.AppendTypeScript($"            var precision: number = {profileData.Precision};\n");
                    scripts.AppendTypeScript("            var formInstanceId: string = SFForms.StorageManager.getCurrentFormInstanceId();\n");
                    // Opens an edit on the current form instance; ConvertCalculations appends the
                    // matching endEdit as the last line of its output.
                    scripts.AppendTypeScript("            SFForms.StorageManager.beginEdit(formInstanceId);\n");
                    scripts.AppendTypeScript("            SFForms.StorageManager.setPrecision(formInstanceId, precision);\n");

                    // Run the calculations through BlockConverters to produce a list of linked lines that
                    // equate to contents for the refreshCalculations() export function content.
                    MemoryStream mStream = ConvertCalculations(calculationsCode);

                    // Repopulate the fieldData list.
                    xmlStream = outPackage.GetFile(@"original\doc.xml", formEntry);

                    // Rebuilds calculatedFields and fieldData from a fresh read of doc.xml, after
                    // conversion may have changed the profile's fields.
                    if (xmlStream != null)
                    {
                        calculatedFields.Clear();
                        calculatedFields.AddRange(profileData.GetCalculatedFieldNames());

                        PopulateFieldData(xmlStream);

                        xmlStream.Close();
                    }

                    readStream.Close();

                    // Field declarations come before the converted calculations so every field
                    // variable is defined before any calculation line uses it.
                    foreach (string calc in fieldData)
                    {
                        scripts.AppendTypeScript(calc);
                    }

                    // ConvertCalculations returns a stream or throws, so this test only guards the
                    // append; the stream is disposed once its contents are in the buffer.
                    if (mStream != null)
                    {
                        scripts.AppendTypeScript(mStream);
                        mStream.Dispose();
                    }

                    // Closes refreshCalculations, which was opened above, before the footer closes
                    // the namespace.
                    scripts.AppendTypeScript("}\n");
                    scripts.AppendTypeScript(StaticCode.Footer);

                    // Swaps the placeholder for the final field attributes; this must come last
                    // because CheckForTextFieldChanges may have switched field types to
                    // ENTRY_TEXT_FIELD during conversion.
                    scripts.InsertTypeScript("<<<FIELDATTRIBUTES>>>", profileData.GetFieldAttributesArray(false));

                    status = true;
                }
            }
            catch (Exception exc)
            {
                NotifyStatusChange(new ConversionEventArgs($"Error : {exc.Message}"));
                loggerUtility.LogException(exc, $"FormId:{formEntry.Id_Number}");
                notificationUtility.NotifyException(exc, $"FormId:{formEntry.Id_Number}");
                loggerUtility.TabOut();
                throw;
            }

            loggerUtility.LogDebug("ConvertScript result = {0}", status);
            notificationUtility.NotifyDebug("ConvertScript result = {0}", status);
            loggerUtility.LogInfo("Ending ScriptConverter.ProcessScriptFile()");
            notificationUtility.NotifyInfo("Ending ScriptConverter.ProcessScriptFile()");
            NotifyStatusChange(new ConversionEventArgs("Done processing script file."));
            loggerUtility.TabOut();

            return status;
        }

        #endregion private void ProcessScriptFile()

        #region private string GetCheckBoxListArray

        /// <summary>
        /// Finds the first chk_list assignment in the calculations and returns it as a nested array
        /// literal, or "[]" when none is found. Lines are split on "\n" only, so a trailing "\r"
        /// stays on each line; the \s* before $ and the Trim calls absorb it. An empty input gives
        /// a single empty line, which matches nothing, so the result is "[]".
        /// </summary>
        private string GetCheckBoxListArray(string strCalculations)
        {
            var arrayContent = "[]";

            loggerUtility.LogInfo("Starting ScriptConverter.GetCheckBoxListArray()");
            notificationUtility.NotifyInfo("Starting ScriptConverter.GetCheckBoxListArray()");

            try
            {
                var array = strCalculations.Split(new[] { "\n" }, StringSplitOptions.None).ToList();

                if (array.Any())
                {
                    // Matches an assignment whose value is an outer bracket holding one or more
                    // inner bracket groups; the Array group captures the whole literal from the
                    // first "[" through the final "]".
                    var regexOneLineArray = new Regex(@"^(^\s*)(chk_list\s*=\s*)(?<Array>\[(?<ArrayElements>(\[.*\])+)\])(\s*)$");
                    //      chk_list = [ [ '', '', '' ], [ '', '', '' ], [ '', '', '' ], [ '', '', '' ], [ '', '', '' ] , [ '', '', '' ], [ '', '', '' ]]
                    var regexOneLineArrayElements = new Regex(@"^(^\s*)(chk_list\s*=\s*)(?<ArrayElements>(\[.*\])+)(\s*)$");

                    var found = false;
                    int index = 0;
                    // Scans lines until one of the two patterns matches or the list is exhausted;
                    // the first matching line wins and later assignments are ignored.
                    while (found == false)
                    {
                        if (index < array.Count)
                        {
                            var line = array[index];

                            if (regexOneLineArray.IsMatch(line))
                            {
                                // Collapses "] ]" and "],]" to "]]" so a space or trailing comma
                                // before the closing outer bracket does not stop the end test.
                                var tempContent = line.Replace(@"] ]", "]]").Replace(@"],]", "]]");

                                // Joins following lines, with the same normalisation, until the
                                // accumulated text ends in "]]". If the lines run out first,
                                // indexing past the end throws; the exception is logged and
                                // rethrown.
                                while (tempContent.Trim().EndsWith(@"]]") == false)
                                {
                                    line = array[++index];
                                    line = line.Replace(@"] ]", "]]").Replace(@"],]", "]]");
                                    tempContent += line;
                                }

                                // The pattern is anchored to the whole text, so the replacement
                                // leaves only the literal. For example, "  chk_list =
                                // [['a','b'],['c','d']]" becomes "[['a','b'],['c','d']]".
                                arrayContent = regexOneLineArray.Replace(tempContent, "${Array}");

                                found = true;
                            }
                            else if (regexOneLineArrayElements.IsMatch(line))
                            {
                                // In the unenclosed form, "] ]" and "],]" reduce to a single "]",
                                // dropping the extra bracket; joining continues until the text
                                // ends with "]".
                                var tempContent = line.Replace(@"] ]", "]").Replace(@"],]", "]");

                                while (tempContent.Trim().EndsWith(@"]") == false)
                                {
                                    line = array[++index];
                                    line = line.Replace(@"] ]", "]").Replace(@"],]", "]");
                                    tempContent += line;
                                }

                                // Adds the missing outer brackets. For example, "chk_list =
                                // ['a','b'],['c','d']" yields "[['a','b'],['c','d']]".
                                arrayContent = @"[" + regexOneLineArrayElements.Replace(tempContent, "${ArrayElements}") + "]";

                                found = true;
                            }
                            else
                            {
                                ++index;
                            }
                        }
                        else
                        {
                            // No line matched; the loop ends and the default "[]" is returned.
                            found = true;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                loggerUtility.LogException(exc, "ScriptConverter.GetCheckBoxListArray");
                notificationUtility.NotifyException(exc, "ScriptConverter.GetCheckBoxListArray");
                throw;
            }

            loggerUtility.LogInfo("Ending ScriptConverter.GetCheckBoxListArray()");
            notificationUtility.NotifyInfo("Ending ScriptConverter.GetCheckBoxListArray()");

            return arrayContent;
        }

        #endregion private string GetCheckBoxListArray

        /// <summary>
        /// Clears every per-form collection, the class names held by the buffer, and its
        /// accumulated script text, so each ProcessScriptFile call starts from an empty module.
        /// </summary>
        private void Reset()
        {
            calculatedFields.Clear();
            scripts.Classnames.Clear();
            fieldData.Clear();
            variableNames.Clear();
            scripts.ResetScripts();
        }

        #region private bool SaveConvertedScripts

        /// <summary>
        /// Writes the TypeScript to web\{Documentid}.ts and the JavaScript to web\{Documentid}.js.
        /// It then returns whatever Utilities.SaveConvertedScripts reports for the remaining script
        /// data. Exceptions are logged and rethrown to Run.
        /// </summary>
        private bool SaveConvertedScripts(IReadWritePackage outPackage, IFormFileEntry entry)
        {
            NotifyStatusChange(new ConversionEventArgs("Saving Scripts..."));
            loggerUtility.LogInfo("Starting ScriptConverter.SaveConvertedScripts()");
            notificationUtility.NotifyInfo("Starting ScriptConverter.SaveConvertedScripts()");

            bool status;

            try
            {
                // Save TypeScript
                string entryName = $@"web\{profileData.Documentid}.ts";
                MemoryStream stream = scripts.TypeScript;

                outPackage.PutFile(entryName, stream, entry);

                // Save JavaScript
                entryName = $@"web\{profileData.Documentid}.js";
                MemoryStream jsStream = scripts.JavaScript;
                outPackage.PutFile(entryName, jsStream, entry);

                // Save Profile
                status = Utilities.SaveConvertedScripts(outPackage, scripts, entry);
            }
            catch (Exception exc)
            {
                NotifyStatusChange(new ConversionEventArgs($"Error : {exc.Message}"));
                loggerUtility.LogException(exc, "ScriptConverter.SaveConvertedScripts()");
                notificationUtility.NotifyException(exc, "ScriptConverter.SaveConvertedScripts()");
                throw;
            }

            loggerUtility.LogDebug("Status = {0}", status);
            notificationUtility.NotifyDebug("Status = {0}", status);
            loggerUtility.LogInfo("Ending ScriptConverter.SaveConvertedScripts()");
            notificationUtility.NotifyInfo("Ending ScriptConverter.SaveConvertedScripts()");
            NotifyStatusChange(new ConversionEventArgs("Done Saving Scripts."));
            return status;
        }

        #endregion private bool SaveConvertedScripts

        #region private MemoryStream ConvertCalcluations

        /// <summary>
        /// Turns the calculations section into the body lines of refreshCalculations. It applies
        /// list-wide rewrite passes in a fixed order, then consumes the rewritten lines from the
        /// front through a priority chain of BlockConverter checks that append TypeScript to an
        /// output list. After that it post-processes the output and encodes it as UTF-8 into a new
        /// stream. It reads profileData and variableNames and can change both.
        /// </summary>
        private MemoryStream ConvertCalculations(string strCalculations)
        {
            NotifyStatusChange(new ConversionEventArgs("Calculation Conversion Starting..."));
            loggerUtility.LogInfo("Starting ScriptConverter.ConvertCalculations()");
            notificationUtility.NotifyInfo("Starting ScriptConverter.ConvertCalculations()");
            loggerUtility.TabIn();

            MemoryStream memStream;

            try
            {
                // A linked list lets passes and checks remove or replace lines at the front and in
                // the middle cheaply; lines are split on "\n" only.
                var array = new LinkedList<string>(strCalculations.Split(new[] { "\n" }, StringSplitOptions.None));
                var outArray = new LinkedList<string>();

                // This pass runs once per original line, before any rewriting, and gives
                // BlockConverter the profile so it can act on field-copy lines while they are
                // still in their original form.
                foreach (var script in array)
                {
                    BlockConverter.Check_FieldCopyLine(script, profileData);
                }

                // The list-wide passes take the list by ref, so any pass can substitute a new
                // list. Each pass sees the result of every earlier one, so reordering them changes
                // the text later passes match against.
                BlockConverter.InitialRubyRefactor(ref array);
                BlockConverter.RefactorFormSpecific(ref array);

                BlockConverter.Check_RubyScriptTypos(ref array);

                BlockConverter.RefactorEndOfStringEval(ref array);

                BlockConverter.RefactorComplexCaseBlock(ref array);

                BlockConverter.Check_IfEndUnless(ref array);

                BlockConverter.Check_DefinedNilTrue(ref array);
                BlockConverter.Check_PrintSpacing(ref array);
                BlockConverter.Check_CurSpacing(ref array);
                BlockConverter.Check_EmbeddedComments(ref array);
                BlockConverter.Check_ContinueKeyword(ref array);

                BlockConverter.Check_MultipleAssignments(ref array);

                BlockConverter.Check_TimeCall(ref array);
                BlockConverter.Check_TimeCallPlusMinusSeconds(ref array);

                BlockConverter.Check_CurCaseAssignLine(ref array);

                BlockConverter.Check_CurCaseAssignLine2(ref array);
                BlockConverter.Check_FloatFormattingCaseAssignLine(ref array);

                BlockConverter.Check_CurIfAssignLine(ref array);
                BlockConverter.Check_CurZeroLine(ref array);
                BlockConverter.Check_CurFixedValueLine(ref array);
                BlockConverter.Check_CurStatementLine(ref array);
                BlockConverter.Check_CurVariableLine(ref array);
                BlockConverter.CleanFormattingLine_OpenedArrayMinMaxLines(ref array);
                BlockConverter.CleanFormattingLine_OpenedParenthesesLines(ref array);
                BlockConverter.Check_StringFormattingLine(ref array);

                BlockConverter.Check_FloatFormattingIfAssignLine(ref array);

                BlockConverter.Check_FloatFormattingLine(ref array);
                BlockConverter.Check_FloatFormattingLine_Ver2(ref array);

                BlockConverter.Check_FloatFormattingTernary(ref array);

                BlockConverter.Check_IntegerFormattingLine(ref array);
                BlockConverter.Check_ArrayMinMaxLine(ref array);

                BlockConverter.Check_AbsLine(ref array);
                BlockConverter.Check_HasKey(ref array);
                BlockConverter.Check_CeilLine(ref array);
                BlockConverter.Check_EqlMethod(ref array);
                BlockConverter.Check_HashAssignmentEndingWithIf(ref array);
                BlockConverter.Check_RangeNotation(ref array);
                BlockConverter.Check_FloorCall(ref array);
                BlockConverter.Check_Eval(ref array);
                BlockConverter.Check_Sub(ref array);
                BlockConverter.Check_Scan(ref array);
                BlockConverter.Check_GSubExclamation(ref array);
                BlockConverter.Check_SubExclamation(ref array);
                BlockConverter.Check_EachLoop(ref array);
                BlockConverter.Check_EmptyLine(ref array);
                BlockConverter.Check_ProcessIdCall(ref array);
                BlockConverter.Check_StringMultiplicationSyntax(ref array);
                BlockConverter.Check_FunctionMakeFloatLine(ref array);
                BlockConverter.Check_StringSubstitutionOfCase(ref array);
                BlockConverter.Check_StringSubstitutionInAssignment(ref array);
                BlockConverter.Check_MathFrexp(ref array);
                BlockConverter.Check_VariableContainsSubstringCondition(ref array);
                BlockConverter.Check_ReplaceIndexCall(ref array);
                BlockConverter.Check_NotNil(ref array);
                BlockConverter.Check_MessageBoxCall(ref array);
                BlockConverter.Check_MaxCidCheckDeclaration(ref array);
                BlockConverter.Check_MaxCidUsage(ref array);
                BlockConverter.Check_ConcatenationLine(ref array);
                BlockConverter.Check_ToSLine(ref array);
                BlockConverter.Check_ToCLine(ref array);
                BlockConverter.Check_SuccLine(ref array);
                BlockConverter.Check_ComputeDueDateDef(ref array);
                BlockConverter.Check_InPlaceAssignWithIfCondition(ref array);

                BlockConverter.RefactorTrailingIfRegexWrap(ref array);
                BlockConverter.RefactorTrailingIfRegex(ref array);
                BlockConverter.RefactorMultipartPrintLine(ref array);

                BlockConverter.RefactorMultiplineArray(ref array);
                BlockConverter.RefactorElseTrailingEnd(ref array);

                BlockConverter.RefactorMultilineArrayDefinition(ref array);

                BlockConverter.RefactorSelfAssignIf(ref array);

                BlockConverter.Check_AssignmentLineStringArray(ref array);

                BlockConverter.Check_CdDataSubString(ref array);
                BlockConverter.Check_SelfReplace(ref array);

                BlockConverter.Check_IfAssignCurLine(ref array);
                BlockConverter.RefactorIfElseCurCase(ref array);

                BlockConverter.RefactorSelfReplace(ref array);

                BlockConverter.Check_DateYear(ref array);

                BlockConverter.Check_DateMonth(ref array);

                BlockConverter.Check_DateDay(ref array);

                BlockConverter.RefactorImplicitSubstringConditional(ref array);

                BlockConverter.RefactorRubyIntegerDivision(ref array);

                // From here the rewritten list is consumed; the rewrite passes do not run again.
                NotifyStatusChange(new ConversionEventArgs("Calculation Conversion Preformatting Complete..."));

                // Each iteration handles the line or block at the front of the list; the loop ends
                // only when the list is empty. The final fallback removes the front line when no
                // check claims it, so an iteration that matches nothing still shrinks the list.
                while (array.Count > 0)
                {
                    // Called before each pass through the chain without taking part in the
                    // if/else, so its effect applies to whichever check handles the front of the
                    // list next.
                    BlockConverter.Check_EmbeddedEndOfDataflow(array);

                    // Checks earlier in the chain take priority. The first one that returns true
                    // ends the iteration, and the empty bodies mean its work was done inside the
                    // call. Inserting a check earlier can take lines away from the checks below
                    // it.
                    if (BlockConverter.Check_CountryHash(array, outArray, variableNames))
                    {
                    }
                    else if (BlockConverter.Check_MonthHash(array, outArray, variableNames))
                    {
                    }
                    else if (BlockConverter.Check_ClassString(array, outArray))
                    {
                    }
                    else if (BlockConverter.Check_MakeDateDef(array, outArray))
                    {
                    }
                    else if (BlockConverter.Check_ComputeTaxDef(array, outArray, variableNames))
                    {
                    }
                    else if (BlockConverter.Check_ComputeYearDef(array, outArray))
                    {
                    }
                    else if (BlockConverter.Check_ComputeTaxWithStatusDef(array, outArray))
                    {
                    }
                    else if (BlockConverter.Check_IsLeapYearDef(array, outArray))
                    {
                    }
                    else if (BlockConverter.Check_MakeFloatDef(array, outArray))
                    {
                    }
                    else if (BlockConverter.Check_ProcessIdDef(array, outArray))
                    {
                    }
                    else if (BlockConverter.Check_FieldFormatterDef(array, outArray))
                    {
                    }
                    else if (BlockConverter.Check_DefTax(array, outArray))
                    {
                    }
                    else if (BlockConverter.Check_ComputeMaxCreditDef(array, outArray))
                    {
                    }
                    else if (BlockConverter.Check_DefMin(array, outArray))
                    {
                    }
                    else if (BlockConverter.Check_DefDaySuffix(array, outArray))
                    {
                    }
                    else if (BlockConverter.Check_DefMinMax(array, outArray))
                    {
                    }
                    else
                    {
                        // Calls that return nothing take only the input list; they run between the
                        // groups of checks to adjust the front of the list before the following
                        // checks inspect it.
                        BlockConverter.Check_MinMaxCall(array);

                        if (BlockConverter.Check_DefPrintBox(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_DefAmapBlock(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_DefAmap1Block(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_GetAvgRetailSalesRateDef(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_InvalidDatesDef(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_BadFeinDef(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_InvalidFidDef(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_BadTaxNumDef(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_GetTaxDataDef(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_GetAddrAndOverflowDef(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_GetAddrAndOverflowDef_2(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_GetDueDateDef(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_GetDueDateDef_Ver2(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_ConvertStateFromNameToUspsAbbreviationDef(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_Process_Alpha_FieldsDef(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_Process_Alpha_FieldsDef_Ver2(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_Process_Alpha_FieldsDef_Ver3(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_AddressDef(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_SubExclamation_Ver2(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_SelfAssignWithIf(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_TaxTypeArray(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_NoZeroes(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_SpaceList(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_BlueDollarList(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_FormatList(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_NoAmpList(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_CalcList(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_DollarsCentsList(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_BlueList(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_BlankList(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_GreenList(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_RoundList(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_DollarList(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_RoundBlueList(array, outArray))
                        {
                        }

                        else if (BlockConverter.Check_ZeroList(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_BlueListDollars(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_BlueListApport(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_CdList(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_6Step(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_SsnArray(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_MessageBoxRequireWin32APIStatement(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_MessageBoxDef(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_MessageBoxVariablesDeclaration(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_DfList(array, outArray, variableNames, profileData.GetFields(FieldEntryType.ENTRY)))
                        {
                        }
                        else if (BlockConverter.Check_DfValList(array, outArray, variableNames, profileData.GetFields(FieldEntryType.ENTRY)))
                        {
                        }
                        else if (BlockConverter.Check_DefDelawareAmap(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_DefDelawareCd(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_DefAmap6Block(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_DefAmap8Block(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_DefAmap9Block(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_DefContribution(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_DefDueDate(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_DefTuition(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_DefInvalidTaxnum(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_DefCountNotEmptyBoxes(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_DefNotEmptyFunction(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_DefNameBlock(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_DefCheckDigit1(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_DefCheckDigit_Short(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_DefCheckDigit_Long(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_DefFedAMap(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_DefFed5500Cd(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_DefFederalTax(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_DefFederalDecimal(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_DefCheckDate(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_DefLobNontaxAmount(array, outArray))
                        {
                        }
                        else if (BlockConverter.Check_DefALargerThanB(array, outArray))
                        {
                        }
                        else if (BlockConverter.RefactorDoLoopIfCase(array, variableNames))
                        {
                        }
                        else if (BlockConverter.RefactorDownToLoop(array, variableNames))
                        {
                        }
                        else
                        {
                            // Adjustments for call sites, applied before the blank-line check and
                            // the line-level checks that follow.
                            BlockConverter.Check_NotEmptyCall(array);
                            BlockConverter.Check_CountNotEmptyBoxesCall(array);
                            BlockConverter.Check_NameBlockCall(array);
                            BlockConverter.Check_LobNontaxAmountCall(array);

                            // From here on the checks work on single lines rather than whole
                            // definition blocks.
                            if (BlockConverter.Check_BlankLine(array, outArray))
                            {
                            }
                            else
                            {
                                BlockConverter.Check_WhitespaceStringLiteralArray(array);

                                BlockConverter.Check_ArrayForEach(array);

                                if (BlockConverter.Check_CheckListControl(array, outArray))
                                {
                                }
                                else if (BlockConverter.Check_CommentLine(array, outArray))
                                {
                                }
                                else if (BlockConverter.Check_NewClassLine(array, outArray))
                                {
                                }
                                else
                                {
                                    // Runs before the global, SAFE and cur line checks, and
                                    // receives variableNames so assignments can be registered
                                    // before those checks run.
                                    BlockConverter.Check_AssignmentLine(array, outArray, variableNames);

                                    BlockConverter.Check_LogicalOperatorsLine(array);

                                    if (BlockConverter.Check_GlobalLine(array, outArray))
                                    {
                                    }
                                    else if (BlockConverter.Check_SAFELine(array, outArray))
                                    {
                                    }
                                    else if (BlockConverter.Check_CurLine(array, outArray))
                                    {
                                    }
                                    else
                                    {
                                        BlockConverter.Check_ArrayMaxLine(array);
                                        BlockConverter.Check_ArrayMinLine(array);

                                        BlockConverter.Check_CurAltLine(array);

                                        BlockConverter.Check_ElseCurLine(array);
                                        BlockConverter.Check_ThenCurLine(array, profileData.GetFields(FieldEntryType.ENTRY));

                                        BlockConverter.Check_IntRoundLine(array);
                                        BlockConverter.Check_IntPrecisionLine(array);

                                        BlockConverter.Check_EmbeddedTruePrecisionLine(array);
                                        BlockConverter.Check_EmbeddedTruePrecisionLine2(array);
                                        BlockConverter.Check_EmbeddedFalsePrecisionLine(array);
                                        BlockConverter.Check_EmbeddedFalsePrecisionLine2(array);

                                        BlockConverter.Check_StripLine(array);

                                        // An address-and-overflow call line is consumed here
                                        // together with variableNames before the upcase and print
                                        // adjustments apply to other lines.
                                        if (BlockConverter.Check_GetAddrAndOverflowCall(array, outArray, variableNames))
                                        {
                                        }
                                        else
                                        {
                                            BlockConverter.Check_UpcaseLine(array);

                                            if (BlockConverter.Check_PrintRegexLine(array, outArray, variableNames))
                                            {
                                            }
                                            else
                                            {
                                                // This run of void adjustments rewrites print, hash,
                                                // include, conversion and array-index forms on the
                                                // front line so the assignment and regex checks
                                                // below see TypeScript-like text.
                                                BlockConverter.Check_PrintLine(array);

                                                BlockConverter.Check_AltPrintLine(array);

                                                BlockConverter.Check_FillerLine(array);
                                                BlockConverter.Check_HashLine(array);
                                                BlockConverter.Check_IncludeLine(array);
                                                BlockConverter.Check_ToFLine(array);
                                                BlockConverter.Check_ToILine(array);
                                                BlockConverter.Check_FilterCharsLine(array);
                                                BlockConverter.Check_DeleteLine(array);

                                                BlockConverter.Check_ArrayIndexesLine(array);

                                                BlockConverter.Check_AssignValueIfLine(array);

                                                // Regex-based assignments are tried before the plain
                                                // regex, if and case forms, and both of these checks
                                                // receive variableNames.
                                                if (BlockConverter.Check_AssignTernaryRegexLine(array, outArray, variableNames))
                                                {
                                                }
                                                else if (BlockConverter.Check_AssignSimpleRegex(array, outArray, variableNames))
                                                {
                                                }
                                                else
                                                {
                                                    BlockConverter.Check_AppendLine(array);

                                                    BlockConverter.Check_AssignIfCurLine(array);

                                                    if (BlockConverter.Check_RegexLine(array, outArray))
                                                    {
                                                    }
                                                    else if (BlockConverter.Check_IfAssignRegexLine(array, outArray, variableNames))
                                                    {
                                                    }
                                                    else if (BlockConverter.Check_IfPrintRegexLine(array, outArray, variableNames))
                                                    {
                                                    }
                                                    else
                                                    {
                                                        // Applied just before the if, loop and case checks;
                                                        // several of these also receive the profile's ENTRY
                                                        // fields along with variableNames.
                                                        BlockConverter.Check_Unless(array);

                                                        if (BlockConverter.Check_IfAssignThenLine(array, outArray, profileData.GetFields(FieldEntryType.ENTRY), variableNames))
                                                        {
                                                        }
                                                        else if (BlockConverter.Check_UptoLoop(array, outArray, variableNames))
                                                        {
                                                        }
                                                        else if (BlockConverter.Check_DoLoopSimple(array, outArray, variableNames))
                                                        {
                                                        }
                                                        else if (BlockConverter.Check_DoLoop(array, outArray, variableNames))
                                                        {
                                                        }
                                                        else if (BlockConverter.Check_IfAssignLine(array, outArray, profileData.GetFields(FieldEntryType.ENTRY), variableNames))
                                                        {
                                                        }
                                                        else if (BlockConverter.Check_IfLineRegexComplex(array, outArray, variableNames))
                                                        {
                                                        }
                                                        else if (BlockConverter.Check_IfLineRegex(array, outArray, profileData.GetFields(FieldEntryType.ENTRY), variableNames))
                                                        {
                                                        }
                                                        else if (BlockConverter.Check_IfLine(array, outArray, profileData.GetFields(FieldEntryType.ENTRY), variableNames))
                                                        {
                                                        }
                                                        else if (BlockConverter.Check_CaseSimpleAssignLine(array, outArray, variableNames))
                                                        {
                                                        }
                                                        else if (BlockConverter.Check_CaseAssignLine(array, outArray, variableNames))
                                                        {
                                                        }
                                                        else if (BlockConverter.Check_CaseLine(array, outArray, variableNames, profileData.GetFields(FieldEntryType.ENTRY)))
                                                        {
                                                        }
                                                        else if (BlockConverter.Check_CaseLineInConcatenation(array, outArray))
                                                        {
                                                        }
                                                        else
                                                        {
                                                            // Fallback for a front line that no check claimed:
                                                            // it is logged, given a semicolon by AddSemiColon
                                                            // and a newline, and moved to the output as-is.
                                                            if (array.Count > 0)
                                                            {
                                                                loggerUtility.LogDebug("This line fell through;\n{0}\n", array.First.Value);
                                                                notificationUtility.NotifyDebug("This line fell through;\n{0}\n", array.First.Value);
                                                                string tempString = array.First.Value;
                                                                tempString = BlockConverter.AddSemiColon(tempString);
                                                                tempString += "\n";
                                                                array.RemoveFirst();
                                                                outArray.AddLast(tempString);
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
                }

                // We saved this removal until all else had been done.
                BlockConverter.Check_PrintContainingTernaryLine(ref outArray);
                BlockConverter.Check_StripTrim(ref outArray);
                // Closes the edit that ProcessScriptFile opened with beginEdit; it is appended
                // before the override wrapping, which leaves non-assignment lines unchanged.
                outArray.AddLast("\tSFForms.StorageManager.endEdit(formInstanceId);\n");

                // Must run before the field attributes are inserted into getFieldAttributes, since
                // it changes field types in the profile from the generated lines.
                CheckForTextFieldChanges(outArray);

                // Declarations are placed after the calculations marker comment, using the
                // variables registered during the main loop.
                InsertGlobalVariableDeclarations(outArray);

                // Returns a new list and empties the old one, so the reference must be replaced
                // here.
                outArray = AddOverrideChecks(outArray);

                memStream = new MemoryStream();

                // Each output line already carries its own newline, so the lines are written back
                // to back; the stream's position is left after the last byte written.
                foreach (string outScript in outArray)
                {
                    byte[] encodedString = Encoding.UTF8.GetBytes(outScript);

                    memStream.Write(encodedString, 0, encodedString.Length);
                }
            }
            catch (Exception exc)
            {
                NotifyStatusChange(new ConversionEventArgs($"Error : {exc.Message}"));
                loggerUtility.LogException(exc, "ScriptConverter.ConvertCalculations()");
                notificationUtility.NotifyException(exc, "ScriptConverter.ConvertCalculations()");
                loggerUtility.TabOut();
                throw;
            }

            loggerUtility.LogInfo("Ending ScriptConverter.ConvertCalculations()");
            notificationUtility.NotifyInfo("Ending ScriptConverter.ConvertCalculations()");
            NotifyStatusChange(new ConversionEventArgs("Done Calculation Conversion."));
            loggerUtility.TabOut();

            return memStream;
        }

        #endregion private MemoryStream ConvertCalcluations

        #region private LinkedList<string> AddOverrideChecks

        /// <summary>
        /// Wraps each unconditional field assignment so it runs only when the stored field has no
        /// override. Every other line is copied unchanged. The input list is emptied and a new list
        /// is returned.
        /// </summary>
        private LinkedList<string> AddOverrideChecks(LinkedList<string> outLines)
        {
            LinkedList<string> newLines = new LinkedList<string>();

            loggerUtility.LogInfo("Starting ScriptConverter.AddOverrideChecks()");
            notificationUtility.NotifyInfo("Starting ScriptConverter.AddOverrideChecks()");

            try
            {
                // Matches a line whose first non-blank text is box, a digit 1 to 9, more digits,
                // an underscore, digits and then "=". For example "  box12_3 = a + b;" matches,
                // while "box0_1 = x;" does not because of the leading zero.
                Regex boxAssignmentRegex = new Regex(@"^(\s*)(?<FieldName>box[1-9][0-9]*_[0-9]+)(\s*)(=)(.*)(\s*)$");

                foreach (string line in outLines)
                {
                    if (boxAssignmentRegex.IsMatch(line))
                    {
                        // Only lines ending in ";" count as plain assignments; a line ending
                        // otherwise, for example with an opening brace, is left alone.
                        if (line.Trim().EndsWith(";"))
                        {
                            // Script contains assignment with no condition, add override confirmation
                            string fieldName = boxAssignmentRegex.Replace(line, "${FieldName}");
                            // For "  box12_3 = a + b;" the output is three lines: "if
                            // (!SFForms.StorageManager.hasOverrides(formInstanceId, \"box12_3\"))
                            // {", the trimmed assignment indented four spaces, and "}". The
                            // doubled braces in the format string produce literal braces.
                            newLines.AddLast($"if (!SFForms.StorageManager.hasOverrides(formInstanceId, \"{fieldName}\")) {{\n");
                            newLines.AddLast($"    {line.Trim()}\n");
                            newLines.AddLast("}\n");
                        }
                        else
                        {
                            // Assignment contains condition, we can insert the original line.
                            newLines.AddLast(line);
                        }
                    }
                    else
                    {
                        // Nothing to edit, insert original line.
                        newLines.AddLast(line);
                    }
                }

                // The caller's list is emptied here, so only the returned list holds the output.
                outLines.Clear();
            }
            catch (Exception exc)
            {
                loggerUtility.LogException(exc, "ScriptConverter.AddOverrideChecks");
                notificationUtility.NotifyException(exc, "ScriptConverter.AddOverrideChecks");
                throw;
            }

            loggerUtility.LogInfo("Ending ScriptConverter.AddOverrideChecks()");
            notificationUtility.NotifyInfo("Ending ScriptConverter.AddOverrideChecks()");

            return newLines;
        }

        #endregion

        #region private void InsertGlobalVariableDeclarations

        /// <summary>
        /// After each comment line containing "* Calculations *", inserts a block declaring every
        /// registered variable that is not marked Local and has no profile field of the same name.
        /// Each such variable is declared as any with an empty-string value and marked Declared. A
        /// list with no marker is unchanged, and each marker gets its own block.
        /// </summary>
        private void InsertGlobalVariableDeclarations(LinkedList<string> outLines)
        {
            loggerUtility.LogInfo("Starting ScriptConverter.InsertGlobalVariableDeclarations()");
            notificationUtility.NotifyInfo("Starting ScriptConverter.InsertGlobalVariableDeclarations()");

            try
            {
                if (outLines != null && outLines.Any())
                {
                    for (LinkedListNode<string> iterator = outLines.First; iterator != null; iterator = iterator.Next)
                    {
                        if (iterator.Value.Trim().StartsWith("//") && iterator.Value.Contains("* Calculations *"))
                        {
                            // Every insert goes directly after the marker, so the block ends up in
                            // reverse order of insertion. With variables a then b, the lines after
                            // the marker read: blank line, "// --- Global Variables ---", "var b",
                            // "var a", then this dashed line.
                            outLines.AddAfter(iterator, new LinkedListNode<string>("// ------------------------\n"));

                            using (IEnumerator<ScriptVariable> svEnumerator = variableNames.GetEnumerator())
                            {
                                while (svEnumerator.MoveNext())
                                {
                                    // Names found in the profile are skipped because field values
                                    // are already declared from the form XML in fieldData.
                                    if (!svEnumerator.Current.Local && profileData.Find(svEnumerator.Current.Name) == null)
                                    {
                                        outLines.AddAfter(iterator, new LinkedListNode<string>($"var {svEnumerator.Current.Name}: any = '';\n"));
                                        svEnumerator.Current.Declared = true;
                                    }
                                }
                            }

                            outLines.AddAfter(iterator, new LinkedListNode<string>("// --- Global Variables ---\n"));
                            outLines.AddAfter(iterator, new LinkedListNode<string>("\n"));
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                loggerUtility.LogException(exc, "ScriptConverter.InsertGlobalVariableDeclarations()");
                notificationUtility.NotifyException(exc, "ScriptConverter.InsertGlobalVariableDeclarations()");
                throw;
            }

            loggerUtility.LogInfo("Ending ScriptConverter.InsertGlobalVariableDeclarations()");
            notificationUtility.NotifyInfo("Ending ScriptConverter.InsertGlobalVariableDeclarations()");
        }

        #endregion private void InsertGlobalVariableDeclarations

        #region private void CheckForTextFieldChanges

        /// <summary>
        /// Marks a profile field as ENTRY_TEXT_FIELD when a generated line assigns the field a
        /// value ending in ".fixedString(precision);". This changes the profile that Run later
        /// copies back to the caller and saves. Lines naming fields the profile does not contain
        /// are ignored.
        /// </summary>
        private void CheckForTextFieldChanges(LinkedList<string> outLines)
        {
            loggerUtility.LogInfo("Starting ScriptConverter.CheckForTextFieldChanges()");
            notificationUtility.NotifyInfo("Starting ScriptConverter.CheckForTextFieldChanges()");

            try
            {
                // Not anchored at the start; the field part also allows dots after the underscore,
                // and the Content group takes the rest of the line after "=".
                Regex boxAssignmentRegex = new Regex("(?<Box>box[1-9][0-9]*_[.0-9]+)(\\s*(?<Equal>=)\\s*)(?<Content>.*)$");

                foreach (string line in outLines)
                {
                    Match match = boxAssignmentRegex.Match(line);

                    if (match.Success)
                    {
                        // The replacement swaps only the matched text for the field name and keeps
                        // any surrounding text such as leading spaces or the trailing newline, so
                        // the key is trimmed before lookup. For example "    box5_2 =
                        // x.fixedString(precision);\n" gives "box5_2".
                        string fieldKey = boxAssignmentRegex.Replace(line, "${Box}");

                        if (boxAssignmentRegex.Replace(line, "${Content}").Trim().EndsWith(".fixedString(precision);"))
                        {
                            FieldEntry field = profileData.Find(fieldKey.Trim());

                            if (field != null)
                            {
                                field.FieldType = FieldEntryType.ENTRY_TEXT_FIELD;
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                loggerUtility.LogException(exc, "ScriptConverter.CheckForTextFieldChanges()");
                notificationUtility.NotifyException(exc, "ScriptConverter.CheckForTextFieldChanges()");
                throw;
            }

            loggerUtility.LogInfo("Ending ScriptConverter.CheckForTextFieldChanges()");
            notificationUtility.NotifyInfo("Ending ScriptConverter.CheckForTextFieldChanges()");
        }

        #endregion private void CheckForTextFieldChanges

        #region private void PopulateFieldData

        /// <summary>
        /// Rebuilds fieldData from the form XML. It adds a heading comment and then, for each page
        /// item of a supported type, a TypeScript line declaring a variable named by the item's ref
        /// and loading its stored value. For example ref " box3_1 " gives "var box3_1: any =
        /// SFForms.StorageManager.getValue(formInstanceId, \"box3_1\");". Items of other types are
        /// skipped.
        /// </summary>
        private void PopulateFieldData(MemoryStream xmlSrc)
        {
            loggerUtility.LogInfo("Starting ScriptConverter.PopulateFieldData()");
            notificationUtility.NotifyInfo("Starting ScriptConverter.PopulateFieldData()");

            try
            {
                var serializer = new System.Xml.Serialization.XmlSerializer(typeof(FormConversion.Shared.Forms.form));

                // Rewinds first so the deserializer reads from the start even if the stream has
                // been read before.
                xmlSrc.Seek(0, SeekOrigin.Begin);

                var form = (FormConversion.Shared.Forms.form)serializer.Deserialize(xmlSrc);

                fieldData.Clear();

                fieldData.Add("// ***** Field Data *****\n");

                foreach (var page in form.page)
                {
                    if (page.Items != null)
                    {
                        foreach (object item in page.Items)
                        {
                            string fieldName;
                            // Dispatches on the runtime type name of each item, so a type that is
                            // renamed or added in the forms model is silently skipped until a case
                            // is added here.
                            switch (item.GetType().Name)
                            {
                                case "code39":
                                    fieldName = ((FormConversion.Shared.Forms.code39)item).@ref.Trim();
                                    fieldData.Add(string.Format("var {0}: any = SFForms.StorageManager.getValue(formInstanceId, \"{1}\");\n", fieldName, fieldName));
                                    break;
                                case "int2of5":
                                    fieldName = ((FormConversion.Shared.Forms.int2of5)item).@ref.Trim();
                                    fieldData.Add(string.Format("var {0}: any = SFForms.StorageManager.getValue(formInstanceId, \"{1}\");\n", fieldName, fieldName));
                                    break;

                                case "pdf417":
                                    fieldName = ((FormConversion.Shared.Forms.pdf417)item).@ref.Trim();
                                    fieldData.Add(string.Format("var {0}: any = SFForms.StorageManager.getValue(formInstanceId, \"{1}\");\n", fieldName, fieldName));
                                    break;

                                case "qrcode":
                                    fieldName = ((FormConversion.Shared.Forms.qrcode)item).@ref.Trim();
                                    fieldData.Add(string.Format("var {0}: any = SFForms.StorageManager.getValue(formInstanceId, \"{1}\");\n", fieldName, fieldName));
                                    break;

                                case "text":
                                    fieldName = ((FormConversion.Shared.Forms.text)item).@ref.Trim();

                                    var isCheckbox = ((FormConversion.Shared.Forms.text)item).checkbox == FormConversion.Shared.Forms.textCheckbox.ON;

                                    // Text fields are registered in variableNames only once; a
                                    // repeated ref is not added again but still produces another
                                    // declaration line.
                                    if (!variableNames.Contains(fieldName))
                                        variableNames.Add(fieldName, true, true);

                                    // Calculated, checkbox and profile-type conditions lead to
                                    // separate branches, yet all three branches add the same
                                    // getValue declaration.
                                    if (calculatedFields.Contains(fieldName) && !isCheckbox)
                                    {
                                        FieldEntry fieldEntry = profileData.Find(fieldName);

                                        if (fieldEntry != null && fieldEntry.FieldType == FieldEntryType.ENTRY)
                                        {
                                            fieldData.Add(string.Format("var {0}: any = SFForms.StorageManager.getValue(formInstanceId, \"{1}\");\n", fieldName, fieldName));
                                        }
                                        else
                                        {
                                            fieldData.Add(string.Format("var {0}: any = SFForms.StorageManager.getValue(formInstanceId, \"{1}\");\n", fieldName, fieldName));
                                        }
                                    }
                                    else
                                    {
                                        fieldData.Add(string.Format("var {0}: any = SFForms.StorageManager.getValue(formInstanceId, \"{1}\");\n", fieldName, fieldName));
                                    }
                                    break;

                                case "cid":
                                    fieldName = ((FormConversion.Shared.Forms.cid)item).@ref.Trim();
                                    fieldData.Add(string.Format("var {0}: any = SFForms.StorageManager.getValue(formInstanceId, \"{1}\");\n", fieldName, fieldName));
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                loggerUtility.LogException(exc, "ScriptConverter.PopulateFieldData()");
                notificationUtility.NotifyException(exc, "ScriptConverter.PopulateFieldData()");
                throw;
            }

            loggerUtility.LogInfo("Ending ScriptConverter.PopulateFieldData()");
            notificationUtility.NotifyInfo("Ending ScriptConverter.PopulateFieldData()");
        }

        #endregion private void PopulateFieldData

        #endregion Private Methods
    }
}
