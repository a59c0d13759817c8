using System.Collections.Generic;
using System.Xml.Serialization;

namespace Xml2CSharp
{
    /// <summary>
    /// The full adapter entries that a Modification's Adapter refers to by ID, and the modes
    /// that an adapter's FW names.
    /// </summary>
    [XmlRoot(ElementName = "Adapters")]
    public class Adapters
    {
        [XmlElement(ElementName = "Adapter")]
        public List<Adapter> Adapter { get; set; }
        [XmlElement(ElementName = "Mode")]
        public List<Mode> Mode { get; set; }
    }
}
