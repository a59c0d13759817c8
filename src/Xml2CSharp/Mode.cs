using System.Collections.Generic;
using System.Xml.Serialization;

namespace Xml2CSharp
{
    /// <summary>
    /// A module mode: the settings groups that a module holds when an adapter whose FW equals
    /// ID is used.
    /// </summary>
    [XmlRoot(ElementName = "Mode")]
    public class Mode
    {
        [XmlAttribute(AttributeName = "ID")]
        public string ID { get; set; }
        [XmlAttribute(AttributeName = "Name")]
        public string Name { get; set; }
        [XmlElement(ElementName = "Params")]
        public List<Params> Params { get; set; }
    }
}
