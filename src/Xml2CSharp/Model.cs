/*
 * Maps a Model XML element for XmlSerializer: a Name attribute plus its Modification child
 * elements, each read into one entry of the list, with no wrapper element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Xml2CSharp
{
    [XmlRoot(ElementName = "Model")]
    public class Model
    {
        private List<Modification> modificationField;

        private string nameField;

        [System.Xml.Serialization.XmlElementAttribute("Modification")]
        public List<Modification> Modification
        {
            get { return modificationField; }
            set { modificationField = value; }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name
        {
            get { return nameField; }
            set { nameField = value; }
        }
    }
}
