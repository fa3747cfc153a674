namespace FormConversion.Shared.Cdn.LevelXmlFile {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class level {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("C", typeof(C), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("F", typeof(F), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("I", typeof(I), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("P", typeof(P), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("S", typeof(S), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("T", typeof(T), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Y", typeof(Y), IsNullable=false)]
        public object[] type;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("category")]
        public category[] category;
    }
}
