using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Xml2CSharp
{
    /// <summary>
    /// A group of module settings (ParamName is the group's title), or one additional setting
    /// of the wizard, whose kind is iType and whose value is Value.
    /// </summary>
    [XmlRoot(ElementName = "Params")]
    public class Params
    {
        public enum Types
        {
            INTEGER,
            FLOAT,
            BOOLEAN,
            PARAMS_LIST,
            PARAMS_LIST_BOOLEAN
        }

        [XmlElement(ElementName = "Param", Type = typeof(Param))]
        [XmlElement(ElementName = "ForcedParam", Type = typeof(ForcedParam))]
        public List<Param> Param { get; set; }
        [XmlAttribute(AttributeName = "ParamName")]
        public string ParamName { get; set; }
        [XmlAttribute(AttributeName = "iType")]
        public int iType { get; set; }
        [XmlAttribute(AttributeName = "xMin")]
        public float xMin { get; set; }
        [XmlAttribute(AttributeName = "xMax")]
        public float xMax { get; set; }
        [XmlAttribute(AttributeName = "dxMax")]
        public float dxMax { get; set; }
        [XmlAttribute(AttributeName = "max")]
        public int max { get; set; }
        [XmlAttribute(AttributeName = "offset")]
        public int offset { get; set; }
        [XmlAttribute(AttributeName = "base")]
        public int @base { get; set; }
        [XmlAttribute(AttributeName = "digit")]
        public string digit { get; set; }
        [XmlAttribute(AttributeName = "Value")]
        public float Value { get; set; }
        [XmlAttribute(AttributeName = "Default")]
        public float Default { get; set; }
        /// <summary>
        /// The wizard's control that shows this setting, if it is a radio button or a combo box.
        /// </summary>
        [XmlIgnore]
        public RadioButton RadioButton { get; set; }
        [XmlIgnore]
        public ComboBox ComboBoxValue { get; set; }
    }
}
