/*
 * Maps the AdditionalSettings XML element for XmlSerializer: two firmware attributes as strings
 * plus the IOMap and ForcedParams child elements, which stay null when absent.
 */
using System.Xml.Serialization;

namespace Xml2CSharp
{
    [XmlRoot(ElementName = "AdditionalSettings")]
    public class AdditionalSettings
    {
        [XmlAttribute(AttributeName = "FullFWVersion")]
        public string FullFWVersion { get; set; }
        [XmlAttribute(AttributeName = "FWID")]
        public string FWID { get; set; }
        [XmlElement(ElementName = "IOMap")]
        public IOMap IOMap { get; set; }
        [XmlElement(ElementName = "ForcedParams")]
        public ForcedParams ForcedParams { get; set; }
    }
}
