namespace FormConversion.Shared.Forms {
    using System.Xml.Serialization;

    /// <summary>
    /// A text field. An attribute left out takes its enum's first member: right, mixed, false,
    /// baseline, auto (editable, visable), false (multiline, negatives), disabled.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class text {

        /// <remarks/>
        public bbox bbox;

        /// <remarks/>
        public data data;

        /// <remarks/>
        public validation validation;

        /// <remarks/>
        public font font;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string @ref;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public textJustification justification;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public textCase @case;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public textInsert_commas insert_commas;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public textVertical_alignment vertical_alignment;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public textEditable editable;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public textVisable visable;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public textMultiline multiline;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public textNegatives_in_parenthesis negatives_in_parenthesis;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public textCheckbox checkbox;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string link;
    }
}
