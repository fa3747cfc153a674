namespace FormConversion.Shared.Forms {
    using System.Xml.Serialization;

    /// <summary>
    /// Position on the page; the profiler parses the values with the current culture.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class bbox {

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string top;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string left;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string bottom;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string right;
    }
}
