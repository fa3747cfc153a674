/*
 * Every member is a plain read-write property, and the same entry is passed to packages, the
 * profiler, the script converter and the validator to name the form whose files they handle.
 */
namespace FormConversion.Shared.Contracts
{
    /// <summary>
    /// The record of one form file being converted.
    /// </summary>
    public interface IFormFileEntry
    {
        int Id_Number { get; set; }
        string DocId { get; set; }
        string Name { get; set; }
        int RevisionNumber { get; set; }
        int PageCount { get; set; }
        bool HasCalculations { get; set; }
        bool RbPresent { get; set; }
        bool XmlPresent { get; set; }
        string Complexity { get; set; }
        int TaxTablePage { get; set; }
        bool Dropout { get; set; }
        bool Calibrate { get; set; }
        string Watermark { get; set; }
    }
}
