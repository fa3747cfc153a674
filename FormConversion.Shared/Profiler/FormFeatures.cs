/*
 * Holds a set of independent yes/no flags describing what a form contains, such as static and
 * dynamic barcode types, font and text handling, watermark and page rotation. Instances start with
 * every flag false and can be put back in that state with Clear. CopyFrom takes another instance's
 * values, so one object can be reused rather than replaced.
 */
using System;

namespace FormConversion.Shared.Profiler
{
    /// <summary>
    /// Marked serializable so that standard .NET serializers requiring this attribute accept it;
    /// all state lives in the auto-properties below.
    /// </summary>
    [Serializable]
    public class FormFeatures
    {
        public FormFeatures()
        {
            this.Reset();
        }

        public bool StaticCode39 { get; set; }
        public bool StaticInt2Of5 { get; set; }
        public bool StaticPdf417 { get; set; }
        public bool StaticQrCode { get; set; }

        public bool DynamicCode39 { get; set; }
        public bool DynamicInt2Of5 { get; set; }
        public bool DynamicPdf417 { get; set; }
        public bool DynamicQrCode { get; set; }

        public bool DropoutText { get; set; }
        public bool AbsolutePosition { get; set; }

        /// <summary>
        /// The AllFields and SomeFields pairs here and below are separate flags; nothing in this
        /// class keeps them mutually exclusive, so both can be true at once.
        /// </summary>
        public bool FixedFontsAllFields { get; set; }
        public bool FixedFontsSomeFields { get; set; }

        public bool EditableTextSomeFields { get; set; }
        public bool EditableTextAllFields { get; set; }

        public bool TypewriterText { get; set; }
        public bool Watermark { get; set; }

        public bool Ocr { get; set; }
        public bool Cid { get; set; }

        public bool CustomTestData { get; set; }
        public bool PageRotated { get; set; }

        /// <summary>
        /// Copies all twenty flags one by one, overwriting every value here. The source must not be
        /// null, because its first property read would throw. A newly added property must be listed
        /// here and in Reset, or it will be skipped.
        /// </summary>
        public void CopyFrom(FormFeatures source)
        {
            this.StaticCode39 = source.StaticCode39;
            this.StaticInt2Of5 = source.StaticInt2Of5;
            this.StaticPdf417 = source.StaticPdf417;
            this.StaticQrCode = source.StaticQrCode;

            this.DynamicCode39 = source.DynamicCode39;
            this.DynamicInt2Of5 = source.DynamicInt2Of5;
            this.DynamicPdf417 = source.DynamicPdf417;
            this.DynamicQrCode = source.DynamicQrCode;

            this.DropoutText = source.DropoutText;
            this.AbsolutePosition = source.AbsolutePosition;

            this.FixedFontsAllFields = source.FixedFontsAllFields;
            this.FixedFontsSomeFields = source.FixedFontsSomeFields;

            this.TypewriterText = source.TypewriterText;

            this.Ocr = source.Ocr;
            this.Cid = source.Cid;

            this.CustomTestData = source.CustomTestData;
            this.PageRotated = source.PageRotated;

            this.EditableTextSomeFields = source.EditableTextSomeFields;
            this.EditableTextAllFields = source.EditableTextAllFields;

            this.Watermark = source.Watermark;
        }

        /// <summary>
        /// Public entry to Reset, so callers can return a reused instance to the same all-false
        /// state that the constructor gives.
        /// </summary>
        public void Clear()
        {
            this.Reset();
        }

        private void Reset()
        {
            this.StaticCode39 = false;
            this.StaticInt2Of5 = false;
            this.StaticPdf417 = false;
            this.StaticQrCode = false;

            this.DynamicCode39 = false;
            this.DynamicInt2Of5 = false;
            this.DynamicPdf417 = false;
            this.DynamicQrCode = false;

            this.DropoutText = false;
            this.AbsolutePosition = false;

            this.FixedFontsAllFields = false;
            this.FixedFontsSomeFields = false;

            this.TypewriterText = false;

            this.Ocr = false;
            this.Cid = false;

            this.CustomTestData = false;
            this.PageRotated = false;

            this.EditableTextSomeFields = false;
            this.EditableTextAllFields = false;

            this.Watermark = false;
        }
    }
}
