namespace FormConversion.Shared.Forms {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum textNegatives_in_parenthesis {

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
