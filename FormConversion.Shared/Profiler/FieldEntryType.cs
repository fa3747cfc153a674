namespace FormConversion.Shared.Profiler
{
    /// <summary>
    /// The names are written into the generated field attributes (fieldType:'TEXT').
    /// </summary>
    public enum FieldEntryType
    {
        /// <summary>
        /// A doc.xml text item not yet typed from the script or test data.
        /// </summary>
        UNKNOWN,
        TEXT,
        NUMERIC,
        /// <summary>
        /// No field carries this type: it names the numeric entry fields, so
        /// ProfileData.GetFields(ENTRY) returns the NUMERIC fields.
        /// </summary>
        ENTRY,
        ENTRY_TEXT_FIELD,
        CHECKBOX,
        GROUPED_CHECKBOX,
        HIDDEN_CHECKLOST_FIELD,
        CID,
        CODE39,
        INT2OF5,
        PDF417,
        QRCODE,
        PlaceHolder
    }
}
