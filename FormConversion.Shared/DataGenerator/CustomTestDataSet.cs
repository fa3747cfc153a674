/*
 * Holds a named list of test data entries (name, value text, value type and a default flag) and
 * tracks the smallest and largest non-zero numbers among the values added. Entries come in through
 * AddValue, are looked up with Find or Contains, and are written out either as script assignments
 * (DumpAssignJava, DumpAssignRuby) or as XML through the IXmlSerializable methods. Each public
 * operation except Count, Clear and the XML and dispose methods logs start and end messages and
 * rethrows any exception after reporting it to both the logger and the notifier. Because of this,
 * those two collaborators must be set before those operations are called.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using FormConversion.Shared.Contracts;

namespace FormConversion.Shared.DataGenerator
{
    [Serializable]
    public class CustomTestDataSet : IDisposable, IXmlSerializable
    {
        /// <summary>
        /// Skipped by binary serialization, so a set rebuilt that way has no logger until the
        /// LoggerUtility property is assigned.
        /// </summary>
        [NonSerialized] [XmlIgnore] private ILoggerUtility _loggerUtility;

        [NonSerialized] [XmlIgnore] private INotificationUtility _notificationUtility;

        private string _name = string.Empty;

        /// <summary>
        /// Can become null through the Values setter, which is why most readers check for null
        /// before walking it.
        /// </summary>
        private List<CustomTestDataValue> _values = new List<CustomTestDataValue>();
        private List<TestClassDataset> _profileClasses = new List<TestClassDataset>();

        /// <summary>
        /// Starts at the extreme opposite of what it tracks, so the first qualifying number
        /// replaces it. Until then MinimumValue is greater than MaximumValue.
        /// </summary>
        private double _minimumvalue = double.MaxValue;
        private double _maximumvalue = double.MinValue;

        public CustomTestDataSet(ILoggerUtility logger, INotificationUtility notification)
        {
            _loggerUtility = logger;
            _notificationUtility = notification;
        }

        /// <summary>
        /// Leaves both utilities null, so any logging method called on such an instance throws
        /// NullReferenceException until LoggerUtility and NotificationUtility are assigned.
        /// </summary>
        private CustomTestDataSet()
        {
        }

        /// <summary>
        /// Runs only when Dispose was not called, because Dispose suppresses finalization.
        /// </summary>
        ~CustomTestDataSet()
        {
            Dispose(false);
        }

        public ILoggerUtility LoggerUtility
        {
            get { return _loggerUtility; }
            set { _loggerUtility = value; }
        }

        public INotificationUtility NotificationUtility
        {
            get { return _notificationUtility; }
            set { _notificationUtility = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public double MinimumValue
        {
            get { return _minimumvalue; }
        }

        public double MaximumValue
        {
            get { return _maximumvalue; }
        }

        public List<TestClassDataset> ProfileClasses
        {
            get { return _profileClasses; }
            set { _profileClasses = value; }
        }

        public List<CustomTestDataValue> Values
        {
            get { return _values; }
            set { _values = value; }
        }

        /// <summary>
        /// Builds a new set that shares this set's logger and notifier and carries the same name,
        /// entries and numeric bounds. ProfileClasses is not copied, so the clone starts with an
        /// empty profile list.
        /// </summary>
        public CustomTestDataSet Clone()
        {
            _loggerUtility.LogInfo("Starting CustomTestDataSet.Clone()");
            _notificationUtility.NotifyInfo("Starting CustomTestDataSet.Clone()");

            CustomTestDataSet results;
            try
            {
                results = new CustomTestDataSet(_loggerUtility, _notificationUtility)
                              {
                                  _name = Name
                              };
                // Adds the existing entries to a fresh list, so adding or removing entries on the
                // clone does not change this set's list.
                results._values.AddRange(_values);
                results._maximumvalue = _maximumvalue;
                results._minimumvalue = _minimumvalue;
            }
            catch (Exception e)
            {
                _loggerUtility.LogException(e, "CustomTestDataSet.Clone");
                _notificationUtility.NotifyException(e, "CustomTestDataSet.Clone");
                throw;
            }
            _loggerUtility.LogInfo("Ending CustomTestDataSet.Clone()");
            _notificationUtility.NotifyInfo("Ending CustomTestDataSet.Clone()");

            return results;
        }

        /// <summary>
        /// Returns the first entry whose name matches, or null when there is no match or the list
        /// is null. With duplicate names, the later entries are never returned.
        /// </summary>
        public CustomTestDataValue Find(string key)
        {
            _loggerUtility.LogInfo("Starting CustomTestDataSet.Find()");
            _notificationUtility.NotifyInfo("Starting CustomTestDataSet.Find()");

            CustomTestDataValue results = null;
            try
            {
                if (_values != null)
                {
                    foreach (CustomTestDataValue value in _values)
                    {
                        // Only the search key is trimmed. AddValue already stores trimmed names,
                        // so Find(" total ") matches an entry added with key "total ". A null key
                        // throws here, and the exception is reported and rethrown.
                        if (key.Trim() == value.Name)
                        {
                            results = value;
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                _loggerUtility.LogException(e, "CustomTestDataSet.Find");
                _notificationUtility.NotifyException(e, "CustomTestDataSet.Find");
                throw;
            }
            _loggerUtility.LogInfo("Ending CustomTestDataSet.Find()");
            _notificationUtility.NotifyInfo("Ending CustomTestDataSet.Find()");

            return results;
        }

        /// <summary>
        /// Throws if Values was set to null, unlike Find, Contains and Clear.
        /// </summary>
        public int Count()
        {
            return _values.Count;
        }

        /// <summary>
        /// Reports whether any entry name equals the key exactly. Unlike Find, it does not trim the
        /// key, so Contains(" total ") is false for a stored name "total".
        /// </summary>
        public bool Contains(string key)
        {
            bool results = false;

            _loggerUtility.LogInfo("Starting CustomTestDataSet.Contains()");
            _notificationUtility.NotifyInfo("Starting CustomTestDataSet.Contains()");

            try
            {
                if (_values != null)
                {
                    foreach (CustomTestDataValue value in _values)
                    {
                        // An ordinal, case-sensitive comparison. A null key simply never matches,
                        // but an entry with a null Name throws.
                        if (value.Name.Equals(key))
                        {
                            results = true;
				                    break;
                                }
                    }
                }
            }
            catch (Exception e)
            {
                _loggerUtility.LogException(e, "CustomTestDataSet.Contains");
                _notificationUtility.NotifyException(e, "CustomTestDataSet.Contains");
                throw;
            }
            _loggerUtility.LogDebug("Status = {0}", results);
            _notificationUtility.NotifyDebug("Status = {0}", results);
            _loggerUtility.LogInfo("Ending CustomTestDataSet.Contains()");
            _notificationUtility.NotifyInfo("Ending CustomTestDataSet.Contains()");

            return results;
        }

        public void Clear()
        {
            _values?.Clear();
        }

        /// <summary>
        /// Appends one entry, trimming both key and value. There is no duplicate check, so a
        /// repeated key adds a second entry that Find will not reach.
        /// </summary>
        public void AddValue(string key, string value, CustomTestDataValueType valuetype, bool defaultValue)
        {
            _loggerUtility.LogInfo("Starting CustomTestDataSet.AddValue()");
            _notificationUtility.NotifyInfo("Starting CustomTestDataSet.AddValue()");

            try
            {
                if (_values == null)
                {
                    _values = new List<CustomTestDataValue>();
                }
                // A blank or whitespace-only key is ignored without any error, and the entry is
                // not added.
                if (key.Trim().Length > 0)
                {
                    _loggerUtility.LogDebug("Adding key={0} value={1}", key, value);
                    _notificationUtility.NotifyDebug("Adding key={0} value={1}", key, value);
                    double number;
                    // Values that do not parse as a double are still stored but leave the bounds
                    // unchanged. Double.TryParse uses the current culture, so the decimal
                    // separator depends on the machine.
                    if ((value.Trim().Length > 0) && (Double.TryParse(value, out number)))
                    {
                        // Numbers within 1e-10 of zero never move the bounds. For example, adding
                        // "5", "0" and "-2" gives minimum -2 and maximum 5, and adding only "0"
                        // leaves both bounds at their starting extremes.
                        if ((number < _minimumvalue) && (Math.Abs(number) > 0.0000000001))
                        {
                            _minimumvalue = number;
                        }
                        if ((number > _maximumvalue) && (Math.Abs(number) > 0.0000000001))
                        {
                            _maximumvalue = number;
                        }
                    }
                    // A null value throws earlier at value.Trim(). That exception is reported and
                    // rethrown, and nothing is added.
                    var newKV = new CustomTestDataValue
                                    {
                                        Name = key.Trim(),
                                        Value = value.Trim(),
                                        Valuetype = valuetype,
                                        DefaultValue = defaultValue
                                    };
                    _values.Add(newKV);
                }
            }
            catch (Exception e)
            {
                _loggerUtility.LogException(e, "CustomTestDataSet.AddValue");
                _notificationUtility.NotifyException(e, "CustomTestDataSet.AddValue");
                throw;
            }
            _loggerUtility.LogInfo("Ending CustomTestDataSet.AddValue()");
            _notificationUtility.NotifyInfo("Ending CustomTestDataSet.AddValue()");
        }

        /// <summary>
        /// Produces script text for every entry, whatever its Valuetype. The generated lines refer
        /// to a formInstanceId that the surrounding script must define.
        /// </summary>
        public string DumpAssignJava()
        {
            StringBuilder builder = new StringBuilder();

            _loggerUtility.LogInfo("Starting CustomTestDataSet.DumpAssignJava()");
            _notificationUtility.NotifyInfo("Starting CustomTestDataSet.DumpAssignJava()");

            try
            {
                // The output always begins with a line break, even when there are no entries.
                builder.AppendLine();
                if (_values != null)
                {
                    foreach (CustomTestDataValue value in _values)
                    {
                        string v = value.Value;
                        // Backslashes are doubled first, so the backslashes added for quotes and
                        // line breaks are not doubled again. For example, a"b\c becomes a\"b\\c.
                        v = v.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n");
                        v = v.Replace("\r", "\\r");
                        // Each value produces two lines: it is stored under its name, then read
                        // back into a variable of the same name. That makes Name the script
                        // variable name. Backslashes, quotes and line breaks are escaped so that
                        // the value stays one string on one script line.
                        builder.Append("    SFForms.StorageManager.setValue(formInstanceId, \"" + value.Name + "\", \""
                                       + v + "\");\n");

                        builder.Append("    var " + value.Name + " = " + "SFForms.StorageManager.getValue(formInstanceId, \""
                                       + value.Name + "\");\n");
                    }
                }
            }
            catch (Exception e)
            {
                _loggerUtility.LogException(e, "CustomTestDataSet.DumpAssignJava");
                _notificationUtility.NotifyException(e, "CustomTestDataSet.DumpAssignJava");
                throw;
            }
            _loggerUtility.LogInfo("Ending CustomTestDataSet.DumpAssignJava()");
            _notificationUtility.NotifyInfo("Ending CustomTestDataSet.DumpAssignJava()");
            return builder.ToString();
        }

        /// <summary>
        /// Emits one Ruby assignment per entry, using the entry name as the variable name.
        /// </summary>
        public string DumpAssignRuby()
        {
            StringBuilder builder = new StringBuilder();

            _loggerUtility.LogInfo("Starting CustomTestDataSet.DumpAssignRuby()");
            _notificationUtility.NotifyInfo("Starting CustomTestDataSet.DumpAssignRuby()");

            try
            {
                builder.AppendLine();
                if (_values != null)
                {
                    foreach (CustomTestDataValue value in _values)
                    {
                        // Only Input entries are written. Entries of other value types are left
                        // out of the Ruby output.
                        if (value.Valuetype == CustomTestDataValueType.Input)
                        {
                            string v = value.Value;
                            // Besides quotes, backslashes and line breaks, # is escaped so that a
                            // value containing #{...} is not treated as interpolation inside the
                            // double-quoted Ruby string.
                            v = v.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("#", "\\#").Replace("\n", "\\n").Replace("\r", "\\r");
                            builder.Append(value.Name + " = \"" + v + "\"\n");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                _loggerUtility.LogException(e, "CustomTestDataSet.DumpAssignRuby");
                _notificationUtility.NotifyException(e, "CustomTestDataSet.DumpAssignRuby");
                throw;
            }
            _loggerUtility.LogInfo("Ending CustomTestDataSet.DumpAssignRuby()");
            _notificationUtility.NotifyInfo("Ending CustomTestDataSet.DumpAssignRuby()");
            return builder.ToString();
        }

        /// <summary>
        /// Calls Dispose(true), then suppresses the finalizer so the cleanup path does not run a
        /// second time from finalization.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Returning null is the expected IXmlSerializable behaviour when no schema is supplied.
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Reads the parts in exactly the order WriteXml writes them: name, entries, profile
        /// classes, minimum, maximum. Changing the order in one method requires the same change in
        /// the other.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            // Consumes the wrapper element itself, matching the element the XmlSerializer writes
            // around WriteXml's output. The final ReadEndElement closes it.
            reader.ReadStartElement("CustomTestDataSet");

            // The attribute is read while the reader is still on the start tag, before
            // ReadStartElement moves past it. Only its presence is checked, and its value is not
            // used.
            string nameType = reader.GetAttribute("type");
            reader.ReadStartElement("name");
            if (nameType == null)
            {
                throw new InvalidOperationException();
            }
            XmlSerializer serializer = new XmlSerializer(typeof(string));
            _name = (string) serializer.Deserialize(reader);
            reader.ReadEndElement();

            // Derives the serializer type from the list currently held. The list must therefore be
            // non-null before reading, or this line throws.
            serializer = new XmlSerializer(Type.GetType(_values.GetType().FullName) ?? throw new InvalidOperationException());
            _values = (List<CustomTestDataValue>) serializer.Deserialize(reader);

            serializer = new XmlSerializer(Type.GetType(_profileClasses.GetType().FullName) ?? throw new InvalidOperationException());
            _profileClasses = (List<TestClassDataset>)serializer.Deserialize(reader);

            var minType = reader.GetAttribute("type");
            reader.ReadStartElement("minimumvalue");
            if (minType == null)
            {
                throw new InvalidOperationException();
            }
            serializer = new XmlSerializer(typeof(double));
            _minimumvalue = (double) serializer.Deserialize(reader);
            reader.ReadEndElement();

            var maxType = reader.GetAttribute("type");
            reader.ReadStartElement("maximumvalue");
            if (maxType == null)
            {
                throw new InvalidOperationException();
            }
            serializer = new XmlSerializer(typeof(double));
            _maximumvalue = (double) serializer.Deserialize(reader);
            reader.ReadEndElement();
            // Closes the CustomTestDataSet wrapper opened at the start of the method.
            reader.ReadEndElement();
        }

        /// <summary>
        /// Writes child content only, because the serializer that called this method has already
        /// opened the wrapper element. Each scalar is placed in its own element with a type
        /// attribute that ReadXml requires to be present.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            // Throws if Name was set to null, since _name.GetType() needs an instance.
            writer.WriteStartElement("name");
            string namePrimitiveType = _name.GetType().FullName;
            writer.WriteAttributeString("type", namePrimitiveType);
            XmlSerializer serializer = new XmlSerializer(Type.GetType(namePrimitiveType));
            serializer.Serialize(writer, _name);
            writer.WriteEndElement();

            // Both lists are written through their own XmlSerializer and appear under that
            // serializer's default list element names. ReadXml reads them back with serializers
            // built from the same types.
            var valuesType = _values.GetType().FullName;
            XmlSerializer valuesSerializer = new XmlSerializer(Type.GetType(valuesType) ?? throw new InvalidOperationException());
            valuesSerializer.Serialize(writer, _values);

            var profileClassesType = _profileClasses.GetType().FullName;
            XmlSerializer profileClassesSerializer = new XmlSerializer(Type.GetType(profileClassesType) ?? throw new InvalidOperationException());
            profileClassesSerializer.Serialize(writer, _profileClasses);

            writer.WriteStartElement("minimumvalue");
            var minPrimitiveType = _minimumvalue.GetType().FullName;
            writer.WriteAttributeString("type", minPrimitiveType);
            XmlSerializer minSerializer = new XmlSerializer(Type.GetType(minPrimitiveType));
            minSerializer.Serialize(writer, _minimumvalue);
            writer.WriteEndElement();

            writer.WriteStartElement("maximumvalue");
            var maxPrimitiveType = _maximumvalue.GetType().FullName;
            writer.WriteAttributeString("type", maxPrimitiveType);
            XmlSerializer maxSerializer = new XmlSerializer(Type.GetType(maxPrimitiveType));
            maxSerializer.Serialize(writer, _maximumvalue);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Recomputes both bounds from the stored values. Unlike AddValue, it lets zero and
        /// near-zero numbers count.
        /// </summary>
        private void ResetMinMax()
        {
            _loggerUtility.LogInfo("Starting CustomTestDataSet.ResetMinMax()");
            _notificationUtility.NotifyInfo("Starting CustomTestDataSet.ResetMinMax()");

            try
            {
                _minimumvalue = Double.MaxValue;
                _maximumvalue = Double.MinValue;
                // Throws when the list is null. With no numeric values, the bounds end at
                // double.MaxValue and double.MinValue.
                foreach (CustomTestDataValue value in _values)
                {
                    double number;
                    // Parses the stored trimmed text with the current culture, the same way
                    // AddValue does.
                    if (Double.TryParse(value.Value, out number))
                    {
                        if (number < MinimumValue)
                        {
                            _minimumvalue = number;
                        }

                        if (number > MaximumValue)
                        {
                            _maximumvalue = number;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                _loggerUtility.LogException(e, "CustomTestDataSet.ResetMinMax");
                _notificationUtility.NotifyException(e, "CustomTestDataSet.ResetMinMax");
                throw;
            }
            _loggerUtility.LogInfo("Ending CustomTestDataSet.ResetMinMax()");
            _notificationUtility.NotifyInfo("Ending CustomTestDataSet.ResetMinMax()");
        }

        /// <summary>
        /// Called with true from Dispose and with false from the finalizer.
        /// </summary>
        private void Dispose(bool disposing)
        {
        }

    }
}
