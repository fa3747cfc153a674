namespace FormConversion.Shared.Cdn.CatalogXmlFile {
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string yos;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string location;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string content;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string sql_server;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string sql_database;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string local;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(levelDefault.@false)]
        public levelDefault @default;

        public level() {
            this.@default = levelDefault.@false;
        }
        
        public string Year {
            get { return yos; }
            set { yos = value; }
        }
        
        public string Name {
            get { return name; }
            set { name = value; }
        }

        public string Location {
            get { return location; }
            set { location = value; }
        }

        public string Content {
            get { return content; }
            set { content = value; }
        }
    }
}
