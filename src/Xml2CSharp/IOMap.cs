/*
 * Maps the IOMap XML element to three string properties read from its attributes; XmlSerializer
 * leaves a missing attribute null.
 */
using System.Xml.Serialization;

namespace Xml2CSharp
{
    [XmlRoot(ElementName = "IOMap")]
    public class IOMap
    {

        [XmlAttribute(AttributeName = "DeviceOMappingData")]
        public string DeviceOMappingData { get; set; }
        [XmlAttribute(AttributeName = "DeviceOMappingData_Default")]
        public string DeviceOMappingData_Default { get; set; }
        [XmlAttribute(AttributeName = "FreeOutputs")]
        public string FreeOutputs { get; set; }
    }
}
