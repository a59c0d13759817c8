/*
 * Maps the ImmoControl XML element to three child objects, SupportList, Adapters and
 * AdditionalSettings, each read from the element of the same name.
 */
using System.Xml.Serialization;

namespace Xml2CSharp
{
    [XmlRoot(ElementName = "ImmoControl")]
    public class ImmoControl
    {
        [XmlElement(ElementName = "SupportList")]
        public SupportList SupportList { get; set; }
        [XmlElement(ElementName = "Adapters")]
        public Adapters Adapters { get; set; }
        [XmlElement(ElementName = "AdditionalSettings")]
        public AdditionalSettings AdditionalSettings { get; set; }
    }
}
