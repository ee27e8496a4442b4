using System.Xml.Serialization;

namespace EepromConfigAta5702
{
    /// <summary>
    /// Root of the EEPROM configuration file; its children are kept in document order and told
    /// apart by their runtime type.
    /// </summary>
    public class config
    {
        [XmlElement("product", typeof(configProduct))]
        [XmlElement("eeprom", typeof(configEeprom))]
        [XmlElement("gui", typeof(configGui))]
        public object[] Items { get; set; }
    }

    /// <summary>
    /// Chip and crystal the configuration is made for; xto is the crystal frequency in MHz with a
    /// decimal point.
    /// </summary>
    public class configProduct
    {
        [XmlAttribute] public string platform { get; set; }
        [XmlAttribute] public string name { get; set; }
        [XmlAttribute] public string version { get; set; }
        [XmlAttribute] public string xto { get; set; }
    }

    public class configEeprom
    {
        [XmlElement("variable")] public variable[] variable { get; set; }
        [XmlElement("key")] public configEepromKey[] key { get; set; }
        [XmlElement("rfService")] public configEepromRfService[] rfService { get; set; }
    }

    public class configEepromKey
    {
        [XmlAttribute] public string name { get; set; }
        [XmlElement("variable")] public variable[] variable { get; set; }
    }

    public class configEepromRfService
    {
        [XmlAttribute] public string name { get; set; }
        [XmlElement("variable")] public variable[] variable { get; set; }
    }

    public class configGui
    {
        [XmlAttribute] public string version { get; set; }
        [XmlElement("revision")] public configGuiRevision[] revision { get; set; }
    }

    public class configGuiRevision
    {
        [XmlAttribute] public string date { get; set; }
        [XmlText] public string Value { get; set; }
    }

    public class variable
    {
        [XmlAttribute] public string name { get; set; }
        [XmlElement("setting")] public setting[] setting { get; set; }
        [XmlElement("channel")] public variableChannel[] channel { get; set; }
    }

    public class variableChannel
    {
        [XmlAttribute] public string name { get; set; }
        [XmlElement("setting")] public setting[] setting { get; set; }
    }

    /// <summary>
    /// One EEPROM entry: size bytes from address on, the text holding them as hex bytes, low byte
    /// first.
    /// </summary>
    public class setting
    {
        [XmlAttribute] public string name { get; set; }
        [XmlAttribute] public string address { get; set; }
        [XmlAttribute] public string type { get; set; }
        [XmlAttribute] public string size { get; set; }
        [XmlText] public string Value { get; set; }
    }
}
