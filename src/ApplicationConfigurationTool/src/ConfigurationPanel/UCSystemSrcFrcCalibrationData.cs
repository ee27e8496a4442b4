/*
 * Exposes the source and frequency calibration block of the EEPROM for binding as hex text. A
 * two-byte pointer variable gives the block's base address, and setting it moves the four
 * calibration variables to fixed offsets behind that base. Each getter reads the current EEPROM
 * value and normalizes it, and each setter writes a normalized value back. The private fields
 * therefore only serve as caches for change detection and validation. Validation in the indexer
 * covers the address alone: it checks the range and asks the address dictionary for overlaps
 * across the whole EEPROM.
 */
using System;
using System.ComponentModel;
using ApplicationConfigurationTool.src.LogPanel;

namespace ApplicationConfigurationTool.src.ConfigurationPanel
{
    public class UCSystemSrcFrcCalibrationData : ATA5702INotifyPropertyChanged, IDataErrorInfo
    {
        private string _calibrationConfigurationAddress;
        private string _xtoCyclesPerMeasurement;
        private string _bGradient;

        private string _bT3CORL;
        private string _bT3CORH;

        public UCSystemSrcFrcCalibrationData(ATA5702 config, UCLogPanel logPanel)
            : base(config, logPanel)
        {
            OnPropertyChanged(new PropertyChangedEventArgs("CalibrationConfigurationAddress"));
            OnPropertyChanged(new PropertyChangedEventArgs("XtoCyclesPerMeasurement"));
            OnPropertyChanged(new PropertyChangedEventArgs("BGradient"));

        }

        public String calibrationConfigurationAddress
        {
            get
            {
                UInt16 addHigh = 0;
                UInt16 addLow = 0;
                addHigh |= Convert.ToUInt16(_ata5702.getEepromVariableSettingByName("g_sCustomerEEPromSection.eepCalibConfPtr_h"), 16);
                addHigh <<= 8;
                addLow |= Convert.ToUInt16(_ata5702.getEepromVariableSettingByName("g_sCustomerEEPromSection.eepCalibConfPtr_l"), 16);
                // The high pointer byte goes in the upper eight bits: "0x02" and "0x00" give
                // "0x0200".
                _calibrationConfigurationAddress = string.Format("0x{0:X04}", (addHigh | addLow));
                return _calibrationConfigurationAddress;
            }
            set
            {
                if (_calibrationConfigurationAddress != value)
                {
                    _calibrationConfigurationAddress = value;
                    try
                    {
                        // Text that is not hex, or lies outside 0 to 0xFFFF, throws here and goes
                        // to the catch, while the cache already holds the typed text.
                        int addr = Convert.ToUInt16(value, 16);
                        byte[] bytes = BitConverter.GetBytes(addr);

                        _ata5702.setEepromVariableSettingByName("g_sCustomerEEPromSection.eepCalibConfPtr_l", string.Format("0x{0:X02}", bytes[0]));
                        _ata5702.setEepromVariableSettingByName("g_sCustomerEEPromSection.eepCalibConfPtr_h", string.Format("0x{0:X02}", bytes[1]));
                        // The block is five bytes: the two-byte cycle count at the base, then one
                        // byte each for gradient, T3CORL and T3CORH. Base 0x0200 places them at
                        // 0x0200, 0x0202, 0x0203 and 0x0204.
                        _ata5702.setEepromVariableSettingAddressByName("g_sEepCalibSrcCalibrationConfig.wXtoCyclesPerMeasurement", addr);
                        _ata5702.setEepromVariableSettingAddressByName("g_sEepCalibSrcCalibrationConfig.bGradient", addr + 2);
                        _ata5702.setEepromVariableSettingAddressByName("g_sEepCalibFrcCalibrationConfig.bT3CORL", addr + 3);
                        _ata5702.setEepromVariableSettingAddressByName("g_sEepCalibFrcCalibrationConfig.bT3CORH", addr + 4);
                        OnPropertyChanged(new PropertyChangedEventArgs("CalibrationConfigurationAddress"));
                    }
                    catch
                    {
                        string msg = "[ERROR] Invalid Address (hex number expected) ";
                        _logPanel.AddMessage(msg);
                    }
                }
            }
        }

        public String xtoCyclesPerMeasurement
        {
            get
            {
                string val = _ata5702.getEepromVariableSettingByName("g_sEepCalibSrcCalibrationConfig.wXtoCyclesPerMeasurement");
                // Stored as two space-separated bytes, low byte first: "0x34 0x12" reads as
                // 0x1234. Fewer than two tokens makes this getter throw.
                string[] valLH = val.Split(' ');
                UInt16 valLs = 0;

                valLs |= Convert.ToUInt16(valLH[1], 16);
                valLs <<= 8;
                valLs |= Convert.ToUInt16(valLH[0], 16);

                _xtoCyclesPerMeasurement = string.Format("0x{0:X04}", valLs);

                return _xtoCyclesPerMeasurement;
            }
            set
            {
                if (_xtoCyclesPerMeasurement != value)
                {
                    byte[] bytes;
                    String valSwap;

                    // Text that is not hex, or a value above 0xFFFF, throws out of this setter,
                    // because unlike the address setter it has no catch.
                    bytes = BitConverter.GetBytes(Convert.ToUInt16(value, 16));

                    // On a little-endian machine BitConverter puts the low byte first, so 0x1234
                    // is stored as "0x34 0x12", the order the getter expects.
                    valSwap = string.Format("0x{0:X02} 0x{1:X02}", bytes[0], bytes[1]);
                    _ata5702.setEepromVariableSettingByName("g_sEepCalibSrcCalibrationConfig.wXtoCyclesPerMeasurement", valSwap);
                    OnPropertyChanged(new PropertyChangedEventArgs("XtoCyclesPerMeasurement"));

                    _xtoCyclesPerMeasurement = value;
                }
            }
        }

        public String bGradient
        {
            get
            {
                string val = _ata5702.getEepromVariableSettingByName("g_sEepCalibSrcCalibrationConfig.bGradient");

                // Parsed as 16 bits but printed with at least two digits, so "a" becomes "0x0A"
                // while "0x1FF" keeps three digits.
                _bGradient = string.Format("0x{0:X02}", Convert.ToUInt16(val, 16));

                return _bGradient;
            }
            set
            {
                if (_bGradient != value)
                {
                    String valSwap = string.Format("0x{0:X02}", Convert.ToUInt16(value, 16));
                    _ata5702.setEepromVariableSettingByName("g_sEepCalibSrcCalibrationConfig.bGradient", valSwap);
                    OnPropertyChanged(new PropertyChangedEventArgs("BGradient"));

                    _bGradient = value;
                }
            }
        }

        public String bT3CORL
        {
            get
            {
                string val = _ata5702.getEepromVariableSettingByName("g_sEepCalibFrcCalibrationConfig.bT3CORL");
                
                _bT3CORL = string.Format("0x{0:X02}", Convert.ToUInt16(val, 16));

                return _bT3CORL;
            }
            set
            {
                if (_bT3CORL != value)
                {
                    // The value is stored normalized, so "5" is written as "0x05".
                    String valSwap = string.Format("0x{0:X02}", Convert.ToUInt16(value, 16));
                    _ata5702.setEepromVariableSettingByName("g_sEepCalibFrcCalibrationConfig.bT3CORL", valSwap);
                    OnPropertyChanged(new PropertyChangedEventArgs("BT3CORL"));

                    _bT3CORL = value;
                }
            }
        }

        public String bT3CORH
        {
            get
            {
                string val = _ata5702.getEepromVariableSettingByName("g_sEepCalibFrcCalibrationConfig.bT3CORH");

                _bT3CORH = string.Format("0x{0:X02}", Convert.ToUInt16(val, 16));

                return _bT3CORH;
            }
            set
            {
                if (_bT3CORH != value)
                {
                    String valSwap = string.Format("0x{0:X02}", Convert.ToUInt16(value, 16));
                    _ata5702.setEepromVariableSettingByName("g_sEepCalibFrcCalibrationConfig.bT3CORH", valSwap);
                    OnPropertyChanged(new PropertyChangedEventArgs("BT3CORH"));

                    _bT3CORH = value;
                }
            }
        }

        #region Error handling

        public String Error
        {
            get
            {
                return null;
            }
        }

        public String this[string name]
        {
            get
            {
                String res = null;
                // Only the base address is validated; every other column gets null.
                if (name == "calibrationConfigurationAddress")
                {
                    // Checks the cached text, not the EEPROM value, so it reflects what the user
                    // typed. Text that is not hex is reported, as the setter logged it.
                    int calConfig;
                    try
                    {
                        // Parsed as signed 16 bits, so text from 0x8000 to 0xFFFF comes out
                        // negative and fails the lower bound below.
                        calConfig = Convert.ToInt16(_calibrationConfigurationAddress, 16);
                    }
                    catch
                    {
                        return "[ERROR] Invalid Address (hex number expected) ";
                    }
                    // The upper bound leaves room for the five-byte block: base 0x07FB puts the
                    // last byte at 0x07FF, while 0x07FC is rejected.
                    if (calConfig < 0 || calConfig > 2048 - 5)
                    {
                        string msg = "[ERROR] Address out of range (0x0000 .. 0x07FB) ";
                        _logPanel.AddMessage(msg);
                        res += msg;
                    }

                    // A fresh dictionary is built from the whole EEPROM on each validation, and
                    // every overlap found is logged again each time WPF asks.
                    ATA5702_AddressDictionary dict = new ATA5702_AddressDictionary(_ata5702.eeprom);
                    if (dict.hasDuplicates() == true)
                    {
                        _logPanel.AddMessage("[ERROR] Duplicates exists");
                        for (int i = 0; i < dict.getNumberOfDuplicates(); i++)
                        {
                            string msg = string.Format("[ERROR] {0}", dict.getDuplicateMsg(i));
                            _logPanel.AddMessage(msg);
                            // Messages are joined with no separator into the returned error text.
                            res += msg;
                        }
                    }
                }
                return res;
            }
        }

        #endregion
    }
}
