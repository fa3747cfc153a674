namespace FormConversion.Shared.Cdn.LevelXmlFile {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class type {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("C", typeof(C))]
        [System.Xml.Serialization.XmlElementAttribute("F", typeof(F))]
        [System.Xml.Serialization.XmlElementAttribute("I", typeof(I))]
        [System.Xml.Serialization.XmlElementAttribute("P", typeof(P))]
        [System.Xml.Serialization.XmlElementAttribute("S", typeof(S))]
        [System.Xml.Serialization.XmlElementAttribute("T", typeof(T))]
        [System.Xml.Serialization.XmlElementAttribute("Y", typeof(Y))]
        public object[] Items;
    }
}
