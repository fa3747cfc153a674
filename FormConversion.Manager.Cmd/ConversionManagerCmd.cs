/*
 * Runs one form conversion inside a temp directory that belongs to this instance. The profiler
 * reads the input package. The script converter then writes into a zipxml script package bound to
 * the output file name. When the input holds test_*.zip archives of .dat value files, the
 * validator runs those custom datasets, and the resulting .csv files are copied into the output
 * package. All collaborators come from a Unity container and share one working path. Run returns
 * true only when conversion succeeds and either there are no custom datasets or custom validation
 * passes. The working directory is deleted at the end of every run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using FormConversion.Shared.Configuration;
using FormConversion.Shared.Contracts;
using FormConversion.Shared.DataGenerator;
using FormConversion.Shared.Forms;
using FormConversion.Shared.Handlers;
using FormConversion.Shared.Profiler;
using FormConversion.Shared.Profiles;
using FormConversion.Shared.Random;
using FormConversion.Shared.Validation;
using Ionic.Zip;
using Unity;

namespace FormConversion.Manager.Cmd
{
    public sealed class ConversionManagerCmd : IDisposable, IConversionManagerCmd
    {
        /// <summary>
        /// A fresh GUID per instance names the working directory, so two instances never use the
        /// same temp folder.
        /// </summary>
        private readonly Guid ConverterInstance = Guid.NewGuid();
        private readonly ILoggerUtility loggerUtility;
        private readonly INotificationUtility notificationUtility;
        private readonly IConverterSettings configuration;
        private readonly IProfiler profiler;
        private readonly IScriptConverter scriptConverter;
        private readonly IValidator validator;
        private readonly IPackageFactory packageFactory;
        /// <summary>
        /// Never reassigned in this class, so every generated profile uses the Normal distribution.
        /// </summary>
        private DistributionType randomNumberDistributionType = DistributionType.Normal;

        public event StatusChangeHandler StatusChange;

        /// <summary>
        /// The profiler, script converter and validator all receive the same working path.
        /// GetWorkingPath depends only on the instance GUID, which is set by its field initializer
        /// before this body runs.
        /// </summary>
        public ConversionManagerCmd(IUnityContainer container)
        {
            configuration = container.Resolve<IConverterSettings>();
            packageFactory = container.Resolve<IPackageFactory>();
            loggerUtility = container.Resolve<ILoggerUtility>();
            notificationUtility = container.Resolve<INotificationUtility>();
            profiler = container.Resolve<IProfiler>();
            profiler.WorkingPath = GetWorkingPath();
            scriptConverter = container.Resolve<IScriptConverter>();
            scriptConverter.WorkingPath = GetWorkingPath();
            validator = container.Resolve<IValidator>();
            validator.WorkingPath = GetWorkingPath();
        }

        /// <summary>
        /// Returns false in these cases: an exception, a null configuration or package factory, a
        /// package that cannot be created, a failed profile, a failed conversion, or a failed
        /// custom validation.
        /// </summary>
        public bool Run(string inputFileName, string outputFileName, bool cleanupFlag)
        {
            var mResult = false;
            try
            {
                // With no configuration or package factory, no work is done, yet the working
                // directory is still removed and false is returned.
                if (configuration != null && packageFactory != null)
                {
                    // The directory is created before the packages, each of which is given this
                    // path.
                    CreateWorkingDirectory();

                    // This overload takes no package type, unlike the two calls below, which
                    // request zipxml.
                    var inputPackage =
                        packageFactory.CreatePackage(loggerUtility, notificationUtility, GetWorkingPath());

                    if (inputPackage != null)
                    {
                        inputPackage.SetPackageFile(inputFileName);

                        var outputPackage =
                            packageFactory.CreatePackage(loggerUtility, notificationUtility,
                                Shared.PackageFile.PackageFileType.zipxml, GetWorkingPath());
                        if (outputPackage != null)
                        {
                            outputPackage.SetPackageFile(outputFileName);

                            // The output package is opened and closed once before the script
                            // package is bound to the same file name.
                            outputPackage.Open();
                            outputPackage.Close();

                            var scriptPackage =
                                packageFactory.CreatePackage(loggerUtility, notificationUtility,
                                    Shared.PackageFile.PackageFileType.zipxml, GetWorkingPath());
                            if (scriptPackage != null)
                            {
                                // The script package and the output package share the output file
                                // name. Only .csv results or the error report are copied from the
                                // script package into the output package.
                                scriptPackage.SetPackageFile(outputFileName);

                                IFormFileEntry formEntry = new FormFileEntry();
                                IProfileData profileData =
                                    new ProfileData(loggerUtility, notificationUtility);

                                // profileData is passed by ref, so the profiler may replace the
                                // instance. Its results are copied onto formEntry before
                                // conversion starts.
                                if (profiler.Run(inputPackage, scriptPackage, formEntry, ref profileData))
                                {
                                    formEntry.DocId = profileData.Documentid;
                                    formEntry.PageCount = profileData.PageCount;
                                    formEntry.HasCalculations = profileData.HasCalculations;
                                    // formEntry is passed as context to every package file call in
                                    // this class.
                                    formEntry.RbPresent = inputPackage.FileExists("doc.rb", formEntry);
                                    formEntry.XmlPresent = inputPackage.FileExists("doc.xml", formEntry);

                                    // The resources are assigned before scriptConverter.Run, which
                                    // uses the same formEntry and profileData.
                                    scriptConverter.ConverterResources = configuration.FormConversionResources;
                                    if (scriptConverter.Run(scriptPackage, formEntry, ref profileData))
                                    {
                                        var validationMetrics =
                                            new ValidationMetrics(formEntry.Id_Number.ToString(), formEntry.DocId);
                                        // An exception while loading datasets is rethrown, reaches
                                        // the catch below, and leaves the result false.
                                        var customDatasets = LoadCustomDatasets(inputPackage, profileData, formEntry);

                                        // With no custom datasets, a successful conversion alone
                                        // makes the run succeed, and the validator is not called.
                                        if (customDatasets.Count > 0)
                                        {
                                            if (validator.RunCustom(scriptPackage, formEntry, validationMetrics,
                                                profileData, customDatasets, true))
                                            {
                                                // Only names whose trimmed form ends in .csv are
                                                // copied, and each is stored under its base name.
                                                // For example, reports/results.csv becomes
                                                // results.csv.
                                                foreach (var fileName in scriptPackage.GetFileList(formEntry))
                                                {
                                                    if (fileName.Trim().EndsWith(".csv"))
                                                        using (var outputFile = scriptPackage.GetFile(fileName, formEntry))
                                                        {
                                                            var fileBaseName = Path.GetFileName(fileName);
                                                            // A null stream from GetFile skips that file without
                                                            // failing the run.
                                                            if (outputFile != null) outputPackage.PutFile(fileBaseName, outputFile, formEntry);
                                                        }
                                                }
                                                mResult = true;
                                            }
                                        }
                                        else
                                        {
                                            mResult = true;
                                        }
                                    }
                                    else
                                    {
                                        // On conversion failure, the converter's error report is
                                        // copied as TypeScript.err, and Run still returns false.
                                        using (var outputFile =
                                            scriptPackage.GetFile("reports/TypescriptError.err", formEntry))
                                            if (outputFile != null)
                                                outputPackage.PutFile("TypeScript.err", outputFile, formEntry);
                                            else
                                                loggerUtility.LogError("Could not find Typescript Error file 'TypescriptError.err'");
                                    }
                                }
                                // Packages are disposed innermost first: script, then output, then
                                // input.
                                scriptPackage.Dispose();
                            }
                            outputPackage.Dispose();
                        }
                        inputPackage.Dispose();
                    }
                    loggerUtility.LogMessage("Conversion run complete.");
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged and swallowed, so mResult keeps the value it had when the
                // exception was thrown.
                loggerUtility.LogException(e, "ConversionManagerCmd.Run()");
            }
            // Removal runs after the try block, so the folder and everything the collaborators
            // wrote there is deleted recursively whether or not the run succeeded.
            RemoveWorkingDirectory();
            return mResult;
        }

        /// <summary>
        /// Builds one dataset per .dat entry inside each test_*.zip file of the input package. The
        /// profile-class scripts come from newly generated random profiles. Field values come from
        /// the .dat lines, and the profile's defaults fill any field those lines do not name. A
        /// dataset with an unparsable line is dropped, while the other datasets are kept. Returns
        /// an empty list if the package does not open or holds no matching archive. Any exception
        /// is logged, notified and rethrown.
        /// </summary>
        private List<CustomTestDataSet> LoadCustomDatasets(IReadOnlyPackage inputPackage,
            IProfileData profileData, IFormFileEntry formEntry)
        {
            loggerUtility.LogInfo("Starting ConversionManagerCmd.LoadCustomDatasets()");
            notificationUtility.NotifyInfo("Starting ConversionManagerCmd.LoadCustomDatasets()");

            var mDatasets = new List<CustomTestDataSet>();
            var mHasError = false;
            try
            {
                // If Open returns false, the method logs no error and returns the empty list.
                if (inputPackage.Open())
                {
                    foreach (var fileName in inputPackage.GetFileList(formEntry))
                    {
                        // For example, test_case1.zip is read, while case1.zip and test_case1.rar
                        // are skipped.
                        if (fileName.Trim().StartsWith("test_") && fileName.EndsWith(".zip"))
                            using (var fileStream = inputPackage.GetFile(fileName, formEntry))
                            {
                                // Rewinds the stream so that ZipFile.Read starts at the first byte
                                // of the archive, wherever GetFile left the stream's position.
                                fileStream.Seek(0, SeekOrigin.Begin);
                                using (var fileZip = ZipFile.Read(fileStream))
                                {
                                    foreach (var entry in fileZip)
                                        if (entry.FileName.Contains(".dat"))
                                        {
                                            var outputStream = new MemoryStream();
                                            entry.Extract(outputStream);
                                            outputStream.Seek(0, SeekOrigin.Begin);
                                            // The bytes are decoded as ASCII and split on LF only.
                                            // A CRLF file therefore leaves a trailing carriage
                                            // return on each line, and non-ASCII bytes become '?'.
                                            var sourceFileLines = Encoding.ASCII.GetString(outputStream.ToArray()).Split('\n');

                                            // The flag is reset for each entry, so a failed .dat
                                            // file does not drop the entries after it.
                                            mHasError = false;
                                            // The dataset is named after the entry without its
                                            // directory or extension; for example, data/case1.dat
                                            // gives case1.
                                            var testDataset = new CustomTestDataSet(loggerUtility, notificationUtility)
                                            {
                                                Name = Path.GetFileNameWithoutExtension(entry.FileName)
                                            };

                                            // Each dataset gets its own freshly generated script
                                            // pair for every profile class the profiler reported.
                                            foreach (var profileClass in profileData.ProfileClasses)
                                            {
                                                var profileClassDataset = LoadProfileClassCode(profileClass,
                                                    ProfileClassMode.Default);
                                                if (profileClassDataset != null)
                                                    testDataset.ProfileClasses.Add(profileClassDataset);
                                            }

                                            var valueList = new List<CustomValueEntry>();
                                            // Blank and whitespace-only lines are skipped before
                                            // parsing.
                                            foreach (var line in sourceFileLines)
                                                if (!string.IsNullOrWhiteSpace(line))
                                                {
                                                    var valueEntry = CustomValueEntryUtility.ParseEntry(line);
                                                    if (valueEntry != null)
                                                    {
                                                        valueList.Add(valueEntry);
                                                    }
                                                    else
                                                    {
                                                        loggerUtility.LogError(
                                                            "ConversionManagerCmd.LoadCustomDatasets() FormId: {1} - Could not properly parse line '{0}'",
                                                            line, formEntry.Id_Number);
                                                        notificationUtility.NotifyError(
                                                            "ConversionManagerCmd.LoadCustomDatasets() FormId: {1} - Could not properly parse line '{0}'",
                                                            line, formEntry.Id_Number);
                                                        mHasError = true;
                                                        // One unparsable line drops the current dataset.
                                                        break;
                                                    }
                                                }

                                            if (!mHasError)
                                            {
                                                // Every profile field receives exactly one value. A
                                                // parsed .dat value is added with the last flag
                                                // false. Otherwise the field's own data is added,
                                                // with null turned into an empty string and the flag
                                                // true. For example, with fields A and B and a .dat
                                                // line only for A, A takes the parsed value and B
                                                // takes its default.
                                                for (var fieldIndex = 0; fieldIndex < profileData.FieldCount(); fieldIndex++)
                                                {
                                                    var fld = profileData.GetItem(fieldIndex);
                                                    var valueEntry = new CustomValueEntry
                                                    {
                                                        FieldName = fld.Name,
                                                        FieldType = CustomTestDataValueType.DefaultValue,
                                                        FieldValue = fld.Data ?? string.Empty
                                                    };

                                                    // If several lines name one field, Find returns the
                                                    // first, so the earliest line wins. Lines naming no
                                                    // profile field are never added.
                                                    if (valueList.Find(x => x.FieldName == fld.Name) != null)
                                                    {
                                                        var valueItem =
                                                            valueList.Find(x => x.FieldName == fld.Name);
                                                        testDataset.AddValue(valueItem.FieldName,
                                                            valueItem.FieldValue,
                                                            valueItem.FieldType, false);
                                                    }
                                                    else
                                                    {
                                                        testDataset.AddValue(valueEntry.FieldName,
                                                            valueEntry.FieldValue, valueEntry.FieldType, true);
                                                    }
                                                }
                                                mDatasets.Add(testDataset);
                                            }
                                        }
                                }
                            }
                    }
                    inputPackage.Close();
                }
            }
            catch (Exception e)
            {
                loggerUtility.LogException(e, "ConversionManagerCmd.LoadCustomDatasets");
                notificationUtility.NotifyException(e, "ConversionManagerCmd.LoadCustomDatasets");
                throw;
            }
            loggerUtility.LogInfo("Ending ConversionManagerCmd.LoadCustomDatasets()");
            notificationUtility.NotifyInfo("Ending ConversionManagerCmd.LoadCustomDatasets()");
            return mDatasets;
        }

        /// <summary>
        /// The mode becomes the suffix of the dataset name, for example Individual_Default.
        /// </summary>
        private enum ProfileClassMode
        {
            Default,
            Test
        }

        /// <summary>
        /// Generates random data for the named profile class and stores its JavaScript and Ruby
        /// renderings in a dataset named class_mode. An unrecognised class name matches no case,
        /// yet a dataset is still returned, with empty sources and the default type. Exceptions are
        /// logged, notified and rethrown.
        /// </summary>
        private TestClassDataset LoadProfileClassCode(string profileClass, ProfileClassMode profileClassMode)
        {
            TestClassDataset mResult;
            // The type stays default(ProfileClassType) when no case below matches.
            var profileClassType = default(ProfileClassType);
            loggerUtility.LogInfo("Starting TestDataGenerator.LoadProfileClassCode()");
            notificationUtility.NotifyInfo("Starting TestDataGenerator.LoadProfileClassCode()");
            try
            {
                var mJavascriptSource = string.Empty;
                var mRubySource = string.Empty;

                switch (profileClass)
                {
                    case "Individual":
                        profileClassType = ProfileClassType.Individual;
                        // Every case repeats the same steps: construct with the shared
                        // distribution type, generate random data, then render JavaScript and then
                        // Ruby.
                        var individualProfile = new IndividualProfile(randomNumberDistributionType);
                        individualProfile.GenerateRandomData();
                        mJavascriptSource = individualProfile.GenerateJavascript();
                        mRubySource = individualProfile.GenerateRuby();
                        break;
                    case "Preparer":
                        profileClassType = ProfileClassType.Preparer;
                        var preparerProfile = new PreparerProfile(randomNumberDistributionType);
                        preparerProfile.GenerateRandomData();
                        mJavascriptSource = preparerProfile.GenerateJavascript();
                        mRubySource = preparerProfile.GenerateRuby();
                        break;
                    case "Entity":
                        profileClassType = ProfileClassType.Entity;
                        var entityProfile = new EntityProfile(randomNumberDistributionType);
                        entityProfile.GenerateRandomData();
                        mJavascriptSource = entityProfile.GenerateJavascript();
                        mRubySource = entityProfile.GenerateRuby();
                        break;
                    case "Fiduciary":
                        profileClassType = ProfileClassType.Fiduciary;
                        var fiduciaryProfile = new FiduciaryProfile(randomNumberDistributionType);
                        fiduciaryProfile.GenerateRandomData();
                        mJavascriptSource = fiduciaryProfile.GenerateJavascript();
                        mRubySource = fiduciaryProfile.GenerateRuby();
                        break;
                    case "Fcc":
                        profileClassType = ProfileClassType.Fcc;
                        var fccProfile = new FccProfile(randomNumberDistributionType);
                        fccProfile.GenerateRandomData();
                        mJavascriptSource = fccProfile.GenerateJavascript();
                        mRubySource = fccProfile.GenerateRuby();
                        break;
                    case "Ixvenor":
                        profileClassType = ProfileClassType.Ixvenor;
                        var ixvenorProfile = new IxvenorProfile(randomNumberDistributionType);
                        ixvenorProfile.GenerateRandomData();
                        mJavascriptSource = ixvenorProfile.GenerateJavascript();
                        mRubySource = ixvenorProfile.GenerateRuby();
                        break;
                }

                // Logs the chosen type, which is the enum default when the class name is
                // unrecognised.
                loggerUtility.LogDebug("Type : {0}", profileClassType);
                notificationUtility.NotifyDebug("Type : {0}", profileClassType);

                mResult = new TestClassDataset
                {
                    Name = profileClass + "_" + profileClassMode,
                    Classtype = profileClassType,
                    JavaScriptCode = mJavascriptSource,
                    RubyCode = mRubySource
                };
            }
            catch (Exception e)
            {
                loggerUtility.LogException(e, "TestDataGenerator.LoadProfileClassCode()");
                notificationUtility.NotifyException(e, "TestDataGenerator.LoadProfileClassCode()");
                throw;
            }
            loggerUtility.LogInfo("Ending TestDataGenerator.LoadProfileClassCode()");
            notificationUtility.NotifyInfo("Ending TestDataGenerator.LoadProfileClassCode()");
            return mResult;
        }

        private void CreateWorkingDirectory()
        {
            // Creates the GUID-named folder only if it is absent. Run calls this before creating
            // any package.
            var workingPath = GetWorkingPath();
            if (!Directory.Exists(workingPath))
                Directory.CreateDirectory(workingPath);
        }

        private void RemoveWorkingDirectory()
        {
            var workingPath = GetWorkingPath();
            // The recursive delete sits outside Run's try block, so an exception here, such as one
            // caused by a file still in use, escapes Run.
            if (Directory.Exists(workingPath))
                Directory.Delete(workingPath, true);
        }

        /// <summary>
        /// For example, with a temp path of /tmp/, the result is /tmp/ followed by the 36-character
        /// GUID string and a final slash.
        /// </summary>
        public string GetWorkingPath()
        {
            // The temp directory, then the instance GUID, then a trailing separator.
            return Path.Combine(Path.GetTempPath(), ConverterInstance.ToString()) + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// Disposes the three collaborators that hold the working path. Run disposes the packages
        /// itself.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The logger, notification utility, settings and package factory resolved from the
        /// container are not disposed here.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                profiler.Dispose();
                scriptConverter.Dispose();
                validator.Dispose();
            }
        }
    }
}
