/*
 * Maps an Info XML element for XmlSerializer. Its Mode, Name and Data attributes are kept as raw
 * strings, and a missing attribute leaves its property null.
 */
using System.Xml.Serialization;

namespace Xml2CSharp
{
    [XmlRoot(ElementName = "Info")]
    public class Info
    {
        private string modeField;

        private string nameField;

        private string dataField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Mode
        {
            get { return modeField; }
            set { modeField = value; }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name
        {
            get { return nameField; }
            set { nameField = value; }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Data
        {
            get { return dataField; }
            set { dataField = value; }
        }
    }
}
