using System;

namespace FormConversion.Shared.Pdf
{
    /// <summary>
    /// Axis-aligned box whose constructor takes its sides in the order bottom, right, top, left.
    /// </summary>
    public class HorizontalRectangle
    {
        public HorizontalRectangle(double bottom, double right, double top, double left)
        {
            Top = top;
            Bottom = bottom;
            Left = left;
            Right = right;
        }

        public double Top { get; set; }

        public double Bottom { get; set; }

        public double Left { get; set; }

        public double Right { get; set; }

        /// <summary>
        /// Uses the absolute width, so the X value is only the true midpoint when Left is less than
        /// Right.
        /// </summary>
        public Point GetBottomMidpoint()
        {
            var adjustedWidth = Math.Abs(Right - Left);

            return new Point(Left + (adjustedWidth / 2), Bottom);
        }

        /// <summary>
        /// This function aligns the rectangle bottom to horizontal line if the line
        /// is not vertical and the distance between line and the bottom midpoint of
        /// the rectangle is within the tolerance.
        /// </summary>
        public bool AlignBottom(HorizontalLine line, double lineWidth, double tolerance)
        {
            // Returns True if the rectangle Top and Bottom coordinates were aligned
            // otherwise returns False.
            var alignedStatus = false;

            // A line whose ends lie less than half a unit apart in X is treated as vertical and
            // never aligns the box.
            if (VerticalLine(line)) { return alignedStatus; }

            if (IsWithinTolerancetoBottomMidpoint(line, tolerance)) {
                // Both branches move Top by the same signed offset as Bottom, plus lineWidth, so
                // the height grows by only lineWidth minus one. Example: Bottom 100, Top 120, line
                // at 98, lineWidth 2 gives Top 120 and Bottom 101.
                if (line.Bottom <= Bottom) {
                    Top = Top - (Bottom - line.Bottom) + lineWidth;
                    Bottom = line.Bottom + lineWidth + 1;
                }
                else {
                    Top = Top + (line.Bottom - Bottom) + lineWidth;
                    Bottom = line.Bottom + lineWidth + 1;
                }

                alignedStatus = true;
            }

            return alignedStatus;
        }

        public bool IsWithinTolerancetoBottomMidpoint(HorizontalLine line, double tolerance)
        {
            var status = false;

            // Based on distance check, if within tolerances
            if (FindDistanceToLine(GetBottomMidpoint(), line) <= tolerance) {
                status = true;
            }

            return status;
        }

        /// <summary>
        /// Distance from pt to the segment, taken as flat at line.Bottom; the segment's slope is
        /// ignored.
        /// </summary>
        public double FindDistanceToLine(Point pt, HorizontalLine line)
        {
            double doubleTolerance = 0.0000000001;

            // P1 = Line.Left
            // P2 = Line.Right
            var dx = line.Right.X - line.Left.X;
            var dy = line.Right.Y - line.Left.Y;

            // Both ends coincide within 1e-10, so the line is a point and the plain point distance
            // is returned.
            if (Math.Abs(dx) < doubleTolerance && Math.Abs(dy) < doubleTolerance) {
                // It's a point not a line segment.
                dx = pt.X - line.Left.X;
                dy = pt.Y - line.Left.Y;

                return Math.Sqrt(dx * dx + dy * dy);
            }

            // Forcing dy to 1 keeps the divisor above zero; t is then the projection onto a
            // segment flattened to line.Bottom.
            dy = 1;

            // Calculate the t that minimizes the distance.
            var t = ((pt.X - line.Left.X) * dx + (pt.Y - line.Bottom) * dy) / (dx * dx + dy * dy);

            // t outside 0..1 means the nearest position is an end of the segment, so measure to
            // that end at height Bottom.
            if (t < 0) {
                //  Beyond the 'P1' end of the segment
                dx = pt.X - line.Left.X;
                dy = pt.Y - line.Bottom;
            }
            else if (t > 1) {
                //  Beyond the 'P2' end of the segment
                dx = pt.X - line.Right.X;
                dy = pt.Y - line.Bottom;
            }
            else {
                var closest = new Point(line.Left.X + t * dx, line.Bottom);
                dx = pt.X - closest.X;
                dy = pt.Y - closest.Y;
            }

            return Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// True only when the boxes overlap or touch and their widths and heights each differ by no
        /// more than tolerance; a null rect gives false.
        /// </summary>
        public bool Intersect(HorizontalRectangle rect, double tolerance)
        {
            var status = true;

            if (rect != null) {
                if (Left > rect.Right || rect.Left > Right) {
                    status = false;
                }

                if (Top < rect.Bottom || rect.Top < Bottom) {
                    status = false;
                }

                var width = Math.Abs(Math.Abs(rect.Right - rect.Left) - Math.Abs(Right - Left));
                var height = Math.Abs(Math.Abs(rect.Bottom - rect.Top) - Math.Abs(Bottom - Top));

                if (width > tolerance || height > tolerance) {
                    status = false;
                }
            }
            else {
                status = false;
            }

            return status;
        }

        private bool VerticalLine(HorizontalLine line)
        {
            // If the same X points, then the width is 0
            if (Math.Abs(line.Left.X - line.Right.X) < 0.5) { return true; }

            return false;
        }
    }
}
