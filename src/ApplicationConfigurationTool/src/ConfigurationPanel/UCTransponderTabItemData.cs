/*
 * Exposes variables of the customer EEPROM section of a shared ATA5702 object as hex strings for
 * data binding. Each getter reads its variable by name under g_sCustomerEEPromSection, parses it
 * as base 16 and returns it as 0x followed by at least two uppercase digits. Each setter parses
 * the input the same way, writes the formatted text back by name and then raises PropertyChanged.
 * The only state kept between calls is the per-property cache strings used by the setters' change
 * check. The four eepTPSync properties share one space-separated variable, and the two address
 * properties join separate high and low byte variables.
 */
using System;
using System.Text;
using System.Windows.Controls;
using ApplicationConfigurationTool.src.LogPanel;
using System.ComponentModel;

namespace ApplicationConfigurationTool.src.ConfigurationPanel
{
    /// <summary>
    /// All reads and writes go through _ata5702 from the base class, so several instances built
    /// over the same object see each other's writes on their next read.
    /// </summary>
    public class UCTransponderTabItemData : ATA5702INotifyPropertyChanged
    {
        #region fields

        /// <summary>
        /// Each field holds the text last returned by its getter or last accepted by its setter.
        /// Getters overwrite it on every read, so it serves only as the comparison base for the
        /// setter's change check.
        /// </summary>
        private string _eepTpConfig = null;
        private string _eepTPCR1 = null;
        private string _eepTPCR2 = null;
        private string _eepWDTCR = null;
        private string _eepTPCR5 = null;
        private string _eepDampAdjust = null;
        private string _eepCalLen = null;
        private string _eepResLen = null;
        private string _eepVMCR = null;
        private string _eepTPresponseDelay = null;
        private string _eepTCalcDelay = null;
        private string _eepTPDCR1 = null;
        private string _eepTPDCR2 = null;
        private string _eepTPDCR3 = null;
        private string _eepTPDCR4 = null;
        private string _eepTPDCR5 = null;
        private string _eepPHCSTL4 = null;
        private string _eepPHCRPL4 = null;
        private string _eepPHCSTL8 = null;
        private string _eepPHCRPL8 = null;
        private string _eepTPpreaLen = null;
        private string _eepTPsyncLen = null;
        private string _eepTPSync0 = null;
        private string _eepTPSync1 = null;
        private string _eepTPSync2 = null;
        private string _eepTPSync3 = null;
        private string _eepTPECMR = null;
        private string _eepSysClocking = null;
        private string _eepFlashPtrAddress = null;
        private string _eepDevIdVarAddress = null;

        #endregion
        
        #region constructor

        /// <summary>
        /// Only the configuration object is kept; the base receives null for the log panel, so
        /// nothing in this class logs.
        /// </summary>
        public UCTransponderTabItemData(ATA5702 config)
            : base(config, null)
        {
            base.OnPropertyChanged(new PropertyChangedEventArgs(string.Empty));
        }

        #endregion

        #region public properties

        public string eepTpConfig
        {
            // Convert.ToUInt16 with base 16 accepts an optional 0x prefix, so "1f" and "0x1F" both
            // read as 31. A stored "0xa" comes back as "0x0A", while "0x1F4" keeps all three
            // digits, because X02 only sets a minimum width. Text above 0xFFFF throws
            // OverflowException.
            get
            {
                string val = _ata5702.getEepromVariableSettingByName("g_sCustomerEEPromSection.eepTpConfig");
                _eepTpConfig = string.Format("0x{0:X02}", Convert.ToUInt16(val, 16));
                return _eepTpConfig;
            }
            set
            {
                // Compares against the cached text, not the stored value: typing "0xa" while the
                // cache holds "0x0A" counts as a change and writes the same byte again.
                if (_eepTpConfig != value)
                {
                    // Parsing happens before the write, so non-hex input throws FormatException
                    // and leaves the stored variable, the cache and all listeners untouched.
                    string tmpVal = string.Format("0x{0:X02}", Convert.ToUInt16(value, 16));
                    _ata5702.setEepromVariableSettingByName("g_sCustomerEEPromSection.eepTpConfig", tmpVal);
                    // The raised name starts with a capital letter while the property does not;
                    // WPF bindings match it ignoring case, so they are still notified.
                    OnPropertyChanged(new PropertyChangedEventArgs("EepTpConfig"));
                    // Assigned after notifying, so the cache ends as the typed text, for example
                    // "a", even if a listener re-read the getter and cached "0x0A" in between.
                    _eepTpConfig = value;

                }
            }
        }

        /// <summary>
        /// Same read, format and write cycle as eepTpConfig, over eepTPCR1; setting "3c" stores
        /// "0x3C", and that is what the next read returns.
        /// </summary>
        public string eepTPCR1
        {
            get
            {
                string val = _ata5702.getEepromVariableSettingByName("g_sCustomerEEPromSection.eepTPCR1");
                _eepTPCR1 = string.Format("0x{0:X02}", Convert.ToUInt16(val, 16));
                return _eepTPCR1;
            }
            set
            {
                if (_eepTPCR1 != value)
                {
                    string tmpVal = string.Format("0x{0:X02}", Convert.ToUInt16(value, 16));
                    _ata5702.setEepromVariableSettingByName("g_sCustomerEEPromSection.eepTPCR1", tmpVal);
                    OnPropertyChanged(new PropertyChangedEventArgs("EepTPCR1"));
                    _eepTPCR1 = value;
                }
            }
        }

        /// <summary>
        /// Over eepTPCR2; typing "0" while the cache holds "0x00" names the same byte, but the
        /// texts differ, so the setter still writes and notifies.
        /// </summary>
        public string eepTPCR2
        {
            get
            {
                string val = _ata5702.getEepromVariableSettingByName("g_sCustomerEEPromSection.eepTPCR2");
                _eepTPCR2 = string.Format("0x{0:X02}", Convert.ToUInt16(val, 16));
                return _eepTPCR2;
            }
            set
            {
                if (_eepTPCR2 != value)
                {
                    string tmpVal = string.Format("0x{0:X02}", Convert.ToUInt16(value, 16));
                    _ata5702.setEepromVariableSettingByName("g_sCustomerEEPromSection.eepTPCR2", tmpVal);
                    OnPropertyChanged(new PropertyChangedEventArgs("EepTPCR2"));
                    _eepTPCR2 = value;
                }
            }
        }

        /// <summary>
        /// Over eepWDTCR; any read between two sets resets the cache to the formatted text, and the
        /// second set is compared against that text.
        /// </summary>
        public string eepWDTCR
        {
            get
            {
                string val = _ata5702.getEepromVariableSettingByName("g_sCustomerEEPromSection.eepWDTCR");
                _eepWDTCR = string.Format("0x{0:X02}", Convert.ToUInt16(val, 16));
                return _eepWDTCR;
            }
            set
            {
                if (_eepWDTCR != value)
                {
                    string tmpVal = string.Format("0x{0:X02}", Convert.ToUInt16(value, 16));
                    _ata5702.setEepromVariableSettingByName("g_sCustomerEEPromSection.eepWDTCR", tmpVal);
                    OnPropertyChanged(new PropertyChangedEventArgs("EepWDTCR"));
                    _eepWDTCR = value;

                }
            }
        }

        /// <summary>
        /// Over eepTPCR5, with the same format: a stored "0x5" is shown as "0x05".
        /// </summary>
        public string eepTPCR5
        {
            get
            {
                string val = _ata5702.getEepromVariableSettingByName("g_sCustomerEEPromSection.eepTPCR5");
                _eepTPCR5 = string.Format("0x{0:X02}", Convert.ToUInt16(val, 16));
                return _eepTPCR5;
            }
            set
            {
                if (_eepTPCR5 != value)
                {
                    string tmpVal = string.Format("0x{0:X02}", Convert.ToUInt16(value, 16));
                    _ata5702.setEepromVariableSettingByName("g_sCustomerEEPromSection.eepTPCR5", tmpVal);
                    OnPropertyChanged(new PropertyChangedEventArgs("EepTPCR5"));
                    _eepTPCR5 = value;

                }
            }
        }

        /// <summary>
        /// Over eepDampAdjust; input such as "zz" throws FormatException in the setter before
        /// anything is written.
        /// </summary>
        public string eepDampAdjust
        {
            get
            {
                string val = _ata5702.getEepromVariableSettingByName("g_sCustomerEEPromSection.eepDampAdjust");
                _eepDampAdjust = string.Format("0x{0:X02}", Convert.ToUInt16(val, 16));
                return _eepDampAdjust;
            }
            set
            {
                if (_eepDampAdjust != value)
                {
                    string tmpVal = string.Format("0x{0:X02}", Convert.ToUInt16(value, 16));
                    _ata5702.setEepromVariableSettingByName("g_sCustomerEEPromSection.eepDampAdjust", tmpVal);
                    OnPropertyChanged(new PropertyChangedEventArgs("EepDampAdjust"));
                    _eepDampAdjust = value;

                }
            }
        }

        /// <summary>
        /// Over eepCalLen; a length typed as "10" is hex, so it stores "0x10", which is 16 decimal.
        /// </summary>
        public string eepCalLen
        {
            get
            {
                string val = _ata5702.getEepromVariableSettingByName("g_sCustomerEEPromSection.eepCalLen");
                _eepCalLen = string.Format("0x{0:X02}", Convert.ToUInt16(val, 16));
                return _eepCalLen;
            }
            set
            {
                if (_eepCalLen != value)
                {
                    string tmpVal = string.Format("0x{0:X02}", Convert.ToUInt16(value, 16));
                    _ata5702.setEepromVariableSettingByName("g_sCustomerEEPromSection.eepCalLen", tmpVal);
                    OnPropertyChanged(new PropertyChangedEventArgs("EepCalLen"));
                    _eepCalLen = value;

                }
            }
        }

        /// <summary>
        /// Over eepResLen; like eepCalLen, input is always read as hex and never as decimal.
        /// </summary>
        public string eepResLen
        {
            get
            {
                string val = _ata5702.getEepromVariableSettingByName("g_sCustomerEEPromSection.eepResLen");
                _eepResLen = string.Format("0x{0:X02}", Convert.ToUInt16(val, 16));
                return _eepResLen;
            }
            set
            {
                if (_eepResLen != value)
                {
                    string tmpVal = string.Format("0x{0:X02}", Convert.ToUInt16(value, 16));
                    _ata5702.setEepromVariableSettingByName("g_sCustomerEEPromSection.eepResLen", tmpVal);
                    OnPropertyChanged(new PropertyChangedEventArgs("EepResLen"));
                    _eepResLen = value;

                }
            }
        }

        /// <summary>
        /// Over eepVMCR, with the same two-digit minimum format as the other single-variable
        /// properties.
        /// </summary>
        public string eepVMCR
        {
            get
            {
                string val = _ata5702.getEepromVariableSettingByName("g_sCustomerEEPromSection.eepVMCR");
                _eepVMCR = string.Format("0x{0:X02}", Convert.ToUInt16(val, 16));
                return _eepVMCR;
            }
            set
            {
                if (_eepVMCR != value)
                {
                    string tmpVal = string.Format("0x{0:X02}", Convert.ToUInt16(value, 16));
                    _ata5702.setEepromVariableSettingByName("g_sCustomerEEPromSection.eepVMCR", tmpVal);
                    OnPropertyChanged(new PropertyChangedEventArgs("EepVMCR"));
                    _eepVMCR = value;
                }
            }
        }

        /// <summary>
        /// Over eepTPresponseDelay; "ff" stores "0xFF", and "100" stores "0x100", because the width
        /// is not capped at two digits.
        /// </summary>
        public string eepTPresponseDelay
        {
            get
            {
                string val = _ata5702.getEepromVariableSettingByName("g_sCustomerEEPromSection.eepTPresponseDelay");
                _eepTPresponseDelay = string.Format("0x{0:X02}", Convert.ToUInt16(val, 16));
                return _eepTPresponseDelay;
            }
            set
            {
                if (_eepTPresponseDelay != value)
                {
                    string tmpVal = string.Format("0x{0:X02}", Convert.ToUInt16(value, 16));
                    _ata5702.setEepromVariableSettingByName("g_sCustomerEEPromSection.eepTPresponseDelay", tmpVal);
                    OnPropertyChanged(new PropertyChangedEventArgs("EepTPresponseDelay"));
                    _eepTPresponseDelay = value;
                }
            }
        }

        /// <summary>
        /// Over eepTCalcDelay, with the same hex parsing and formatting as eepTPresponseDelay.
        /// </summary>
        public string eepTCalcDelay
        {
            get
            {
                string val = _ata5702.getEepromVariableSettingByName("g_sCustomerEEPromSection.eepTCalcDelay");
                _eepTCalcDelay = string.Format("0x{0:X02}", Convert.ToUInt16(val, 16));
                return _eepTCalcDelay;
            }
            set
            {
                if (_eepTCalcDelay != value)
                {
                    string tmpVal = string.Format("0x{0:X02}", Convert.ToUInt16(value, 16));
                    _ata5702.setEepromVariableSettingByName("g_sCustomerEEPromSection.eepTCalcDelay", tmpVal);
                    OnPropertyChanged(new PropertyChangedEventArgs("EepTCalcDelay"));
                    _eepTCalcDelay = value;
                }
            }
        }

        /// <summary>
        /// First of five properties over eepTPDCR1 to eepTPDCR5; each maps one-to-one to its own
        /// variable, and none reads another's.
        /// </summary>
        public string eepTPDCR1
        {
            get
            {
                string val = _ata5702.getEepromVariableSettingByName("g_sCustomerEEPromSection.eepTPDCR1");
                _eepTPDCR1 = string.Format("0x{0:X02}", Convert.ToUInt16(val, 16));
                return _eepTPDCR1;
            }
            set
            {
                if (_eepTPDCR1 != value)
                {
                    string tmpVal = string.Format("0x{0:X02}", Convert.ToUInt16(value, 16));
                    _ata5702.setEepromVariableSettingByName("g_sCustomerEEPromSection.eepTPDCR1", tmpVal);
                    OnPropertyChanged(new PropertyChangedEventArgs("EepTPDCR1"));
                    _eepTPDCR1 = value;
                }
            }
        }

        /// <summary>
        /// Over eepTPDCR2, following the eepTPDCR1 pattern.
        /// </summary>
        public string eepTPDCR2
        {
            get
            {
                string val = _ata5702.getEepromVariableSettingByName("g_sCustomerEEPromSection.eepTPDCR2");
                _eepTPDCR2 = string.Format("0x{0:X02}", Convert.ToUInt16(val, 16));
                return _eepTPDCR2;
            }
            set
            {
                if (_eepTPDCR2 != value)
                {
                    string tmpVal = string.Format("0x{0:X02}", Convert.ToUInt16(value, 16));
                    _ata5702.setEepromVariableSettingByName("g_sCustomerEEPromSection.eepTPDCR2", tmpVal);
                    OnPropertyChanged(new PropertyChangedEventArgs("EepTPDCR2"));
                    _eepTPDCR2 = value;
                }
            }
        }

        /// <summary>
        /// Over eepTPDCR3, following the eepTPDCR1 pattern.
        /// </summary>
        public string eepTPDCR3
        {
            get
            {
                string val = _ata5702.getEepromVariableSettingByName("g_sCustomerEEPromSection.eepTPDCR3");
                _eepTPDCR3 = string.Format("0x{0:X02}", Convert.ToUInt16(val, 16));
                return _eepTPDCR3;
            }
            set
            {
                if (_eepTPDCR3 != value)
                {
                    string tmpVal = string.Format("0x{0:X02}", Convert.ToUInt16(value, 16));
                    _ata5702.setEepromVariableSettingByName("g_sCustomerEEPromSection.eepTPDCR3", tmpVal);
                    OnPropertyChanged(new PropertyChangedEventArgs("EepTPDCR3"));
                    _eepTPDCR3 = value;

                }
            }
        }

        /// <summary>
        /// Over eepTPDCR4, following the eepTPDCR1 pattern.
        /// </summary>
        public string eepTPDCR4
        {
            get
            {
                string val = _ata5702.getEepromVariableSettingByName("g_sCustomerEEPromSection.eepTPDCR4");
                _eepTPDCR4 = string.Format("0x{0:X02}", Convert.ToUInt16(val, 16));
                return _eepTPDCR4;
            }
            set
            {
                if (_eepTPDCR4 != value)
                {
                    string tmpVal = string.Format("0x{0:X02}", Convert.ToUInt16(value, 16));
                    _ata5702.setEepromVariableSettingByName("g_sCustomerEEPromSection.eepTPDCR4", tmpVal);
                    OnPropertyChanged(new PropertyChangedEventArgs("EepTPDCR4"));
                    _eepTPDCR4 = value;

                }
            }
        }

        /// <summary>
        /// Over eepTPDCR5, following the eepTPDCR1 pattern.
        /// </summary>
        public string eepTPDCR5
        {
            get
            {
                string val = _ata5702.getEepromVariableSettingByName("g_sCustomerEEPromSection.eepTPDCR5");
                _eepTPDCR5 = string.Format("0x{0:X02}", Convert.ToUInt16(val, 16));
                return _eepTPDCR5;
            }
            set
            {
                if (_eepTPDCR5 != value)
                {
                    string tmpVal = string.Format("0x{0:X02}", Convert.ToUInt16(value, 16));
                    _ata5702.setEepromVariableSettingByName("g_sCustomerEEPromSection.eepTPDCR5", tmpVal);
                    OnPropertyChanged(new PropertyChangedEventArgs("EepTPDCR5"));
                    _eepTPDCR5 = value;

                }
            }
        }

        /// <summary>
        /// Over eepPHCSTL4; together with eepPHCRPL4, eepPHCSTL8 and eepPHCRPL8 these are four
        /// independent single-variable properties.
        /// </summary>
        public string eepPHCSTL4
        {
            get
            {
                string val = _ata5702.getEepromVariableSettingByName("g_sCustomerEEPromSection.eepPHCSTL4");
                _eepPHCSTL4 = string.Format("0x{0:X02}", Convert.ToUInt16(val, 16));
                return _eepPHCSTL4;
            }
            set
            {
                if (_eepPHCSTL4 != value)
                {
                    string tmpVal = string.Format("0x{0:X02}", Convert.ToUInt16(value, 16));
                    _ata5702.setEepromVariableSettingByName("g_sCustomerEEPromSection.eepPHCSTL4", tmpVal);
                    OnPropertyChanged(new PropertyChangedEventArgs("EepPHCSTL4"));
                    _eepPHCSTL4 = value;
                }
            }
        }

        /// <summary>
        /// Over eepPHCRPL4, with the same hex round trip.
        /// </summary>
        public string eepPHCRPL4
        {
            get
            {
                string val = _ata5702.getEepromVariableSettingByName("g_sCustomerEEPromSection.eepPHCRPL4");
                _eepPHCRPL4 = string.Format("0x{0:X02}", Convert.ToUInt16(val, 16));
                return _eepPHCRPL4;
            }
            set
            {
                if (_eepPHCRPL4 != value)
                {
                    string tmpVal = string.Format("0x{0:X02}", Convert.ToUInt16(value, 16));
                    _ata5702.setEepromVariableSettingByName("g_sCustomerEEPromSection.eepPHCRPL4", tmpVal);
                    OnPropertyChanged(new PropertyChangedEventArgs("EepPHCRPL4"));
                    _eepPHCRPL4 = value;

                }
            }
        }

        /// <summary>
        /// Over eepPHCSTL8, with the same hex round trip.
        /// </summary>
        public string eepPHCSTL8
        {
            get
            {
                string val = _ata5702.getEepromVariableSettingByName("g_sCustomerEEPromSection.eepPHCSTL8");
                _eepPHCSTL8 = string.Format("0x{0:X02}", Convert.ToUInt16(val, 16));
                return _eepPHCSTL8;
            }
            set
            {
                if (_eepPHCSTL8 != value)
                {
                    string tmpVal = string.Format("0x{0:X02}", Convert.ToUInt16(value, 16));
                    _ata5702.setEepromVariableSettingByName("g_sCustomerEEPromSection.eepPHCSTL8", tmpVal);
                    OnPropertyChanged(new PropertyChangedEventArgs("EepPHCSTL8"));
                    _eepPHCSTL8 = value;

                }
            }
        }

        /// <summary>
        /// Over eepPHCRPL8, with the same hex round trip.
        /// </summary>
        public string eepPHCRPL8
        {
            get
            {
                string val = _ata5702.getEepromVariableSettingByName("g_sCustomerEEPromSection.eepPHCRPL8");
                _eepPHCRPL8 = string.Format("0x{0:X02}", Convert.ToUInt16(val, 16));
                return _eepPHCRPL8;
            }
            set
            {
                if (_eepPHCRPL8 != value)
                {
                    string tmpVal = string.Format("0x{0:X02}", Convert.ToUInt16(value, 16));
                    _ata5702.setEepromVariableSettingByName("g_sCustomerEEPromSection.eepPHCRPL8", tmpVal);
                    OnPropertyChanged(new PropertyChangedEventArgs("EepPHCRPL8"));
                    _eepPHCRPL8 = value;

                }
            }
        }

        /// <summary>
        /// Over eepTPpreaLen; as with the other lengths, input is read as hex.
        /// </summary>
        public string eepTPpreaLen
        {
            get
            {
                string val = _ata5702.getEepromVariableSettingByName("g_sCustomerEEPromSection.eepTPpreaLen");
                _eepTPpreaLen = string.Format("0x{0:X02}", Convert.ToUInt16(val, 16));
                return _eepTPpreaLen;
            }
            set
            {
                if (_eepTPpreaLen != value)
                {
                    string tmpVal = string.Format("0x{0:X02}", Convert.ToUInt16(value, 16));
                    _ata5702.setEepromVariableSettingByName("g_sCustomerEEPromSection.eepTPpreaLen", tmpVal);
                    OnPropertyChanged(new PropertyChangedEventArgs("EepTPpreaLen"));
                    _eepTPpreaLen = value;
                }
            }
        }

        /// <summary>
        /// Over eepTPsyncLen, a variable of its own, separate from the four-token eepTPSync
        /// variable below.
        /// </summary>
        public string eepTPsyncLen
        {
            get
            {
                string val = _ata5702.getEepromVariableSettingByName("g_sCustomerEEPromSection.eepTPsyncLen");
                _eepTPsyncLen = string.Format("0x{0:X02}", Convert.ToUInt16(val, 16));
                return _eepTPsyncLen;
            }
            set
            {
                if (_eepTPsyncLen != value)
                {
                    string tmpVal = string.Format("0x{0:X02}", Convert.ToUInt16(value, 16));
                    _ata5702.setEepromVariableSettingByName("g_sCustomerEEPromSection.eepTPsyncLen", tmpVal);
                    OnPropertyChanged(new PropertyChangedEventArgs("EepTPsyncLen"));
                    _eepTPsyncLen = value;

                }
            }
        }

        /// <summary>
        /// First of four tokens stored together in the one eepTPSync variable. All four properties
        /// assume the same layout: tokens separated by a single space.
        /// </summary>
        public string eepTPSync0
        {
            get
            {
                // Trim removes outer spaces so that a leading blank does not become an empty token
                // at index 0; a double space inside the text would still shift the indexes.
                string val = _ata5702.getEepromVariableSettingByName("g_sCustomerEEPromSection.eepTPSync").Trim();
                // Returned exactly as stored, without re-formatting, unlike the single-variable
                // properties; from "0x12 0x34 0x56 0x78" this yields "0x12".
                _eepTPSync0 = val.Split(' ')[0];
                return _eepTPSync0;
            }
            set
            {
                if (_eepTPSync0 != value)
                {
                    // Rebuilds the whole variable: only the new token is formatted, and the other
                    // three are re-read through their getters, which also refreshes their caches.
                    // Setting "ab" on "0x12 0x34 0x56 0x78" writes "0xAB 0x34 0x56 0x78".
                    string tmpVal = string.Format("0x{0:X02} {1} {2} {3}", Convert.ToUInt16(value, 16), eepTPSync1, eepTPSync2, eepTPSync3);
                    _ata5702.setEepromVariableSettingByName("g_sCustomerEEPromSection.eepTPSync", tmpVal);
                    OnPropertyChanged(new PropertyChangedEventArgs("EepTPSync0"));
                    _eepTPSync0 = value;
                }
            }
        }

        public string eepTPSync1
        {
            get
            {
                string val = _ata5702.getEepromVariableSettingByName("g_sCustomerEEPromSection.eepTPSync").Trim();
                // Needs at least two tokens, or indexing throws IndexOutOfRangeException.
                _eepTPSync1 = val.Split(' ')[1];
                return _eepTPSync1;
            }
            set
            {
                if (_eepTPSync1 != value)
                {
                    // Token 1 is replaced in place; "5" on "0x12 0x34 0x56 0x78" writes "0x12 0x05
                    // 0x56 0x78".
                    string tmpVal = string.Format("{0} 0x{1:X02} {2} {3}", eepTPSync0, Convert.ToUInt16(value, 16), eepTPSync2, eepTPSync3);
                    _ata5702.setEepromVariableSettingByName("g_sCustomerEEPromSection.eepTPSync", tmpVal);
                    OnPropertyChanged(new PropertyChangedEventArgs("EepTPSync1"));
                    _eepTPSync1 = value;
                }
            }
        }

        public string eepTPSync2
        {
            get
            {
                string val = _ata5702.getEepromVariableSettingByName("g_sCustomerEEPromSection.eepTPSync").Trim();
                // Needs at least three tokens.
                _eepTPSync2 = val.Split(' ')[2];
                return _eepTPSync2;
            }
            set
            {
                if (_eepTPSync2 != value)
                {
                    // Tokens 0, 1 and 3 are re-read as stored, and only token 2 is formatted.
                    string tmpVal = string.Format("{0} {1} 0x{2:X02} {3}", eepTPSync0, eepTPSync1, Convert.ToUInt16(value, 16), eepTPSync3);
                    _ata5702.setEepromVariableSettingByName("g_sCustomerEEPromSection.eepTPSync", tmpVal);
                    OnPropertyChanged(new PropertyChangedEventArgs("EepTPSync2"));
                    _eepTPSync2 = value;
                }
            }
        }

        public string eepTPSync3
        {
            get
            {
                string val = _ata5702.getEepromVariableSettingByName("g_sCustomerEEPromSection.eepTPSync").Trim();
                // Needs all four tokens; this is the highest index read.
                _eepTPSync3 = val.Split(' ')[3];
                return _eepTPSync3;
            }
            set
            {
                if (_eepTPSync3 != value)
                {
                    // Token 3 goes last; "7f" on "0x12 0x34 0x56 0x78" writes "0x12 0x34 0x56
                    // 0x7F".
                    string tmpVal = string.Format("{0} {1} {2} 0x{3:X02}", eepTPSync0, eepTPSync1, eepTPSync2, Convert.ToUInt16(value, 16));
                    _ata5702.setEepromVariableSettingByName("g_sCustomerEEPromSection.eepTPSync", tmpVal);
                    OnPropertyChanged(new PropertyChangedEventArgs("EepTPSync3"));
                    _eepTPSync3 = value;
                }
            }
        }

        public string eepTPECMR
        {
            get
            {
                string val = _ata5702.getEepromVariableSettingByName("g_sCustomerEEPromSection.eepTPECMR");
                _eepTPECMR = string.Format("0x{0:X02}", Convert.ToUInt16(val, 16));
                return _eepTPECMR;
            }
            set
            {
                if (_eepTPECMR != value)
                {
                    string tmpVal = string.Format("0x{0:X02}", Convert.ToUInt16(value, 16));
                    _ata5702.setEepromVariableSettingByName("g_sCustomerEEPromSection.eepTPECMR", tmpVal);
                    OnPropertyChanged(new PropertyChangedEventArgs("EepTPECMR"));
                    _eepTPECMR = value;

                }
            }
        }

        public string eepSysClocking
        {
            get
            {
                string val = _ata5702.getEepromVariableSettingByName("g_sCustomerEEPromSection.eepSysClocking");
                _eepSysClocking = string.Format("0x{0:X02}", Convert.ToUInt16(val, 16));
                return _eepSysClocking;
            }
            set
            {
                if (_eepSysClocking != value)
                {
                    string tmpVal = string.Format("0x{0:X02}", Convert.ToUInt16(value, 16));
                    _ata5702.setEepromVariableSettingByName("g_sCustomerEEPromSection.eepSysClocking", tmpVal);
                    OnPropertyChanged(new PropertyChangedEventArgs("EepSysClocking"));
                    _eepSysClocking = value;
                }
            }
        }

        /// <summary>
        /// Joins two one-byte variables, eepFlashPtr_h and eepFlashPtr_l, into one 16-bit address
        /// shown with at least four hex digits.
        /// </summary>
        public string eepFlashPtrAddress
        {
            get
            {
                UInt16 eepAddress = 0;
                // The high byte is read first and moved to the upper half; with _h "0x12" and _l
                // "0x34" the result is 0x1234, shown as "0x1234".
                UInt16 val = Convert.ToUInt16(_ata5702.getEepromVariableSettingByName("g_sCustomerEEPromSection.eepFlashPtr_h"), 16);
                eepAddress |= val;
                // The shift is done in 16 bits, so each half must fit in a byte: a high value of
                // 0x1FF would lose its top bit, and a low value above 0xFF would overlap the high
                // byte.
                eepAddress <<= 8;
                val = Convert.ToUInt16(_ata5702.getEepromVariableSettingByName("g_sCustomerEEPromSection.eepFlashPtr_l"), 16);
                eepAddress |= val;
                _eepFlashPtrAddress = string.Format("0x{0:X04}", eepAddress);
                return _eepFlashPtrAddress;
            }
            set
            {
                if (_eepFlashPtrAddress != value)
                {
                    // Unlike the single-variable properties, the cache is updated before the bytes
                    // are written.
                    _eepFlashPtrAddress = value;
                    // BitConverter.GetBytes returns the bytes in machine order; on a little-endian
                    // machine index 0 is the low byte, so "0x1234" writes _l "0x34" and _h "0x12".
                    byte[] tmpVal = BitConverter.GetBytes(Convert.ToUInt16(value, 16));
                    // Each half is written separately as two digits, low byte first.
                    _ata5702.setEepromVariableSettingByName("g_sCustomerEEPromSection.eepFlashPtr_l", string.Format("0x{0:X02}", tmpVal[0]));
                    _ata5702.setEepromVariableSettingByName("g_sCustomerEEPromSection.eepFlashPtr_h", string.Format("0x{0:X02}", tmpVal[1]));
                    OnPropertyChanged(new PropertyChangedEventArgs("EepFlashPtrAddress"));
                }
            }
        }

        /// <summary>
        /// Same high and low layout as eepFlashPtrAddress, over eepDevIdVarAdr_h and
        /// eepDevIdVarAdr_l.
        /// </summary>
        public string eepDevIdVarAddress
        {
            get
            {
                UInt16 eepAddress = 0;
                // With _h "0x01" and _l "0x02" this reads back as "0x0102".
                UInt16 val = Convert.ToUInt16(_ata5702.getEepromVariableSettingByName("g_sCustomerEEPromSection.eepDevIdVarAdr_h"),16);
                eepAddress |= val;
                eepAddress <<= 8;
                val = Convert.ToUInt16(_ata5702.getEepromVariableSettingByName("g_sCustomerEEPromSection.eepDevIdVarAdr_l"),16);
                eepAddress |= val;
                _eepDevIdVarAddress = string.Format("0x{0:X04}", eepAddress);
                return _eepDevIdVarAddress;
            }
            set
            {
                if (_eepDevIdVarAddress != value)
                {
                    _eepDevIdVarAddress = value;
                    // Input "1" becomes 0x0001, which writes _l "0x01" and _h "0x00" on a
                    // little-endian machine.
                    byte[] tmpVal = BitConverter.GetBytes(Convert.ToUInt16(value, 16));
                    _ata5702.setEepromVariableSettingByName("g_sCustomerEEPromSection.eepDevIdVarAdr_l", string.Format("0x{0:X02}", tmpVal[0]));
                    _ata5702.setEepromVariableSettingByName("g_sCustomerEEPromSection.eepDevIdVarAdr_h", string.Format("0x{0:X02}", tmpVal[1]));
                    OnPropertyChanged(new PropertyChangedEventArgs("EepDevIdVarAddress"));
                }
            }
        }

        #endregion
    }
}
