namespace FormConversion.Shared.Forms {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum fontLocked {

        /// <remarks/>
        @false,

        /// <remarks/>
        auto,

        /// <remarks/>
        @true,
    }
}
