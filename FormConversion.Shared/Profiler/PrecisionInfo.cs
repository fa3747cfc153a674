/*
 * Holds a field's numeric precision and width as strings, plus a precision type; the constructor
 * sets both strings empty and the type to None, so nothing starts null.
 */
using System;

namespace FormConversion.Shared.Profiler
{
    [Serializable]
    public class PrecisionInfo:IDisposable
    {
        public PrecisionInfo()
        {
            Precision = String.Empty;
            Width = String.Empty;
            Type = FieldEntryPrecisionType.None;
        }

        public string Precision { get; set; }
        public string Width { get; set; }
        public FieldEntryPrecisionType Type { get; set; }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        private void Dispose(bool disposing)
        {
        }
    }
}
