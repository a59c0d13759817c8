using System.Collections.Generic;
using System.Xml.Serialization;

namespace Xml2CSharp
{
    /// <summary>
    /// A car manufacturer; ID is the manufacturer byte of a module's firmware ID.
    /// </summary>
    [XmlRoot(ElementName = "Manufacturier")]
    public class Manufacturier
    {
        [XmlAttribute(AttributeName = "Name")]
        public string Name { get; set; }
        [XmlAttribute(AttributeName = "ID")]
        public string ID { get; set; }
        [XmlElement(ElementName = "Model")]
        public List<Model> Model { get; set; }
    }
}
