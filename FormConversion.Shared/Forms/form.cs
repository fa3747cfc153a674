namespace FormConversion.Shared.Forms {
    using System.Xml.Serialization;

    /// <summary>
    /// The root of doc.xml: the document id and its pages.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class form {

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("page")]
        public page[] page;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string @ref;
    }
}
