/*
 * Maps an Adapter XML element for XmlSerializer. ID, FW and Testing are read as attribute strings
 * with no parsing, each Info child element becomes one list entry, and ForcedParams and
 * EnabledParams are single child elements.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Xml2CSharp
{
    [XmlRoot(ElementName = "Adapter")]
    public class Adapter
    {
        private List<Info> infoField;

        private string iDField;

        private string fWField;

        private ForcedParams forcedParamsField;

        private EnabledParams enabledParamsField;

        private string testingField;

        /// <summary>
        /// With XmlElement on a list, the Info elements sit directly under Adapter with no wrapper
        /// element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Info")]
        public List<Info> Info
        {
            get { return infoField; }
            set { infoField = value; }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ID
        {
            get { return iDField; }
            set { iDField = value; }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string FW
        {
            get { return fWField; }
            set { fWField = value; }
        }

        /// <summary>
        /// Left null when the element is absent from the XML.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("ForcedParams")]
        public ForcedParams ForcedParams
        {
            get { return forcedParamsField; }
            set { forcedParamsField = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute("EnabledParams")]
        public EnabledParams EnabledParams
        {
            get { return enabledParamsField; }
            set { enabledParamsField = value; }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Testing
        {
            get { return testingField; }
            set { testingField = value; }
        }
    }
}
