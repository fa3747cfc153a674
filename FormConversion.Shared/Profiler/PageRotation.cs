/*
 * The rotation of a page, in steps of ninety degrees from 0 to 270.
 */
namespace FormConversion.Shared.Profiler
{
    public enum PageRotation
    {
        Rotate0,
        Rotate90,
        Rotate180,
        Rotate270
    }
}
