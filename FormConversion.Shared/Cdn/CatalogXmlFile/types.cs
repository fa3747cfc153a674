namespace FormConversion.Shared.Cdn.CatalogXmlFile
{
    // The level types of a catalog, each an empty element in the file.
    public class C { }
    public class F { }
    public class I { }
    public class P { }
    public class S { }
    public class T { }
    public class Y { }

    /// <summary>
    /// A category of a catalog level.
    /// </summary>
    public class category
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name;
    }
}
