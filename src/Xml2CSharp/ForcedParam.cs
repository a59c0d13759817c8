using System.Xml.Serialization;

namespace Xml2CSharp
{
    /// <summary>
    /// A Param that an adapter forces: its single Option is the value the module must hold.
    /// </summary>
    [XmlRoot(ElementName = "ForcedParam")]
    public class ForcedParam : Param
    {
    }
}
