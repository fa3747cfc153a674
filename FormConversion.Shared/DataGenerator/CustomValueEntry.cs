/*
 * One parsed entry line: whether it is an input or output, the field name it targets and the value
 * text.
 */
namespace FormConversion.Shared.DataGenerator
{
    public class CustomValueEntry
    {
        public CustomTestDataValueType FieldType { get; set; }

        public string FieldName { get; set; } = string.Empty;

        public string FieldValue { get; set; } = string.Empty;
    }
}
