/*
 * Holds the four float edges of a serializable rectangle: top, left, right and bottom.
 */
using System;

namespace FormConversion.Shared.Profiler
{
    [System.Serializable]
    public class BoundingBox
    {
        public BoundingBox()
        {
        }

        public float Top { get; set; }

        public float Left { get; set; }

        public float Right { get; set; }

        public float Bottom { get; set; }
    }
}
