namespace FormConversion.Shared.Conversion
{
    /// <summary>
    /// The conversion metrics of one form, as the metrics repository stores them.
    /// </summary>
    public class ConversionMetricsStatusInformation
    {
    }
}
