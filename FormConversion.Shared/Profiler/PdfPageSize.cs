/*
 * Holds a page's height and width as doubles, together with its PageRotation value.
 */
namespace FormConversion.Shared.Profiler
{
    public class PdfPageSize
    {
        public PdfPageSize()
        {
        }

        public double Height { get; set; }

        public double Width { get; set; }
        
        public PageRotation Rotation { get; set; }
    }
}
