namespace FormConversion.Shared.Forms {
    using System.Xml.Serialization;

    /// <summary>
    /// The profiler reads a checkbox as enabled and the converter as ON, so ON is the same value;
    /// doc.xml may write either.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum textCheckbox {

        /// <remarks/>
        disabled,

        /// <remarks/>
        enabled,

        /// <remarks/>
        ON = enabled,
    }
}
