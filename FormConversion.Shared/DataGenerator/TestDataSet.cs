/*
 * Holds a named list of name/value test entries, together with a threshold field and value,
 * profile classes, and a running numeric minimum and maximum. AddValue and AdjustFormValues fill
 * and edit the entries and keep the range current. The Dump methods and FormatTestDataSetToString
 * render the entries as assignment text, with the threshold field's value replaced by
 * ThresholdValue. Almost every public method writes start, end and debug messages through both the
 * logger and the notifier, so both must be set before those methods are called. IXmlSerializable
 * handles persistence with a fixed element order that ReadXml and WriteXml must keep in step.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using FormConversion.Shared.Contracts;
using FormConversion.Shared.Random;

namespace FormConversion.Shared.DataGenerator
{
    /// <summary>
    /// The NonSerialized fields are the logger, the notifier and the distribution type. They are
    /// left out of binary serialization, so they must be supplied again after a deserialized copy
    /// is created.
    /// </summary>
    [Serializable]
    public class TestDataSet: IDisposable, IXmlSerializable
    {
        [NonSerialized][XmlIgnore]
        private readonly DistributionType _distributionType;
        [NonSerialized][XmlIgnore]
        private ILoggerUtility _loggerUtility;
        [NonSerialized][XmlIgnore]
        private INotificationUtility _notificationUtility;
        private string _name = string.Empty;
        private List<TestDataValue> _values = new List<TestDataValue>();
        private List<TestClassDataset> _profileClasses = new List<TestClassDataset>();
        private string _thresholdField = string.Empty;
        private double _thresholdValue;
        /// <summary>
        /// These start at the opposite extremes, so the first accepted number becomes both the
        /// minimum and the maximum. FormatTestDataSetToString treats the untouched values as "no
        /// data".
        /// </summary>
        private double _minimumvalue = double.MaxValue;
        private double _maximumvalue = double.MinValue;

        /// <summary>
        /// This is the only constructor that sets the logger, the notifier and the distribution
        /// type. Clone passes all three on to the copy.
        /// </summary>
        public TestDataSet(ILoggerUtility logger,
                            INotificationUtility notification,
                            DistributionType distributionType)
        {
            _distributionType = distributionType;
            _loggerUtility = logger;
            _notificationUtility = notification;
        }

        /// <summary>
        /// The parameterless constructor leaves the logger and notifier null. After XML
        /// deserialization, LoggerUtility and NotificationUtility must be assigned before calling
        /// any method that logs.
        /// </summary>
        private TestDataSet()
        {
        }

        ~TestDataSet()
        {
            Dispose(false);
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        public List<TestClassDataset> ProfileClasses
        {
            get
            {
                return _profileClasses;
            }
            set
            {
                _profileClasses = value;
            }
        }

        public string ThresholdField
        {
            get
            {
                return _thresholdField;
            }
            set
            {
                _thresholdField = value;
            }
        }

        public double ThresholdValue
        {
            get
            {
                return _thresholdValue;
            }
            set
            {
                _thresholdValue = value;
            }
        }

        public double MinimumValue
        {
            get { return _minimumvalue; }
        }

        public double MaximumValue
        {
            get { return _maximumvalue; }
        }

        public ILoggerUtility LoggerUtility
        {
            get { return _loggerUtility; }
            set {_loggerUtility = value;}
        }

        public INotificationUtility NotificationUtility
        {
            get { return _notificationUtility; }
            set { _notificationUtility = value; }
        }

        /// <summary>
        /// Returns the first entry whose name matches, or null if none does. A null key raises a
        /// NullReferenceException inside the try block, which is logged, sent as a notification and
        /// rethrown.
        /// </summary>
        public TestDataValue Find(string key)
        {
            _loggerUtility.LogInfo("Starting TestDataSet.Find()");
            _notificationUtility.NotifyInfo("Starting TestDataSet.Find()");
            
            TestDataValue item = null;

            try
            {
                if (_values != null)
                {
                    foreach (TestDataValue entry in _values)
                    {
                        // Only the key is trimmed. AddValue stores trimmed names, so Find(" rate
                        // ") matches an entry added as "rate".
                        if (key.Trim() == entry.Name)
                        {
                            item = entry;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _loggerUtility.LogException(ex, "TestDataSet.Find()");
                _notificationUtility.NotifyException(ex, "TestDataSet.Find()");
                throw;
            }

            // The null-coalescing fallback logs the text "null" when nothing was found, instead of
            // passing null to the format call.
            _loggerUtility.LogDebug("key[{0}] = {1}", key, item?.Name ?? "null");
            _notificationUtility.NotifyDebug("key[{0}] = {1}", key, item?.Name ?? "null");

            _loggerUtility.LogInfo("Ending TestDataSet.Find()");
            _notificationUtility.NotifyInfo("Ending TestDataSet.Find()");
            
            return item;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Unlike Find and Contains, this has no null check, so it throws after Dispose has set the
        /// list to null.
        /// </summary>
        public int Count()
        {
            return _values.Count;
        }

        /// <summary>
        /// Compares the key exactly, without trimming. Contains(" rate ") is false even when Find("
        /// rate ") returns an entry.
        /// </summary>
        public bool Contains(string key)
        {
            bool containsValue = false;
            _loggerUtility.LogInfo("Starting TestDataSet.Contains()");
            _notificationUtility.NotifyInfo("Starting TestDataSet.Contains()");
            
            try
            {
                if (_values != null)
                {
                    foreach (TestDataValue itm in _values)
                    {
                        // A null key does not throw here: Equals(null) is simply false. An entry
                        // with a null Name would throw.
                        if (itm.Name.Equals(key))
                        {
                            containsValue = true;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _loggerUtility.LogException(ex, "TestDataSet.Contains()");
                _notificationUtility.NotifyException(ex, "TestDataSet.Contains()");
                throw;
            }
            
            _loggerUtility.LogDebug("Status = {0}", containsValue);
            _notificationUtility.NotifyDebug("Status = {0}", containsValue);

            _loggerUtility.LogInfo("Ending TestDataSet.Contains()");
            _notificationUtility.NotifyInfo("Ending TestDataSet.Contains()");
            return containsValue;
        }

        public void Clear()
        {
            _values?.Clear();
        }

        /// <summary>
        /// Appends a new entry every time; duplicate names are kept side by side, and Find returns
        /// the first of them. A key that is empty or only whitespace is ignored entirely. A null
        /// key or null value throws from Trim, and the exception is logged and rethrown.
        /// </summary>
        public void AddValue(string key, string value)
        {
            _loggerUtility.LogInfo("Starting TestDataSet.AddValue()");
            _notificationUtility.NotifyInfo("Starting TestDataSet.AddValue()");
            
            try
            {
                if (_values == null)
                {
                    _values = new List<TestDataValue>();
                }

                // Non-numeric values are still added as entries; they only skip the
                // minimum/maximum update.
                if (key.Trim().Length > 0)
                {
                    _loggerUtility.LogDebug("Adding key={0} value={1}", key, value);
                    _notificationUtility.NotifyDebug("Adding key={0} value={1}", key, value);

                    if (value.Trim().Length > 0)
                    {
                        // double.TryParse uses the current culture, so "1,5" may or may not count
                        // as a number depending on the machine's settings.
                        if (double.TryParse(value, out double test))
                        {
                            if (test < _minimumvalue)
                            {
                                // Values within 1e-10 of zero never move the range. Adding "0",
                                // "5" and "-2" leaves the minimum at -2 and the maximum at 5.
                                // ResetMinMax has no such zero check, so after an adjustment a 0
                                // can become the minimum or maximum.
                                if (Math.Abs(test) > 0.0000000001)
                                {
                                    _minimumvalue = test;
                                }
                            }

                            if (test > _maximumvalue)
                            {
                                if (Math.Abs(test) > 0.0000000001)
                                {
                                    _maximumvalue = test;
                                }
                            }
                        }
                    }

                    // The stored value is trimmed, but the numeric check above ran on the
                    // untrimmed value.
                    var itm = new TestDataValue
                                {
                                Name = key.Trim(),
                                Value = value.Trim()
                                };

                    _values.Add(itm);
                }
            }
            catch (Exception ex)
            {
                _loggerUtility.LogException(ex, "TestDataSet.AddValue()");
                _notificationUtility.NotifyException(ex, "TestDataSet.AddValue()");
                throw;
            }
            
            _loggerUtility.LogInfo("Ending TestDataSet.AddValue()");
            _notificationUtility.NotifyInfo("Ending TestDataSet.AddValue()");
        }

        /// <summary>
        /// Produces a leading blank line, then one line per entry in the form name = "value", in
        /// insertion order.
        /// </summary>
        public string DumpAssignRuby()
        {
            StringBuilder sb = new StringBuilder();

            _loggerUtility.LogInfo("Starting TestDataSet.DumpAssignRuby()");
            _notificationUtility.NotifyInfo("Starting TestDataSet.DumpAssignRuby()");
            
            try
            {
                sb.AppendLine();

                if (_values != null)
                {
                    foreach (TestDataValue entry in _values)
                    {
                        var newValue = entry.Value;
                        // The threshold entry's stored value is overridden in the output only; the
                        // entry itself is not changed. With ThresholdField "age" and
                        // ThresholdValue 2.5, the line is age = "2.5".
                        if (ThresholdField == entry.Name)
                        {
                            newValue = ThresholdValue.ToString(CultureInfo.InvariantCulture);
                        }   

                        // Lines end with a bare "\n" whatever the platform, and quotes inside
                        // values are not escaped.
                        sb.Append($"{entry.Name} = \"{newValue}\"\n");
                    }
                }
            }
            catch (Exception ex)
            {
                _loggerUtility.LogException(ex, "TestDataSet.DumpAssignRuby()");
                _notificationUtility.NotifyException(ex, "TestDataSet.DumpAssignRuby()");
                throw;
            }

            _loggerUtility.LogInfo("Ending TestDataSet.DumpAssignRuby()");
            _notificationUtility.NotifyInfo("Ending TestDataSet.DumpAssignRuby()");
            
            return sb.ToString();
        }

        /// <summary>
        /// For each entry, emits a setValue call that stores the value under the entry's name,
        /// followed by a var declaration that reads it back. Each line is indented four spaces and
        /// ends with "\n".
        /// </summary>
        public string DumpAssignJava()
        {
            StringBuilder sb = new StringBuilder();

            _loggerUtility.LogInfo("Starting TestDataSet.DumpAssignJava()");
            _notificationUtility.NotifyInfo("Starting TestDataSet.DumpAssignJava()");
            
            try
            {
                sb.AppendLine();

                if (_values != null)
                {
                    foreach (TestDataValue entry in _values)
                    {
                        var newValue = entry.Value;
                        if (ThresholdField == entry.Name)
                        {
                            newValue = ThresholdValue.ToString(CultureInfo.InvariantCulture);
                        }

                        // The parse result is discarded. Numeric and non-numeric values produce
                        // the same two lines, and both quote the value as a string.
                        if(double.TryParse(newValue, out _))
                        {
                            sb.Append($"    SFForms.StorageManager.setValue(formInstanceId, \"{entry.Name}\", \"{newValue}\");\n");
                            sb.Append($"    var {entry.Name} = SFForms.StorageManager.getValue(formInstanceId, \"{entry.Name}\");\n");
                        }
                        else
                        {
                            sb.Append($"    SFForms.StorageManager.setValue(formInstanceId, \"{entry.Name}\", \"{newValue}\");\n");
                            sb.Append($"    var {entry.Name} = SFForms.StorageManager.getValue(formInstanceId, \"{entry.Name}\");\n");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _loggerUtility.LogException(ex, "TestDataSet.DumpAssignJava()");
                _notificationUtility.NotifyException(ex, "TestDataSet.DumpAssignJava()");
                throw;
            }

            _loggerUtility.LogInfo("Ending TestDataSet.DumpAssignJava()");
            _notificationUtility.NotifyInfo("Ending TestDataSet.DumpAssignJava()");
            
            return sb.ToString();
        }

        /// <summary>
        /// Builds a human-readable summary followed by the Java assignment text. It throws if
        /// ProfileClasses has been set to null or cleared by Dispose.
        /// </summary>
        public string FormatTestDataSetToString()
        {
            _loggerUtility.LogInfo("Starting TestDataSet.FormatTestDataSetToString()");
            _notificationUtility.NotifyInfo("Starting TestDataSet.FormatTestDataSetToString()");
            
            StringBuilder sb = new StringBuilder();

            try
            {
                sb.AppendLine($"Name                 : {Name}");
                sb.AppendLine($"Threshold Field      : {ThresholdField}");
                // ThresholdValue is formatted with the current culture here, while the minimum and
                // maximum below use the invariant culture.
                sb.AppendLine($"Threshold Value      : {ThresholdValue}");
                // A value still equal to its sentinel prints as blank, so a set with no numeric
                // entries shows empty minimum and maximum lines.
                sb.AppendLine($"Minimum Value        : {(MinimumValue < double.MaxValue ? MinimumValue.ToString(CultureInfo.InvariantCulture) : string.Empty)}");
                sb.AppendLine($"Maximum Value        : {(MaximumValue > double.MinValue ? MaximumValue.ToString(CultureInfo.InvariantCulture) : string.Empty)}");
                sb.AppendLine($"ProfileClasses Count : {ProfileClasses.Count}");
                foreach (TestClassDataset itm in ProfileClasses)
                {
                    sb.AppendLine($"\t{itm.Classtype}");
                }

                sb.AppendLine("Java Assignments");
                // The "\n" endings from DumpAssignJava are converted to the platform newline so
                // the whole report uses one line-ending style.
                sb.AppendLine(DumpAssignJava().Replace("\n", Environment.NewLine));
            }
            catch (Exception ex)
            {
                _loggerUtility.LogException(ex, "TestDataSet.FormatTestDataSetToString()");
                _notificationUtility.NotifyException(ex, "TestDataSet.FormatTestDataSetToString()");
                throw;
            }

            _loggerUtility.LogInfo("Ending TestDataSet.FormatTestDataSetToString()");
            _notificationUtility.NotifyInfo("Ending TestDataSet.FormatTestDataSetToString()");
            
            return sb.ToString();
        }

        /// <summary>
        /// Creates a new set with its own lists. The name, threshold settings and cached
        /// minimum/maximum are copied as values.
        /// </summary>
        public TestDataSet Clone()
        {
            _loggerUtility.LogInfo("Starting TestDataSet.Clone()");
            _notificationUtility.NotifyInfo("Starting TestDataSet.Clone()");
            
            TestDataSet clone;
            try
            {
                clone = new TestDataSet(_loggerUtility, _notificationUtility, _distributionType);
                clone._name = Name;
                // AddRange copies the element references, not the elements. The clone and the
                // original share the same TestDataValue objects, so AdjustFormValues on one
                // changes the values seen through the other.
                clone._profileClasses.AddRange(_profileClasses);
                clone._thresholdField = _thresholdField;
                clone._thresholdValue = _thresholdValue;
                clone._values.AddRange(_values);
                clone._maximumvalue = _maximumvalue;
                clone._minimumvalue = _minimumvalue;
            }
            catch (Exception ex)
            {
                _loggerUtility.LogException(ex, "TestDataSet.Clone()");
                _notificationUtility.NotifyException(ex, "TestDataSet.Clone()");
                throw;
            }

            _loggerUtility.LogInfo("Ending TestDataSet.Clone()");
            _notificationUtility.NotifyInfo("Ending TestDataSet.Clone()");
            return clone;
        }

        /// <summary>
        /// Updates only entries that already exist; dictionary keys with no matching name are
        /// ignored, never added. Names are compared exactly and only the first entry with a given
        /// name is updated.
        /// </summary>
        public void AdjustFormValues(Dictionary<string, string> fieldEntries)
        {
            _loggerUtility.LogInfo("Starting TestDataSet.AdjustFormValues()");
            _notificationUtility.NotifyInfo("Starting TestDataSet.AdjustFormValues()");
            
            try
            {
                foreach (KeyValuePair<string, string> itm in fieldEntries)
                {
                    TestDataValue item = _values.Find(x => x.Name == itm.Key);
                    
                    if (item != null)
                    {
                        item.Value = itm.Value;
                        // The range is rebuilt from scratch after each matched update. Both
                        // lowering and raising a value are reflected, at the cost of a full pass
                        // per matched key.
                        ResetMinMax();
                    }
                }
            }
            catch (Exception ex)
            {
                _loggerUtility.LogException(ex, "TestDataSet.AdjustFormValues()");
                _notificationUtility.NotifyException(ex, "TestDataSet.AdjustFormValues()");
                throw;
            }
            
            _loggerUtility.LogInfo("Ending TestDataSet.AdjustFormValues()");
            _notificationUtility.NotifyInfo("Ending TestDataSet.AdjustFormValues()");
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Reads the same element order that WriteXml writes: name, values list, profile classes,
        /// thresholdfield, thresholdvalue, minimumvalue, maximumvalue, then the closing TestDataSet
        /// tag.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            reader.ReadStartElement("TestDataSet");

            // The type attribute must be present, or an InvalidOperationException is thrown. Its
            // content is never used to pick the serializer.
            var type = reader.GetAttribute("type");
            reader.ReadStartElement("name");
            if (type == null)
            {
                throw new InvalidOperationException();
            }
            // The name is always read as a string, whatever type the attribute names.
            var typeSerializer = new XmlSerializer(typeof(string));
            _name = (string)typeSerializer.Deserialize(reader);
            reader.ReadEndElement();

            // The serializer type comes from the current _values field. The field initializer
            // guarantees the list exists when the private constructor is used. The deserialized
            // list then replaces the existing one.
            var valuesSerializer = new XmlSerializer(Type.GetType(_values.GetType().FullName ?? throw new InvalidOperationException()) ?? throw new InvalidOperationException());
            _values = (List<TestDataValue>)valuesSerializer.Deserialize(reader);

            var classSerializer = new XmlSerializer(Type.GetType(_profileClasses.GetType().FullName ?? throw new InvalidOperationException()) ?? throw new InvalidOperationException());
            _profileClasses = (List<TestClassDataset>)classSerializer.Deserialize(reader);

            // Each scalar element repeats the same pattern: read the type attribute while
            // positioned on the start tag, consume the tag, deserialize with a fixed type, then
            // consume the end tag.
            var thresholdFieldType = reader.GetAttribute("type");
            reader.ReadStartElement("thresholdfield");
            if (thresholdFieldType == null)
            {
                throw new InvalidOperationException();
            }
            typeSerializer = new XmlSerializer(typeof(string));
            _thresholdField = (string)typeSerializer.Deserialize(reader);
            reader.ReadEndElement();

            var thresholdValueType = reader.GetAttribute("type");
            reader.ReadStartElement("thresholdvalue");
            if (thresholdValueType == null)
            {
                throw new InvalidOperationException();
            }
            typeSerializer = new XmlSerializer(typeof(double));
            _thresholdValue = (double)typeSerializer.Deserialize(reader);
            reader.ReadEndElement();

            var minimumType = reader.GetAttribute("type");
            reader.ReadStartElement("minimumvalue");
            if (minimumType == null)
            {
                throw new InvalidOperationException();
            }
            typeSerializer = new XmlSerializer(typeof(double));
            _minimumvalue = (double)typeSerializer.Deserialize(reader);
            reader.ReadEndElement();

            var maximumType = reader.GetAttribute("type");
            reader.ReadStartElement("maximumvalue");
            if (maximumType == null)
            {
                throw new InvalidOperationException();
            }
            typeSerializer = new XmlSerializer(typeof(double));
            _maximumvalue = (double)typeSerializer.Deserialize(reader);
            reader.ReadEndElement();

            // Consumes the closing tag of the outer element opened at the start of the method.
            reader.ReadEndElement();
        }

        /// <summary>
        /// Writes only the inner elements. The enclosing element comes from the XmlSerializer that
        /// calls this method, and ReadXml expects it to be named TestDataSet.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("name");
            // The type attribute records the runtime type name. On reading, only its presence is
            // checked.
            var type = _name.GetType().FullName;
            writer.WriteAttributeString("type", type ?? throw new InvalidOperationException());
            var stringSerializer = new XmlSerializer(Type.GetType(type) ?? throw new InvalidOperationException());
            stringSerializer.Serialize(writer, _name);
            writer.WriteEndElement();

            // The lists are written by nested XmlSerializer instances with no wrapping element of
            // their own, so their position in the sequence is what ReadXml relies on.
            type = _values.GetType().FullName;
            var valuesSerializer = new XmlSerializer(Type.GetType(type ?? throw new InvalidOperationException()) ?? throw new InvalidOperationException());
            valuesSerializer.Serialize(writer, _values);

            type = _profileClasses.GetType().FullName;
            var classSerializer = new XmlSerializer(Type.GetType(type ?? throw new InvalidOperationException()) ?? throw new InvalidOperationException());
            classSerializer.Serialize(writer, _profileClasses);

            writer.WriteStartElement("thresholdfield");
            type = _thresholdField.GetType().FullName;
            writer.WriteAttributeString("type", type ?? throw new InvalidOperationException());
            var stringSerializer2 = new XmlSerializer(Type.GetType(type) ?? throw new InvalidOperationException());
            stringSerializer2.Serialize(writer, _thresholdField);
            writer.WriteEndElement();

            writer.WriteStartElement("thresholdvalue");
            type = _thresholdValue.GetType().FullName;
            writer.WriteAttributeString("type", type ?? throw new InvalidOperationException());
            var doubleSerializer = new XmlSerializer(Type.GetType(type) ?? throw new InvalidOperationException());
            doubleSerializer.Serialize(writer, _thresholdValue);
            writer.WriteEndElement();

            writer.WriteStartElement("minimumvalue");
            type = _minimumvalue.GetType().FullName;
            writer.WriteAttributeString("type", type ?? throw new InvalidOperationException());
            var doubleSerializer2 = new XmlSerializer(Type.GetType(type) ?? throw new InvalidOperationException());
            doubleSerializer2.Serialize(writer, _minimumvalue);
            writer.WriteEndElement();

            writer.WriteStartElement("maximumvalue");
            type = _maximumvalue.GetType().FullName;
            writer.WriteAttributeString("type", type ?? throw new InvalidOperationException());
            var doubleSerializer3 = new XmlSerializer(Type.GetType(type) ?? throw new InvalidOperationException());
            doubleSerializer3.Serialize(writer, _maximumvalue);
            writer.WriteEndElement();

        }

        /// <summary>
        /// After disposal, both lists are null. Find, Contains and Clear tolerate this, and
        /// AddValue recreates the values list. Count, Clone, AdjustFormValues,
        /// FormatTestDataSetToString and WriteXml throw instead.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                _values.Clear();
                _values = null;
                _profileClasses.Clear();
                _profileClasses = null;
            }
        }

        /// <summary>
        /// Recomputes the range over every entry, including zero values, which AddValue skips.
        /// </summary>
        private void ResetMinMax()
        {
            _loggerUtility.LogInfo("Starting TestDataSet.ResetMinMax()");
            _notificationUtility.NotifyInfo("Starting TestDataSet.ResetMinMax()");
            
            try
            {
                // Resetting to the sentinels first means that if no entry parses as a number, the
                // report shows both values as blank.
                _minimumvalue = double.MaxValue;
                _maximumvalue = double.MinValue;
                
                foreach (var testDataValue in _values)
                {
                    // Parses the stored, trimmed value with the current culture. With values "3",
                    // "x" and "-1", the minimum becomes -1 and the maximum 3.
                    if (double.TryParse(testDataValue.Value, out var value))
                    {
                        if (value < MinimumValue)
                        {
                            _minimumvalue = value;
                        }

                        if (value > MaximumValue)
                        {
                            _maximumvalue = value;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _loggerUtility.LogException(ex, "TestDataSet.ResetMinMax()");
                _notificationUtility.NotifyException(ex, "TestDataSet.ResetMinMax()");
                throw;
            }
            
            _loggerUtility.LogInfo("Ending TestDataSet.ResetMinMax()");
            _notificationUtility.NotifyInfo("Ending TestDataSet.ResetMinMax()");
        }

    }
}
