namespace FormConversion.Shared.Forms {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum fontStyle {

        /// <remarks/>
        regular,

        /// <remarks/>
        bold,

        /// <remarks/>
        bolditalic,

        /// <remarks/>
        italic,
    }
}
