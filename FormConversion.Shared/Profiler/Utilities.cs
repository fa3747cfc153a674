/*
 * Moves profiling results, test datasets and converted scripts into and out of a package as XML,
 * and builds the package-relative paths they are stored under. Each save serializes its object
 * into a memory stream and passes it to the package's PutFile. Each load reads a stream back with
 * GetFile, deserializes it and attaches a logger and notifier to the result. The static
 * LoggerUtility and NotificationUtility must be assigned before any save or load, because each of
 * those methods logs through them first. Every exception caught inside a save or load is logged,
 * reported through the notifier and rethrown.
 */
using FormConversion.Shared.Contracts;
using FormConversion.Shared.DataGenerator;
using FormConversion.Shared.ScriptConverter;
using System;
using System.IO;
using System.Xml.Serialization;

namespace FormConversion.Shared.Profiler
{
    public static class Utilities
    {
        /// <summary>
        /// Used by all save and load methods here. It stays null until a host assigns it, so
        /// calling one of those methods before then throws NullReferenceException.
        /// </summary>
        public static ILoggerUtility LoggerUtility { get; set; } = null;
        public static INotificationUtility NotificationUtility { get; set; } = null;
        /// <summary>
        /// Copied onto each ConvertedScripts object that LoadConvertedScripts returns; the other
        /// loads do not use it.
        /// </summary>
        public static string WorkingPath { get; set; } = null;

        /// <summary>
        /// Stores the profile under the fixed entry profiler\profiler.xml. Unlike the dataset
        /// savers, it returns true only on success and throws, rather than returning false, when
        /// PutFile refuses the file.
        /// </summary>
        public static bool SaveProfileData(IReadWritePackage outPackage, IFormFileEntry formEntry, IProfileData profileData)
        {
            LoggerUtility.LogInfo("Starting Utilities.SaveProfileData()");
            NotificationUtility.NotifyInfo("Starting Utilities.SaveProfileData()");

            try
            {
                // The serializer is built for the concrete ProfileData type, so an IProfileData of
                // another type makes Serialize throw.
                XmlSerializer serializer = new XmlSerializer(typeof(ProfileData));
                using (MemoryStream ms = new MemoryStream())
                {
                    serializer.Serialize(ms, profileData);
                    // A false result becomes an exception, so the catch below logs and notifies it
                    // like any other failure before rethrowing.
                    if (!outPackage.PutFile(@"profiler\profiler.xml", ms, formEntry))
                    {
                        throw new Exception(@"Utilities.SaveProfileData() - Error encountered saving 'profiler\profiler.xml'");
                    }
                    ms.Close();
                }
            }
            catch (Exception x)
            {
                LoggerUtility.LogException(x, "Utilities.SaveProfileData");
                NotificationUtility.NotifyException(x, "Utilities.SaveProfileData");
                // A bare throw keeps the original stack trace, so callers see the real point of
                // failure after it has been logged and notified.
                throw;
            }

            LoggerUtility.LogInfo("Ending Utilities.SaveProfileData()");
            NotificationUtility.NotifyInfo("Ending Utilities.SaveProfileData()");
            return true;
        }

        /// <summary>
        /// Reads profiler\profiler.xml back, and a missing entry is an error here, unlike in the
        /// dataset loaders, which return null. The logger and notifier arguments go only onto the
        /// loaded object, while progress and errors still go through the static utilities.
        /// </summary>
        public static ProfileData LoadProfileData(IReadWritePackage outPackage, IFormFileEntry formEntry, ILoggerUtility logger, INotificationUtility notifier)
        {
            LoggerUtility.LogInfo("Starting Utilities.LoadProfileData()");
            NotificationUtility.NotifyInfo("Starting Utilities.LoadProfileData()");

            ProfileData fdata;
            try
            {
                using (MemoryStream ms = outPackage.GetFile(@"profiler\profiler.xml", formEntry))
                {
                    if (ms != null)
                    {
                        XmlSerializer serial = new XmlSerializer(typeof(ProfileData));
                        fdata = (ProfileData)serial.Deserialize(ms);
                        if (null != fdata)
                        {
                            // Deserialization creates a new object, so the caller's logger and
                            // notifier are attached to it afterwards.
                            fdata.LoggerUtility = logger;
                            fdata.NotificationUtility = notifier;
                        }
                    }
                    else
                    {
                        // GetFile returning null means the entry is absent; the resulting
                        // exception passes through the catch below and reaches the caller.
                        throw new Exception(@"Utilities.LoadProfileData() - Unable to load profiler\profiler.xml");
                    }
                }
            }
            catch (Exception x)
            {
                LoggerUtility.LogException(x, "Utilities.LoadProfileData");
                NotificationUtility.NotifyException(x, "Utilities.LoadProfileData");
                throw;
            }

            // fdata is definitely assigned here because every path that leaves it unset throws.
            // The null-conditional still guards against a null deserialization result, which is
            // logged as -1.
            LoggerUtility.LogDebug("ProfileData Count = {0}", fdata?.FieldCount() ?? -1 );
            NotificationUtility.NotifyDebug("ProfileData Count = {0}", fdata?.FieldCount() ?? -1);

            LoggerUtility.LogInfo("Ending Utilities.LoadProfileData()");
            NotificationUtility.NotifyInfo("Ending Utilities.LoadProfileData()");

            return fdata;
        }

        /// <summary>
        /// Writes the dataset to datasets\ followed by its Name and .xml, so a Name of alpha gives
        /// datasets\alpha.xml, and a loader must be given that same path. A null dataset skips the
        /// package and returns false; otherwise the result is whatever PutFile returns.
        /// </summary>
        public static bool SaveCustomTestDataset(IReadWritePackage outPackage, CustomTestDataSet ds, IFormFileEntry entry)
        {
            bool retValue = false;
            LoggerUtility.LogInfo("Starting Utilities.SaveCustomTestDataset()");
            NotificationUtility.NotifyInfo("Starting Utilities.SaveCustomTestDataset()");

            try
            {
                if(ds != null)
                {
                    string fname = Utilities.GetDatasetFileName(ds.Name);
                    using(MemoryStream ms = new MemoryStream())
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(CustomTestDataSet));
                        serializer.Serialize(ms, ds);
                        retValue = outPackage.PutFile(fname, ms, entry);
                        ms.Close();
                    }
                }                
            }
            catch (Exception x)
            {
                LoggerUtility.LogException(x, "Utilities.SaveCustomTestDataset");
                NotificationUtility.NotifyException(x, "Utilities.SaveCustomTestDataset");
                throw;
            }

            LoggerUtility.LogInfo("Ending Utilities.SaveCustomTestDataset()");
            NotificationUtility.NotifyInfo("Ending Utilities.SaveCustomTestDataset()");

            return retValue;
        }


        /// <summary>
        /// Follows the same steps as SaveCustomTestDataset for a TestDataSet. A custom dataset and
        /// a plain dataset with the same Name map to the same path.
        /// </summary>
        public static bool SaveTestDataset(IReadWritePackage outPackage, TestDataSet ds, IFormFileEntry entry)
        {
            bool retValue = false;
            LoggerUtility.LogInfo("Starting Utilities.SaveTestDataset()");
            NotificationUtility.NotifyInfo("Starting Utilities.SaveTestDataset()");

            try
            {
                if (ds != null)
                {
                    string fname = Utilities.GetDatasetFileName(ds.Name);
                    using (MemoryStream ms = new MemoryStream())
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(TestDataSet));
                        serializer.Serialize(ms, ds);
                        retValue = outPackage.PutFile(fname, ms, entry);
                        ms.Close();
                    }
                }
            }
            catch (Exception x)
            {
                LoggerUtility.LogException(x, "Utilities.SaveTestDataset");
                NotificationUtility.NotifyException(x, "Utilities.SaveTestDataset");
                throw;
            }

            LoggerUtility.LogInfo("Ending Utilities.SaveTestDataset()");
            NotificationUtility.NotifyInfo("Ending Utilities.SaveTestDataset()");

            return retValue;
        }

        /// <summary>
        /// Loads a dataset from the path the caller supplies. A null package or an absent entry
        /// yields null rather than an exception, so callers must check the result.
        /// </summary>
        public static CustomTestDataSet LoadCustomTestDataSet(IReadWritePackage outPackage, IFormFileEntry formEntry, string fname, ILoggerUtility logger, INotificationUtility notifier)
        {
            CustomTestDataSet retValue = null;
            LoggerUtility.LogInfo("Starting Utilities.LoadCustomTestDataSet()");
            NotificationUtility.NotifyInfo("Starting Utilities.LoadCustomTestDataSet()");

            try
            {
                if (outPackage != null)
                {
                    using (MemoryStream ms = outPackage.GetFile(fname, formEntry))
                    {
                        if (ms != null)
                        {
                            XmlSerializer serial = new XmlSerializer(typeof(CustomTestDataSet));
                            retValue = (CustomTestDataSet)serial.Deserialize(ms);
                            if (null != retValue)
                            {
                                retValue.LoggerUtility = logger;
                                retValue.NotificationUtility = notifier;
                            }
                        }
                    }
                }
            }
            catch (Exception x)
            {
                LoggerUtility.LogException(x, "Utilities.LoadCustomTestDataSet");
                NotificationUtility.NotifyException(x, "Utilities.LoadCustomTestDataSet");
                throw;
            }

            LoggerUtility.LogInfo("Ending Utilities.LoadCustomTestDataSet()");
            NotificationUtility.NotifyInfo("Ending Utilities.LoadCustomTestDataSet()");
            return retValue;
        }

        /// <summary>
        /// TestDataSet counterpart of LoadCustomTestDataSet, with the same null result when the
        /// file is missing. fname is used as given, so a file written by SaveTestDataset is found
        /// with GetDatasetFileName(ds.Name).
        /// </summary>
        public static TestDataSet LoadTestDataset(IReadWritePackage outPackage, IFormFileEntry formEntry, string fname, ILoggerUtility logger, INotificationUtility notifier)
        {
            TestDataSet retValue = null;
            LoggerUtility.LogInfo("Starting Utilities.LoadTestDataset()");
            NotificationUtility.NotifyInfo("Starting Utilities.LoadTestDataset()");

            try
            {
                if (outPackage != null)
                {
                    using (MemoryStream ms = outPackage.GetFile(fname, formEntry))
                    {
                        if (ms != null)
                        {
                            XmlSerializer serial = new XmlSerializer(typeof(TestDataSet));
                            retValue = (TestDataSet)serial.Deserialize(ms);
                            if (null != retValue)
                            {
                                retValue.LoggerUtility = logger;
                                retValue.NotificationUtility = notifier;
                            }
                        }
                    }
                }
            }
            catch (Exception x)
            {
                LoggerUtility.LogException(x, "Utilities.LoadTestDataset");
                NotificationUtility.NotifyException(x, "Utilities.LoadTestDataset");
                throw;
            }

            LoggerUtility.LogInfo("Ending Utilities.LoadTestDataset()");
            NotificationUtility.NotifyInfo("Ending Utilities.LoadTestDataset()");
            return retValue;
        }


        /// <summary>
        /// Performs the same steps as LoadCustomTestDataSet and differs only in the casing of its
        /// name and in its log messages.
        /// </summary>
        public static CustomTestDataSet LoadCustomTestDataset(IReadWritePackage outPackage, IFormFileEntry formEntry, string fname, ILoggerUtility loggerUtility, INotificationUtility notificationUtility)
        {
            CustomTestDataSet retValue = null;
            LoggerUtility.LogInfo("Starting Utilities.LoadCustomTestDataset()");
            NotificationUtility.NotifyInfo("Starting Utilities.LoadCustomTestDataset()");

            try
            {
                if (outPackage != null)
                {
                    using (MemoryStream ms = outPackage.GetFile(fname, formEntry))
                    {
                        if (ms != null)
                        {
                            XmlSerializer serial = new XmlSerializer(typeof(CustomTestDataSet));
                            retValue = (CustomTestDataSet)serial.Deserialize(ms);
                            if (null != retValue)
                            {
                                retValue.LoggerUtility = loggerUtility;
                                retValue.NotificationUtility = notificationUtility;
                            }
                        }
                    }
                }
            }
            catch (Exception x)
            {
                LoggerUtility.LogException(x, "Utilities.LoadCustomTestDataset");
                NotificationUtility.NotifyException(x, "Utilities.LoadCustomTestDataset");
                throw;
            }

            LoggerUtility.LogInfo("Ending Utilities.LoadCustomTestDataset()");
            NotificationUtility.NotifyInfo("Ending Utilities.LoadCustomTestDataset()");
            return retValue;
        }

        /// <summary>
        /// Pads the index with zeros to at least five digits: 7 gives datasets\dataset_00007.xml,
        /// while 123456 keeps all six digits.
        /// </summary>
        public static string GetDatasetFileName(int idx)
        {
            return string.Format("datasets\\dataset_{0:00000}.xml", idx);
        }

        /// <summary>
        /// String concatenation turns a null rootName into an empty segment, giving datasets\.xml.
        /// GetCustomDatasetFileName instead throws on a null name because it calls Trim.
        /// </summary>
        public static string GetDatasetFileName(string rootName)
        {
            return "datasets\\" + rootName + ".xml";
        }

        /// <summary>
        /// Only the name is trimmed, and the index is not padded: (3, " calc ") gives
        /// datasets\test_3_calc.xml.
        /// </summary>
        public static string GetCustomDatasetFileName(int idx, string rootname)
        {
            return string.Format("datasets\\test_{0}_{1}.xml", idx, rootname.Trim());
        }
        /// <summary>
        /// Uses the same five-digit padding as GetDatasetFileName(int), so index 42 gives
        /// datasets\dataset_threshold_00042.xml.
        /// </summary>
        public static string GetThresholdDatasetFileName(int idx)
        {
            return string.Format("datasets\\dataset_threshold_{0:00000}.xml", idx);
        }

        /// <summary>
        /// This and the script and CSV name builders below all use the datasets folder and differ
        /// only by suffix. A root of calc gives calc.ruby, calc.test.js, calc.javascript,
        /// calc.comparison.csv and calc.test.rb.
        /// </summary>
        public static string GetRubyFileName(string rootName)
        {
            return "datasets\\" + rootName + ".ruby";
        }

        public static string GetTestJsFileName(string rootName)
        {
            return "datasets\\" + rootName + ".test.js";
        }

        public static string GetJsFileName(string rootName)
        {
            return "datasets\\" + rootName + ".javascript";
        }

        public static string GetComparisonCsvFileName(string rootName)
        {
            return "datasets\\" + rootName + ".comparison.csv";
        }

        public static string GetTestRubyFileName(string rootName)
        {
            return "datasets\\" + rootName + ".test.rb";
        }

        /// <summary>
        /// SaveConvertedScripts and LoadConvertedScripts both use this fixed path, so they address
        /// the same entry.
        /// </summary>
        public static string GetConvertedScriptsFileName()
        {
            return "scripts\\scripts.xml";
        }
        /// <summary>
        /// Saves to the fixed scripts path. A null scripts object returns false without touching
        /// the package; otherwise the result is whatever PutFile returns.
        /// </summary>
        public static bool SaveConvertedScripts(IReadWritePackage outPackage, FormConversion.Shared.ScriptConverter.ConvertedScripts scripts, IFormFileEntry entry)
        {
            bool retValue = false;
            LoggerUtility.LogInfo("Starting Utilities.SaveConvertedScripts()");
            NotificationUtility.NotifyInfo("Starting Utilities.SaveConvertedScripts()");

            try
            {
                if (scripts != null)
                {
                    string fname = Utilities.GetConvertedScriptsFileName();
                    using (MemoryStream ms = new MemoryStream())
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(FormConversion.Shared.ScriptConverter.ConvertedScripts));
                        serializer.Serialize(ms, scripts);
                        retValue = outPackage.PutFile(fname, ms, entry);
                        ms.Close();
                    }
                }
            }
            catch (Exception x)
            {
                LoggerUtility.LogException(x, "Utilities.SaveConvertedScripts");
                NotificationUtility.NotifyException(x, "Utilities.SaveConvertedScripts");
                throw;
            }

            LoggerUtility.LogInfo("Ending Utilities.SaveConvertedScripts()");
            NotificationUtility.NotifyInfo("Ending Utilities.SaveConvertedScripts()");

            return retValue;
        }

        /// <summary>
        /// A null outPackage throws inside the try, where it is logged, notified and rethrown. An
        /// absent entry makes this method return null.
        /// </summary>
        public static ConvertedScripts LoadConvertedScripts(IReadWritePackage outPackage, IFormFileEntry formEntry, ILoggerUtility logger, INotificationUtility notifier)
        {
            ConvertedScripts retValue = null;
            LoggerUtility.LogInfo("Starting Utilities.LoadConvertedScripts()");
            NotificationUtility.NotifyInfo("Starting Utilities.LoadConvertedScripts()");

            try
            {
                string fname = Utilities.GetConvertedScriptsFileName();
                using (MemoryStream ms = outPackage.GetFile( fname, formEntry))
                {
                    if (ms != null)
                    {
                        XmlSerializer serial = new XmlSerializer(typeof(ConvertedScripts));
                        retValue = (ConvertedScripts)serial.Deserialize(ms);
                        if (null != retValue)
                        {
                            retValue.LoggerUtility = logger;
                            retValue.NotificationUtility = notifier;
                            // The scripts receive whatever static WorkingPath holds at load time,
                            // so it must be assigned before this call or they get null.
                            retValue.WorkingPath = Utilities.WorkingPath;
                        }
                    }
                }
            }
            catch (Exception x)
            {
                LoggerUtility.LogException(x, "Utilities.LoadConvertedScripts");
                NotificationUtility.NotifyException(x, "Utilities.LoadConvertedScripts");
                throw;
            }

            LoggerUtility.LogInfo("Ending Utilities.LoadConvertedScripts()");
            NotificationUtility.NotifyInfo("Ending Utilities.LoadConvertedScripts()");

            return retValue;
        }

    }
}
