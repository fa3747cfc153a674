namespace FormConversion.Shared.Forms {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum textVisable {

        /// <remarks/>
        auto,

        /// <remarks/>
        @true,

        /// <remarks/>
        @false,
    }
}
