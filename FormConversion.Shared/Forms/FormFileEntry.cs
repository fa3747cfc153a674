/*
 * Holds the form record's values in automatic properties with no checks. A new instance has zero
 * numbers, false flags and null strings until a caller sets them, so any reader must allow for
 * unset fields.
 */
using FormConversion.Shared.Contracts;

namespace FormConversion.Shared.Forms
{
    public class FormFileEntry : IFormFileEntry
    {
        public int Id_Number { get; set; }
        public string DocId { get; set; }
        public string Name { get; set; }
        public int RevisionNumber { get; set; }
        public int PageCount { get; set; }
        public bool HasCalculations { get; set; }
        public bool RbPresent { get; set; }
        public bool XmlPresent { get; set; }
        public string Complexity { get; set; }
        public int TaxTablePage { get; set; }
        public bool Dropout { get; set; }
        public bool Calibrate { get; set; }
        public string Watermark { get; set; }
    }
}
