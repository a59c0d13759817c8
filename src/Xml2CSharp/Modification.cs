/*
 * Maps a Modification XML element for XmlSerializer, nested under Model. Its Adapter children fill
 * the Adapter list in document order, and Name, ID, KitID and Default are attributes kept as
 * strings.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Xml2CSharp
{
    /// <summary>
    /// XmlRoot only names the element when Modification is the document root. Nested under Model,
    /// the name comes from Model's XmlElement attribute.
    /// </summary>
    [XmlRoot(ElementName = "Modification")]
    public class Modification
    {
        private List<Adapter> adapterField;

        private string nameField;

        private string iDField;

        private string kitIDField;

        private string defaultField;

        [System.Xml.Serialization.XmlElementAttribute("Adapter")]
        public List<Adapter> Adapter
        {
            get { return adapterField; }
            set { adapterField = value; }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name
        {
            get { return nameField; }
            set { nameField = value; }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ID
        {
            get { return iDField; }
            set { iDField = value; }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string KitID
        {
            get { return kitIDField; }
            set { kitIDField = value; }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Default
        {
            get { return defaultField; }
            set { defaultField = value; }
        }
    }
}
