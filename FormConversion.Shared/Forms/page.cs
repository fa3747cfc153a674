namespace FormConversion.Shared.Forms {
    using System.Xml.Serialization;

    /// <summary>
    /// The items of one page in document order; other elements are skipped.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class page {

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("cid", typeof(cid))]
        [System.Xml.Serialization.XmlElementAttribute("code39", typeof(code39))]
        [System.Xml.Serialization.XmlElementAttribute("int2of5", typeof(int2of5))]
        [System.Xml.Serialization.XmlElementAttribute("pdf417", typeof(pdf417))]
        [System.Xml.Serialization.XmlElementAttribute("qrcode", typeof(qrcode))]
        [System.Xml.Serialization.XmlElementAttribute("text", typeof(text))]
        public object[] Items;
    }
}
