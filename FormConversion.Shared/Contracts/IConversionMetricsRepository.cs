/*
 * Stores and reloads conversion metrics per form file entry, and saves validation reports.
 */
using FormConversion.Shared.Conversion;
using FormConversion.Shared.Validation;

namespace FormConversion.Shared.Contracts
{
    public interface IConversionMetricsRepository
    {
        /// <summary>
        /// The entry identifies which form file the metrics belong to; ConversionMetricsLoad takes
        /// the same entry to read them back.
        /// </summary>
        int ConversionMetricsSave(IFormFileEntry entry, ConversionMetricsStatusInformation conversionMetrics);
        ConversionMetricsStatusInformation ConversionMetricsLoad(IFormFileEntry entry);
        void ValidationReportSave(ValidationMetrics vmetrics);
    }
}
