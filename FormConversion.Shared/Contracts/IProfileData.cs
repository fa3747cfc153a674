using System.Collections.Generic;
using System.IO;
using FormConversion.Shared.Profiler;

namespace FormConversion.Shared.Contracts
{
    /// <summary>
    /// What the profiler learns about one form: its fields in doc.xml order, typed from the Ruby
    /// script and test data, plus the form-wide values the converter and validator read.
    /// </summary>
    public interface IProfileData
    {
        string Documentid { get; set; }
        int PageCount { get; set; }
        bool HasCalculations { get; set; }
        List<string> ProfileClasses { get; }
        FormProfileClasses ProfileClassFlags { get; }
        int Precision { get; set; }
        CalculationMetrics CalculationMetrics { get; }
        FormFeatures Features { get; }
        int TaxTablePage { get; set; }
        string CheckBoxArray { get; set; }

        void Clear();
        /// <summary>
        /// Replaces everything held here with a deep copy of source.
        /// </summary>
        void CopyFrom(IProfileData source);
        void AddField(FieldEntry entry);
        bool Contains(string name);
        /// <summary>
        /// The field of that name, ignoring case and surrounding whitespace, or null.
        /// </summary>
        FieldEntry Find(string name);
        int FieldCount();
        FieldEntry GetItem(int index);
        /// <summary>
        /// The fields of that type in doc.xml order; an empty array when there are none.
        /// </summary>
        FieldEntry[] GetFields(FieldEntryType type);
        IEnumerable<string> GetCalculatedFieldNames();
        MemoryStream GetFieldAttributesArray(bool javascriptVersion);
        void ProcessUnassignedFields();
        void AddThreshold(ThresholdValue td);
        void Dispose();
    }
}
