/*
 * Collects validation mismatches for one document, identified by a document id and an identity
 * number, and writes them out as CSV rows. Callers record each mismatch through AddValue, which
 * appends an entry and bumps that error type's counter. The Has… properties then scan the recorded
 * entries for a given error type, and GetHeader followed by GetData produce the CSV text. Pass and
 * fail totals for the Auto, Custom and Threshold datasets are set directly by the caller and are
 * not derived from the entries. Dispose empties both collections.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace FormConversion.Shared.Validation
{
    public class ValidationMetrics : IDisposable
    {
        /// <summary>
        /// The codes are grouped in tens by category (Auto 10–40, Custom 50–80, Threshold 90–120),
        /// and each rounding Level2 code is its Level1 code plus one.
        /// </summary>
        public enum ValidationErrorTypes
        {
            None = 0,
            AutoPrecisionMismatch = 10,
            AutoRoundingErrorLevel1 = 20,
            AutoRoundingErrorLevel2 = 21,
            AutoValueError = 30,
            AutoMissingData = 40,
            CustomPrecisionMismatch = 50,
            CustomRoundingErrorLevel1 = 60,
            CustomRoundingErrorLevel2 = 61,
            CustomValueError = 70,
            CustomMissingData = 80,
            ThresholdPrecisionMismatch = 90,
            ThresholdRoundingErrorLevel1 = 100,
            ThresholdRoundingErrorLevel2 = 101,
            ThresholdValueError = 110,
            ThresholdMissingData = 120
        }

        /// <summary>
        /// One recorded mismatch, holding the dataset name, the field, and the two compared values
        /// as strings.
        /// </summary>
        private struct ValidationEntry
        {
            public string Name;
            public string Field;
            public ValidationErrorTypes ErrorType;
            public string RubyValue;
            public string JsValue;
        }

        private readonly List<ValidationEntry> _values = new List<ValidationEntry>();
        /// <summary>
        /// Tallies AddValue calls per error type. It only holds keys that the constructor seeds.
        /// </summary>
        private readonly Dictionary<ValidationErrorTypes, int> _errorCounts = new Dictionary<ValidationErrorTypes, int>();
        private readonly string _docId;
        private readonly string _identityNumber;

        private bool _customValidation;
        private bool _autoValidation;

        public ValidationMetrics(string identityNumber, string docid)
        {
            _docId = docid;
            _identityNumber = identityNumber;
            _autoValidation = false;
            _customValidation = false;

            // Every enum member must be seeded here. AddValue increments with the indexer, and
            // reading a missing key throws KeyNotFoundException, so a new enum member that is not
            // added here makes AddValue throw for that type.
            _errorCounts[ValidationErrorTypes.None] = 0;
            _errorCounts[ValidationErrorTypes.AutoMissingData] = 0;
            _errorCounts[ValidationErrorTypes.AutoPrecisionMismatch] = 0;
            _errorCounts[ValidationErrorTypes.AutoRoundingErrorLevel1] = 0;
            _errorCounts[ValidationErrorTypes.AutoRoundingErrorLevel2] = 0;
            _errorCounts[ValidationErrorTypes.AutoValueError] = 0;

            _errorCounts[ValidationErrorTypes.CustomMissingData] = 0;
            _errorCounts[ValidationErrorTypes.CustomPrecisionMismatch] = 0;
            _errorCounts[ValidationErrorTypes.CustomRoundingErrorLevel1] = 0;
            _errorCounts[ValidationErrorTypes.CustomRoundingErrorLevel2] = 0;
            _errorCounts[ValidationErrorTypes.CustomValueError] = 0;

            _errorCounts[ValidationErrorTypes.ThresholdMissingData] = 0;
            _errorCounts[ValidationErrorTypes.ThresholdPrecisionMismatch] = 0;
            _errorCounts[ValidationErrorTypes.ThresholdRoundingErrorLevel1] = 0;
            _errorCounts[ValidationErrorTypes.ThresholdRoundingErrorLevel2] = 0;
            _errorCounts[ValidationErrorTypes.ThresholdValueError] = 0;
        }

        /// <summary>
        /// True once at least one AddValue call has been made, and false again after Dispose.
        /// </summary>
        public bool HasData => _values.Count > 0;

        public int AutoDatasetPasses { get; set; }
        public int CustomDatasetPasses { get; set; }
        public int ThresholdDatasetPasses { get; set; }

        public int AutoDatasetFails { get; set; }
        public int CustomDatasetFails { get; set; }
        public int ThresholdDatasetFails { get; set; }

        public string IdNumber => _identityNumber;
        /// <summary>
        /// The dataset totals are plain sums of the caller-set counters; for example, 3 passes and
        /// 2 fails give a count of 5.
        /// </summary>
        public int AutoDatasetCount => AutoDatasetPasses + AutoDatasetFails;
        public int CustomDatasetCount => CustomDatasetPasses + CustomDatasetFails;
        public int ThresholdDatasetCount => ThresholdDatasetPasses + ThresholdDatasetFails;


        /// <summary>
        /// Each of these flags walks the whole entry list until a match is found, so every read
        /// costs time linear in the number of entries. The flags stay true until Dispose.
        /// </summary>
        public bool AutoPrecisionMismatch
        {
            get { foreach (var v in _values) { if (v.ErrorType == ValidationErrorTypes.AutoPrecisionMismatch) return true; } return false; }
        }

        public bool CustomPrecisionMismatch
        {
            get { foreach (var v in _values) { if (v.ErrorType == ValidationErrorTypes.CustomPrecisionMismatch) return true; } return false; }
        }

        public bool ThresholdPrecisionMismatch
        {
            get { foreach (var v in _values) { if (v.ErrorType == ValidationErrorTypes.ThresholdPrecisionMismatch) return true; } return false; }
        }

        public bool AutoRoundingErrorLevel1
        {
            get { foreach (var v in _values) { if (v.ErrorType == ValidationErrorTypes.AutoRoundingErrorLevel1) return true; } return false; }
        }

        public bool CustomRoundingErrorLevel1
        {
            get { foreach (var v in _values) { if (v.ErrorType == ValidationErrorTypes.CustomRoundingErrorLevel1) return true; } return false; }
        }

        public bool ThresholdRoundingErrorLevel1
        {
            get { foreach (var v in _values) { if (v.ErrorType == ValidationErrorTypes.ThresholdRoundingErrorLevel1) return true; } return false; }
        }

        public bool AutoRoundingErrorLevel2
        {
            get { foreach (var v in _values) { if (v.ErrorType == ValidationErrorTypes.AutoRoundingErrorLevel2) return true; } return false; }
        }

        public bool CustomRoundingErrorLevel2
        {
            get { foreach (var v in _values) { if (v.ErrorType == ValidationErrorTypes.CustomRoundingErrorLevel2) return true; } return false; }
        }

        public bool ThresholdRoundingErrorLevel2
        {
            get { foreach (var v in _values) { if (v.ErrorType == ValidationErrorTypes.ThresholdRoundingErrorLevel2) return true; } return false; }
        }

        public bool AutoValueError
        {
            get { foreach (var v in _values) { if (v.ErrorType == ValidationErrorTypes.AutoValueError) return true; } return false; }
        }

        public bool CustomValueError
        {
            get { foreach (var v in _values) { if (v.ErrorType == ValidationErrorTypes.CustomValueError) return true; } return false; }
        }

        public bool ThresholdValueError
        {
            get { foreach (var v in _values) { if (v.ErrorType == ValidationErrorTypes.ThresholdValueError) return true; } return false; }
        }

        public bool AutoMissingError
        {
            get { foreach (var v in _values) { if (v.ErrorType == ValidationErrorTypes.AutoMissingData) return true; } return false; }
        }

        public bool CustomMissingError
        {
            get { foreach (var v in _values) { if (v.ErrorType == ValidationErrorTypes.CustomMissingData) return true; } return false; }
        }

        public bool ThresholdMissingError
        {
            get { foreach (var v in _values) { if (v.ErrorType == ValidationErrorTypes.ThresholdMissingData) return true; } return false; }
        }

        /// <summary>
        /// These switches are set by the caller and are independent of the recorded entries;
        /// nothing in this class changes them after construction.
        /// </summary>
        public bool AutoValidation
        {
            get => _autoValidation;
            set => _autoValidation = value;
        }

        public bool CustomValidation
        {
            get => _customValidation;
            set => _customValidation = value;
        }

        public bool ThresholdValidation { get; set; } = false;

        /// <summary>
        /// The fifth argument is stored as JsValue. The entry is appended before the counter is
        /// incremented, so if the increment throws on an unseeded type, the entry is still kept.
        /// </summary>
        public void AddValue(string name, string field, ValidationErrorTypes errorType, string rubyValue, string javaValue)
        {
            var e = new ValidationEntry
            {
                Name = name,
                Field = field,
                ErrorType = errorType,
                RubyValue = rubyValue,
                JsValue = javaValue
            };

            _values.Add(e);
            _errorCounts[errorType] += 1;
        }

        /// <summary>
        /// The seven column names match the order of the format arguments in GetData, and the
        /// trailing newline lets GetData's rows follow directly.
        /// </summary>
        public string GetHeader()
        {
            return "DocId, id_number, DatasetName, Field, ErrorType, Ruby Value, Javascript Value" + Environment.NewLine;
        }

        /// <summary>
        /// Writes one line per entry in insertion order and returns an empty string when nothing
        /// was added. Values are inserted as-is with no quoting or escaping, and ErrorType prints
        /// as its enum name; for example, an entry could produce
        /// "D1,42,Totals,amount,AutoValueError,1.5,1.50".
        /// </summary>
        public string GetData()
        {
            var sb = new StringBuilder();
            foreach (var v in _values)
            {
                sb.AppendFormat("{0},{1},{2},{3},{4},{5},{6}", _docId, _identityNumber, v.Name, v.Field, v.ErrorType, v.RubyValue, v.JsValue);
                sb.AppendLine();
            }

            return sb.ToString();
        }

        /// <summary>
        /// There is no finalizer and no unmanaged state, so disposing only empties the collections.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                // After this clear the counter dictionary has no keys, so calling AddValue on a
                // disposed instance throws KeyNotFoundException, while HasData, the flags and
                // GetData see an empty list.
                _errorCounts.Clear();
                _values.Clear();
            }
        }
    }
}
