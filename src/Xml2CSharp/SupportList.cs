/*
 * The root of the car support list: its manufacturers, each with its models.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Xml2CSharp
{
    [XmlRoot(ElementName = "SupportList")]
    public class SupportList
    {
        [XmlElement(ElementName = "Manufacturier")]
        public List<Manufacturier> Manufacturier { get; set; }
    }
}
