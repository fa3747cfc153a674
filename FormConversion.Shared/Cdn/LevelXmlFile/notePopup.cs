namespace FormConversion.Shared.Cdn.LevelXmlFile
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum notePopup
    {
        
        /// <remarks/>
        @true,
        
        /// <remarks/>
        @false,
    }
}
