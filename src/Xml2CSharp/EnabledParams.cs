using System.Xml.Serialization;

namespace Xml2CSharp
{
    /// <summary>
    /// Maps an adapter's EnabledParams element; nothing reads its content.
    /// </summary>
    [XmlRoot(ElementName = "EnabledParams")]
    public class EnabledParams
    {
    }
}
