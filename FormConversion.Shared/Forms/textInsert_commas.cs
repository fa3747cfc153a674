namespace FormConversion.Shared.Forms {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum textInsert_commas {

        /// <remarks/>
        @false,

        /// <remarks/>
        auto,

        /// <remarks/>
        falsee,

        /// <remarks/>
        truee,
    }
}
