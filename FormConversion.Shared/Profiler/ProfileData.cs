using FormConversion.Shared.Contracts;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace FormConversion.Shared.Profiler
{
    /// <summary>
    /// The profile of one form. Fields are kept in doc.xml order and looked up by name with case
    /// and surrounding whitespace ignored, because doc.link keys arrive upper-cased and script
    /// names may carry spaces. Utilities saves it as profiler\profiler.xml with XmlSerializer, so
    /// everything stored is a public read/write property; the logger and notifier are not stored.
    /// </summary>
    [Serializable]
    public class ProfileData : IProfileData, IDisposable
    {
        #region Constructor and Destructor

        /// <summary>
        /// For XmlSerializer; the loader sets LoggerUtility and NotificationUtility afterwards.
        /// </summary>
        public ProfileData()
        {
            this.Reset();
        }

        public ProfileData(ILoggerUtility loggerUtility, INotificationUtility notificationUtility)
        {
            this.LoggerUtility = loggerUtility;
            this.NotificationUtility = notificationUtility;
            this.Reset();
        }

        #endregion Constructor and Destructor

        #region Properties

        [XmlIgnore]
        public ILoggerUtility LoggerUtility { get; set; }
        [XmlIgnore]
        public INotificationUtility NotificationUtility { get; set; }

        public string Documentid { get; set; }
        public int PageCount { get; set; }
        public bool HasCalculations { get; set; }
        public List<string> ProfileClasses { get; set; }
        public FormProfileClasses ProfileClassFlags { get; set; }
        public int Precision { get; set; }
        public CalculationMetrics CalculationMetrics { get; set; }
        public FormFeatures Features { get; set; }
        public int TaxTablePage { get; set; }
        public string CheckBoxArray { get; set; }

        /// <summary>
        /// The fields in doc.xml order.
        /// </summary>
        public List<FieldEntry> Fields { get; set; }
        public List<ThresholdValue> Thresholds { get; set; }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Starts every list afresh rather than emptying it, so lists and fields a caller still
        /// holds keep their contents.
        /// </summary>
        public void Clear()
        {
            this.Reset();
        }

        /// <summary>
        /// Deep copy: the fields, thresholds, classes, flags, metrics and features are new objects,
        /// so changing or disposing this copy leaves source untouched. Everything is built before
        /// anything is assigned, so a failure leaves this object as it was.
        /// </summary>
        public void CopyFrom(IProfileData source)
        {
            ProfileData src = (ProfileData)source;

            List<FieldEntry> fields = src.Fields.Select(CopyField).ToList();
            List<ThresholdValue> thresholds = src.Thresholds.Select(t => new ThresholdValue { Id = t.Id, Value = t.Value, Operator = t.Operator }).ToList();
            List<string> profileClasses = new List<string>(src.ProfileClasses);
            FormProfileClasses profileClassFlags = new FormProfileClasses();
            profileClassFlags.CopyFrom(src.ProfileClassFlags);
            CalculationMetrics calculationMetrics = new CalculationMetrics();
            calculationMetrics.CopyFrom(src.CalculationMetrics);
            FormFeatures features = new FormFeatures();
            features.CopyFrom(src.Features);

            this.Documentid = src.Documentid;
            this.PageCount = src.PageCount;
            this.HasCalculations = src.HasCalculations;
            this.Precision = src.Precision;
            this.TaxTablePage = src.TaxTablePage;
            this.CheckBoxArray = src.CheckBoxArray;
            this.Fields = fields;
            this.Thresholds = thresholds;
            this.ProfileClasses = profileClasses;
            this.ProfileClassFlags = profileClassFlags;
            this.CalculationMetrics = calculationMetrics;
            this.Features = features;
        }

        /// <summary>
        /// The entry itself is kept, not a copy; the profiler disposes its own item after adding,
        /// which releases nothing the entry holds.
        /// </summary>
        public void AddField(FieldEntry entry)
        {
            this.Fields.Add(entry);
        }

        public bool Contains(string name)
        {
            return this.Find(name) != null;
        }

        /// <summary>
        /// Case and surrounding whitespace are ignored, so "BOX1_1" and " box1_1" find box1_1. Any
        /// other character counts, so "box1_1." finds nothing. The first field of that name wins.
        /// </summary>
        public FieldEntry Find(string name)
        {
            if (name == null)
            {
                return null;
            }

            string key = name.Trim();
            return this.Fields.FirstOrDefault(f => string.Equals(f.Name.Trim(), key, StringComparison.OrdinalIgnoreCase));
        }

        public int FieldCount()
        {
            return this.Fields.Count;
        }

        public FieldEntry GetItem(int index)
        {
            return this.Fields[index];
        }

        /// <summary>
        /// ENTRY asks for the numeric entry fields, which are typed NUMERIC.
        /// </summary>
        public FieldEntry[] GetFields(FieldEntryType type)
        {
            FieldEntryType wanted = type == FieldEntryType.ENTRY ? FieldEntryType.NUMERIC : type;
            return this.Fields.Where(f => f.FieldType == wanted).ToArray();
        }

        public IEnumerable<string> GetCalculatedFieldNames()
        {
            return this.Fields.Where(f => f.CalculatedField).Select(f => f.Name).ToList();
        }

        /// <summary>
        /// The field attributes script text, UTF-8 without a byte order mark, positioned at the start.
        /// </summary>
        public MemoryStream GetFieldAttributesArray(bool javascriptVersion)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(FieldAttributes.GenerateFieldAttributesArray(this.Fields, javascriptVersion)));
        }

        /// <summary>
        /// Fields that neither the script nor the test data typed are taken as text.
        /// </summary>
        public void ProcessUnassignedFields()
        {
            foreach (FieldEntry field in this.Fields.Where(f => f.FieldType == FieldEntryType.UNKNOWN))
            {
                this.LoggerUtility?.LogDebug("ProfileData.ProcessUnassignedFields() - '{0}' UNKNOWN -> TEXT", field.Name);
                this.NotificationUtility?.NotifyDebug("ProfileData.ProcessUnassignedFields() - '{0}' UNKNOWN -> TEXT", field.Name);
                field.FieldType = FieldEntryType.TEXT;
            }
        }

        public void AddThreshold(ThresholdValue td)
        {
            this.Thresholds.Add(td);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion Public Methods

        #region Private Methods

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (FieldEntry field in this.Fields)
                {
                    field.Dispose();
                }
                this.Reset();
            }
        }

        private void Reset()
        {
            this.Documentid = string.Empty;
            this.PageCount = 0;
            this.HasCalculations = false;
            this.Precision = 0;
            this.TaxTablePage = 0;
            this.CheckBoxArray = string.Empty;
            this.Fields = new List<FieldEntry>();
            this.Thresholds = new List<ThresholdValue>();
            this.ProfileClasses = new List<string>();
            this.ProfileClassFlags = new FormProfileClasses();
            this.CalculationMetrics = new CalculationMetrics();
            this.Features = new FormFeatures();
        }

        private static FieldEntry CopyField(FieldEntry source)
        {
            DisplayInfo sd = source.DisplayInfo;
            return new FieldEntry
            {
                Name = source.Name,
                FieldType = source.FieldType,
                ActiveCheckbox = source.ActiveCheckbox,
                CalculatedField = source.CalculatedField,
                Data = source.Data,
                Required = source.Required,
                GroupCheckboxId = source.GroupCheckboxId,
                Regex = source.Regex,
                RegexMask = source.RegexMask,
                Description = source.Description,
                InstructionPageNumber = source.InstructionPageNumber,
                PrecisionInformation = new PrecisionInfo
                {
                    Precision = source.PrecisionInformation.Precision,
                    Width = source.PrecisionInformation.Width,
                    Type = source.PrecisionInformation.Type
                },
                DisplayInfo = new DisplayInfo
                {
                    Justification = sd.Justification,
                    InsertCommas = sd.InsertCommas,
                    NegativesInParenthesis = sd.NegativesInParenthesis,
                    Link = sd.Link,
                    VerticalAlignment = sd.VerticalAlignment,
                    MultiLine = sd.MultiLine,
                    Visible = sd.Visible,
                    Editable = sd.Editable,
                    FontInfo = new FontInfo
                    {
                        FontCase = sd.FontInfo.FontCase,
                        Size = sd.FontInfo.Size,
                        Style = sd.FontInfo.Style,
                        Name = sd.FontInfo.Name,
                        Locked = sd.FontInfo.Locked
                    },
                    BoundingBox = new BoundingBox
                    {
                        Top = sd.BoundingBox.Top,
                        Left = sd.BoundingBox.Left,
                        Right = sd.BoundingBox.Right,
                        Bottom = sd.BoundingBox.Bottom
                    }
                }
            };
        }

        #endregion Private Methods
    }
}
