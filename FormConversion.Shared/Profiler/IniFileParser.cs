/*
 * Loads INI-style text from a memory stream into a table keyed by section and key, then answers
 * lookups and lists sections and keys from that table. Read must run first. It uppercases every
 * line, so section names, keys and values are all stored uppercase, and GetSetting and EnumSection
 * uppercase their arguments to match. The start, end and failure of Read are reported to both the
 * logger and the notifier. Dispose clears and drops the table, after which the lookup methods
 * cannot be used.
 */
using FormConversion.Shared.Contracts;

using System;
using System.Collections;
using System.Collections.Generic;

using System.IO;

namespace FormConversion.Shared.Profiler
{
    public class IniFileParser : IDisposable
    {
        /// <summary>
        /// Composite table key. As a struct, its default equality compares Section and Key by
        /// value, so a freshly built pair finds the entry that Read stored.
        /// </summary>
        private struct SectionPair
        {
            public string Section;
            public string Key;
        }

        private ILoggerUtility _loggerUtility;
        private INotificationUtility _notificationUtility;

        private Hashtable _keyPairs = new Hashtable();

        public IniFileParser(ILoggerUtility logger, INotificationUtility notifier)
        {
            _loggerUtility = logger;
            _notificationUtility = notifier;
        }

        ~IniFileParser()
        {
            _loggerUtility = null;
            _notificationUtility = null;
        }

        public bool Read(MemoryStream inifile)
        {
            bool readFile = false;
            string currSection = null;

            _loggerUtility.LogInfo("Starting IniFileParser.Read()");
            _notificationUtility.NotifyInfo("Starting IniFileParser.Read()");

            try
            {
                if (inifile != null)
                {
                    // Rewinds so that a stream the caller has just written is read from its start.
                    inifile.Seek(0, SeekOrigin.Begin);

                    // Disposing the reader also closes inifile, so the caller cannot reuse the
                    // stream afterwards.
                    using (TextReader tr = new StreamReader(inifile, System.Text.Encoding.ASCII))
                    {
                        for (string line = tr.ReadLine(); line != null; line = tr.ReadLine())
                        {
                            line = line.Trim().ToUpper();

                            if (line != string.Empty)
                            {
                                if (line.StartsWith("[") && line.EndsWith("]"))
                                {
                                    // Example: "[Main]" becomes "MAIN" after uppercasing and loses
                                    // its brackets. An empty header "[]" yields an empty name,
                                    // which the next key line maps to ROOT.
                                    currSection = line.Substring(1, line.Length - 2);
                                }
                                else
                                {
                                    // Splits at the first '=' only: "A=B=C" gives key "A" and
                                    // value "B=C", and a line without '=' keeps a null value.
                                    // Spaces around '=' are not trimmed, so "A = B" stores the key
                                    // "A ".
                                    string[] keyvalue = line.Split(new char[] { '=' }, 2);

                                    if (string.IsNullOrEmpty(currSection)) currSection = "ROOT";

                                    SectionPair sectionPair;
                                    string value = null;

                                    sectionPair.Section = currSection;
                                    sectionPair.Key = keyvalue[0];
                                    if (keyvalue.Length > 1)
                                    {
                                        value = keyvalue[1];
                                    }

                                    // Hashtable.Add throws on a repeated section and key,
                                    // including across repeated Read calls; the catch below logs
                                    // that and rethrows.
                                    _keyPairs.Add(sectionPair, value);
                                }
                            }
                        }

                        readFile = true;
                    }
                }
             }
            catch (Exception exc)
            {
                _loggerUtility.LogException(exc, "IniFileParser.Read()");
                _notificationUtility.NotifyException(exc, "IniFileParser.Read()");
                // Rethrows after reporting, so Read returns false only when inifile is null.
                throw;
            }

            _loggerUtility.LogInfo("Ending IniFileParser.Read()");
            _notificationUtility.NotifyInfo("Ending IniFileParser.Read()");

            return readFile;
        }

        public string GetSetting(string sectionName, string settingName)
        {
            SectionPair sectionPair;
            sectionPair.Section = sectionName.ToUpper();
            sectionPair.Key = settingName.ToUpper();

            // Returns null when the pair is absent or was stored without '='.
            return (string)_keyPairs[sectionPair];
        }

        public List<string> EnumSection(string sectionName)
        {
            List<string> keys = new List<string>();

            foreach (SectionPair pair in _keyPairs.Keys)
            {
                if (pair.Section == sectionName.ToUpper())
                {
                    keys.Add(pair.Key);
                }
            }

            return keys;
        }

        public List<string> EnumSections()
        {
            List<string> sections = new List<string>();

            foreach (SectionPair pair in _keyPairs.Keys)
            {
                if (!sections.Contains(pair.Section))
                {
                    sections.Add(pair.Section);
                }
            }

            return sections;
        }

        #region IDispose Support

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                this._keyPairs.Clear();
                this._keyPairs = null;
            }
        }

        #endregion
    }
}
