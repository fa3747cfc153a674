namespace FormConversion.Shared.Forms {
    using System.Xml.Serialization;

    /// <summary>
    /// The font name is the element text; locked and style left out are false and regular.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class font {

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public fontLocked locked;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string size;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public fontStyle style;

        /// <remarks/>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string[] Text;
    }
}
