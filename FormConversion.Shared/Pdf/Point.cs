/*
 * A mutable pair of X and Y coordinates used by the line and rectangle types.
 */
namespace FormConversion.Shared.Pdf
{
    public class Point
    {
        public Point(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }
    }
}
