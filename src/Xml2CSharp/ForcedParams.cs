using System.Collections.Generic;
using System.Xml.Serialization;

namespace Xml2CSharp
{
    /// <summary>
    /// The Params children of a ForcedParams element, in document order.
    /// </summary>
    [XmlRoot(ElementName = "ForcedParams")]
    public class ForcedParams
    {
        [XmlElement(ElementName = "Params")]
        public List<Params> Params { get; set; }

        /// <summary>
        /// Gives every Params its Default value back.
        /// </summary>
        public void Reset_To_Default()
        {
            foreach (Params p in Params)
                p.Value = p.Default;
        }
    }
}
