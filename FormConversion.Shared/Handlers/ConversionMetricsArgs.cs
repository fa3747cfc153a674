using System;

namespace FormConversion.Shared.Handlers
{
    /// <summary>
    /// Progress counts for one conversion run; the constructor takes them as total, processed,
    /// passed, failed.
    /// </summary>
    public class ConversionMetricsArgs : EventArgs
    {
        /// <summary>
        /// Number of forms being processed.
        /// </summary>
        public int TotalForms { get; }

        /// <summary>
        /// Number of forms processed.
        /// </summary>
        public int ProcessedForms { get; }

        /// <summary>
        /// Number of forms that passed processing.
        /// </summary>
        public int PassedForms { get; }

        /// <summary>
        /// Number of forms that failed processing.
        /// </summary>
        public int FailedForms { get; }

        /// <summary>
        /// Values are stored as given; no relation between processed, passed and failed is checked.
        /// </summary>
        public ConversionMetricsArgs(int total, int processed, int passed, int failed)
        {
            FailedForms = failed;
            PassedForms = passed;
            ProcessedForms = processed;
            TotalForms = total;
        }
    }
}
