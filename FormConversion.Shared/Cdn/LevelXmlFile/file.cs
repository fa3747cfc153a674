namespace FormConversion.Shared.Cdn.LevelXmlFile {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class @file {

        /// <remarks/>
        public note note;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string watermark;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string date;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string start_date;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string end_date;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public fileDoc_type doc_type;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string file_name;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string id;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string companion;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public fileCalibrate calibrate;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public fileDropout dropout;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string number;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string type;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string tax_year;

        public @file() {
            this.calibrate = fileCalibrate.@false;
            this.dropout = fileDropout.@false;
        }
    }
}
