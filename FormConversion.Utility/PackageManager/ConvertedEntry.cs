/*
 * Plain record of one converted form file: identifiers, name, time added, raw bytes and size.
 */
using System;

namespace FormConversion.Utility.PackageManager
{
    public class ConvertedEntry
    {
        public int Id_Number { get; set; }
        public string FormId { get; set; }
        public string FileName { get; set; }
        public DateTime DateAdded { get; set; }
        public byte[] FileContent { get; set; }
        /// <summary>
        /// Set on its own; nothing here ties it to the length of FileContent.
        /// </summary>
        public int FileSize { get; set; }
    }
}
