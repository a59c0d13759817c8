using System.Collections.Generic;
using System.Xml.Serialization;

namespace Xml2CSharp
{
    /// <summary>
    /// A module setting. Its value is the one byte at Offset in the settings flash; each Option
    /// names one value of that byte.
    /// </summary>
    [XmlRoot(ElementName = "Param")]
    public class Param
    {
        [XmlAttribute(AttributeName = "Name")]
        public string Name { get; set; }
        [XmlAttribute(AttributeName = "Offset")]
        public int Offset { get; set; }
        [XmlElement(ElementName = "Option")]
        public List<Option> Option { get; set; }
    }
}
