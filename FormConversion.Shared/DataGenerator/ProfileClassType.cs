namespace FormConversion.Shared.DataGenerator
{
    /// <summary>
    /// The profile classes test data can be generated for. Unknown, the default, marks a class
    /// name that is none of these.
    /// </summary>
    public enum ProfileClassType
    {
        Unknown,
        Individual,
        Preparer,
        Entity,
        Fiduciary,
        Fcc,
        Ixvenor
    }
}
