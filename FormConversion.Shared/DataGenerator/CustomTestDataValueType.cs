namespace FormConversion.Shared.DataGenerator
{
    /// <summary>
    /// The kind of a test value. DefaultValue (a field's profiled value, used when the test data
    /// does not name the field) comes first, so it is the default: a test-data line whose type
    /// letter is neither I nor O gets it.
    /// </summary>
    public enum CustomTestDataValueType
    {
        DefaultValue,
        Input,
        Output,
        Radio
    }
}
