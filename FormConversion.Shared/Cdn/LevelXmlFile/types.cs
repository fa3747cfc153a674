namespace FormConversion.Shared.Cdn.LevelXmlFile
{
    // The level types of a level file, each an empty element in the file.
    public class C { }
    public class F { }
    public class I { }
    public class P { }
    public class S { }
    public class T { }
    public class Y { }

    /// <summary>
    /// A group of files within a category.
    /// </summary>
    public class group
    {
        [System.Xml.Serialization.XmlElementAttribute("file")]
        public @file[] @file;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name;
    }

    /// <summary>
    /// A note attached to a file.
    /// </summary>
    public class note
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public notePopup popup;

        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value;
    }
}
