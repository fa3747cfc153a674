namespace FormConversion.Shared.Cdn.LevelXmlFile {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class category {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("category", typeof(category))]
        [System.Xml.Serialization.XmlElementAttribute("file", typeof(@file))]
        [System.Xml.Serialization.XmlElementAttribute("group", typeof(group))]
        public object[] Items;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("")]
        public string abbrev;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(categoryExpand.@false)]
        public categoryExpand expand;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("Federal")]
        public string name;
        
        public category() {
            this.abbrev = "";
            this.expand = categoryExpand.@false;
            this.name = "Federal";
        }
    }
}
