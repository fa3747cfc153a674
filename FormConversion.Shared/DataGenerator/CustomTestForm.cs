/*
 * Carries a form's number, its name and the raw bytes of its file as one record.
 */
namespace FormConversion.Shared.DataGenerator
{
    public class CustomTestForm
    {
        public int Id_Number { get; set; }
        public string Name { get; set; }
        public byte[] FileContent { get; set; }

        public CustomTestForm()
        { }
    }
}
