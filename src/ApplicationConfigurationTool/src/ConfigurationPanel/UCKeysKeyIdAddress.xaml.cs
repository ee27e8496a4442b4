/*
 * Lets the user edit where the key-id byte sits in EEPROM and what that byte holds, through two
 * hex-text properties bound to the XAML. Both properties read from and write straight into the
 * shared ATA5702 EEPROM settings, so the getters always show the stored state. The address is
 * stored as a high and a low byte setting, and a new address also moves the key-id variable
 * itself. Validation runs through IDataErrorInfo; it parses the last entered text again and writes
 * its findings to the log panel as well.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;

using ApplicationConfigurationTool.src.LogPanel;

namespace ApplicationConfigurationTool.src.ConfigurationPanel
{
    /// <summary>
    /// Interaktionslogik für UCKeysKeyIdAddress.xaml
    /// </summary>
    public partial class UCKeysKeyIdAddress : UserControl
    {
        private UCKeysKeyIdAddressData _data;
        
        public UCKeysKeyIdAddress(ATA5702 config, UCLogPanel logPanel)
        {
            // The data object is created before InitializeComponent, so the bindings have their
            // source as soon as the layout is built.
            _data = new UCKeysKeyIdAddressData(config, logPanel);
            InitializeComponent();
            DataContext = _data;
        }
   }

    public class UCKeysKeyIdAddressData : ATA5702INotifyPropertyChanged, IDataErrorInfo
    {
        public UCKeysKeyIdAddressData(ATA5702 config, UCLogPanel logPanel)
            : base(config, logPanel)
        { }

        private string _address;
        public string address
        {
            get
            {
                // The address is assembled from two hex byte settings: for example, a high byte
                // "0x07" and a low byte "0xFF" give 0x07FF, which is shown as "0x07FF".
                UInt16 eepAddress = 0;
                eepAddress |= System.Convert.ToUInt16(_ata5702.getEepromVariableSettingByName("g_sCustomerEEPromSection.eepKeyIdSelVarAdr_h"), 16);
                eepAddress <<= 8;
                eepAddress |= System.Convert.ToUInt16(_ata5702.getEepromVariableSettingByName("g_sCustomerEEPromSection.eepKeyIdSelVarAdr_l"), 16);
                _address = string.Format("0x{0:X04}", eepAddress);
                return _address;
            }
            set
            {
                if (_address != value)
                {
                    _address = value;
                    try
                    {
                        // Text that is not hex, or that is larger than 0xFFFF, throws here; the
                        // catch logs it, while the raw text stays in _address for validation.
                        int num = System.Convert.ToUInt16(value, 16);
                        // On a little-endian machine, index 0 holds the low byte; for example,
                        // 0x0123 is split into the low byte "0x23" and the high byte "0x01".
                        byte[] lowhigh = BitConverter.GetBytes(num);
                        _ata5702.setEepromVariableSettingByName("g_sCustomerEEPromSection.eepKeyIdSelVarAdr_l", string.Format("0x{0:X02}", lowhigh[0]));
                        _ata5702.setEepromVariableSettingByName("g_sCustomerEEPromSection.eepKeyIdSelVarAdr_h", string.Format("0x{0:X02}", lowhigh[1]));
                        // The key-id variable's own stored address is moved as well, so the
                        // address dictionary used in validation sees it at its new place.
                        _ata5702.setEepromVariableSettingAddressByName("g_bKeyId.eepKeyId", num);
                        OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("address"));
                    }
                    catch
                    {
                        string msg = "[ERROR] Invalid Address (hex number expected) ";
                        _logPanel.AddMessage(msg);
                    }
                    
                }
            }
        }

        private string _value;
        public string value
        {
            get
            {
                // The stored byte is normalised to two hex digits on every read.
                string num = _ata5702.getEepromVariableSettingByName("g_bKeyId.eepKeyId");
                _value = string.Format("0x{0:X02}", System.Convert.ToUInt16(num, 16));
                return _value;
            }
            set
            {
                if (_value != value)
                {
                    _value = value;
                    // Entered text is normalised before it is stored; for example, "a" becomes
                    // "0x0A".
                    string num = string.Format("0x{0:X02}", System.Convert.ToUInt16(_value, 16));
                    _ata5702.setEepromVariableSettingByName("g_bKeyId.eepKeyId", num);
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("value"));
                }
            }
        }

        // IDataErrorInfo members
        public string Error
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// WPF calls this per bound property: null means valid, and any other string is shown as
        /// the error.
        /// </summary>
        public string this[string name]
        {
            get
            {
                string result = null;

                if (name == "address")
                {
                    // Validation parses the last entered text again; text that is not hex is
                    // reported, as the setter logged it.
                    int val;
                    try
                    {
                        // ToInt16 turns hex above 0x7FFF negative (for example, "FFFF" gives -1),
                        // so the lower bound below catches these too.
                        val = System.Convert.ToInt16(_address, 16);
                    }
                    catch
                    {
                        return "[ERROR] Invalid Address (hex number expected) ";
                    }
                    // The upper bound 2047 is 0x07FF.
                    if ((val < 0) || (val > 2047))
                    {
                        string msg = "[ERROR] Address out of range (0x0000 .. 0x07FF) ";
                        _logPanel.AddMessage(msg);
                        result += msg;
                    }
                    // The dictionary is built from the current EEPROM settings; a match is only a
                    // conflict when the address belongs to a variable other than the key id
                    // itself.
                    ATA5702_AddressDictionary dict = new ATA5702_AddressDictionary(_ata5702.eeprom);
                    if (dict.containsKey(val))
                    {
                        string usedBy = dict.getName(val);
                        if (!usedBy.Equals("g_bKeyId.eepKeyId"))
                        {
                            string msg = "[ERROR] Address already used by " + usedBy;
                            _logPanel.AddMessage(msg);
                        }
                    }
                }

                if (name == "value")
                {
                    int val;
                    try
                    {
                        val = System.Convert.ToInt16(this._value, 16);
                    }
                    catch
                    {
                        return "[ERROR] Invalid Value (hex number expected) ";
                    }
                    // For example, "0x100" parses to 256 and is reported as out of range.
                    if ((val < 0) || (val > 255))
                    {
 
                        string msg = "[ERROR] Value out of range (0x0000 .. 0x00FF) ";
                        _logPanel.AddMessage(msg);
                        result += msg;
                    }
                }

                return result;
            }
        }
    }
}
