namespace FormConversion.Shared.Random
{
    /// <summary>
    /// How RandomizerUtilities spreads its draws. Normal: every entry of a list, and every
    /// number in a range, is equally likely.
    /// </summary>
    public enum DistributionType
    {
        Normal
    }
}
