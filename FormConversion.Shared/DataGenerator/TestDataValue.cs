using System;

namespace FormConversion.Shared.DataGenerator
{
    /// <summary>
    /// One named value of a generated test data set.
    /// </summary>
    [Serializable]
    public class TestDataValue
    {
        public string Name { get; set; } = string.Empty;

        public string Value { get; set; } = string.Empty;

        public TestDataValue()
        { }
    }
}
