/*
 * A line segment between two points, stored so that Left holds the smaller X and Y and Right the
 * larger. Bottom and Top then read the lower and upper Y.
 */
namespace FormConversion.Shared.Pdf
{
    public class HorizontalLine
    {
        public HorizontalLine(Point left, Point right)
        {
            // X and Y are sorted separately, so (5,1) to (2,4) becomes Left (2,1) and Right (5,4),
            // which turns a falling segment into a rising one.
            Left = new Point(left.X < right.X ? left.X : right.X, left.Y < right.Y ? left.Y : right.Y);
            Right = new Point(left.X > right.X ? left.X : right.X, left.Y > right.Y ? left.Y : right.Y);
        }

        public Point Left { get; set; }

        public Point Right { get; set; }

        public double Bottom
        {
            get {
                if (Right.Y < Left.Y)
                    return Right.Y;

                return Left.Y;
            }
        }

        public double Top
        {
            get {
                if (Right.Y > Left.Y)
                    return Right.Y;

                return Left.Y;
            }
        }
    }
}
