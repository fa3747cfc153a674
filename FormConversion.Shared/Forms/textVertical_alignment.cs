namespace FormConversion.Shared.Forms {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum textVertical_alignment {

        /// <remarks/>
        baseline,

        /// <remarks/>
        bottom,
    }
}
