/*
 * Delegate types for the events that report a conversion's status changes and its metrics changes.
 */
namespace FormConversion.Shared.Handlers
{
    public delegate void StatusChangeHandler(object sender, ConversionEventArgs e);
    public delegate void MetricsChangeHandler(object sender, ConversionMetricsArgs e);
}
