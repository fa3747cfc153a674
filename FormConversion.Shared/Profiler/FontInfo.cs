/*
 * Serializable holder for one font's settings, with size starting at 0 and the lock flag cleared.
 */
namespace FormConversion.Shared.Profiler
{
    using System;

    [Serializable]
    public class FontInfo
    {
        #region Properties Region
        public string FontCase { get; set; }

        public int Size { get; set; } = 0;

        public string Style { get; set; }

        public string Name { get; set; }

        public bool Locked { get; set; } = false;
        #endregion
    }
}
