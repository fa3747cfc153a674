/*
 * Plain mutable record for one converted form file: id number, form id, file name, date added,
 * content bytes and size, each a get/set property over a private field.
 */
using FormConversion.Shared.Contracts;
using System;

namespace FormConversion.Utility
{
    public class ConvertedEntry
    {
        private int identityNumber;
        private string formid;
        private string filename;
        private DateTime dateadded;
        private byte[] filecontent;
        private int filesize;

        public int Id_Number { get => identityNumber; set => identityNumber = value; }
        public string FormId { get => formid; set => formid = value; }
        public string FileName { get => filename; set => filename = value; }
        public DateTime DateAdded { get => dateadded; set => dateadded = value; }
        public byte[] FileContent { get => filecontent; set => filecontent = value; }
        /// <summary>
        /// Set apart from FileContent; nothing here ties it to the array length.
        /// </summary>
        public int FileSize { get => filesize; set => filesize = value; }
    }
}
