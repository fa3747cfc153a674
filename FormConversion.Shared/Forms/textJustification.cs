namespace FormConversion.Shared.Forms {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum textJustification {

        /// <remarks/>
        right,

        /// <remarks/>
        decimalNumber,

        /// <remarks/>
        decimalNumberNoPoint,

        /// <remarks/>
        decimalJustification,

        /// <remarks/>
        decimalNoPointJustification,
    }
}
