namespace FormConversion.Shared.Profiler
{
    /// <summary>
    /// How a field's precision was given in the script: '%W.Pf' (McFormat) or '%Ni' (OrbiformFormat).
    /// </summary>
    public enum FieldEntryPrecisionType
    {
        None,
        McFormat,
        OrbiformFormat
    }
}
