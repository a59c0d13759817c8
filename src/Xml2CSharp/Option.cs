using System.Xml.Serialization;

namespace Xml2CSharp
{
    /// <summary>
    /// One value a Param can take: its name, the byte that stands for it in the settings flash,
    /// and whether it is the factory default.
    /// </summary>
    [XmlRoot(ElementName = "Option")]
    public class Option
    {
        [XmlAttribute(AttributeName = "Name")]
        public string Name { get; set; }
        [XmlAttribute(AttributeName = "Value")]
        public uint Value { get; set; }
        [XmlAttribute(AttributeName = "Default")]
        public bool Default { get; set; }
    }
}
