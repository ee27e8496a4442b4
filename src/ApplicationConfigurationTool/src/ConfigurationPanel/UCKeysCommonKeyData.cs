/*
 * Backs the common-key grid. For the key chosen by index, it builds sixteen rows from the EEPROM
 * key and subkey entries, and labels each row with an address counted up from a base address held
 * in two one-byte EEPROM variables. The selected index _key decides every EEPROM name used, so
 * changing the key or the address rebuilds the rows from EEPROM. saveCommonKey joins the rows back
 * into two space-separated strings. Editing the base address moves the key entry to that address
 * and the subkey entry sixteen bytes after it.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Data;
using System.ComponentModel;
using System.Collections.Generic;
using ApplicationConfigurationTool.src.LogPanel;

namespace ApplicationConfigurationTool.src.ConfigurationPanel
{
    public class UCKeysCommonKeyData : ATA5702INotifyPropertyChanged, IDataErrorInfo
    {
        public ICollectionView commonKeys { get; set; }

        #region Data members

            /// <summary>
            /// Zero-based index of the selected common key. EEPROM names add one, so 0 selects
            /// "Common.g_sCommonKey1.eepKey".
            /// </summary>
            private int _key;
            private String _address;

        #endregion

            public UCKeysCommonKeyData(ATA5702 config, UCLogPanel logPanel)
                : base(config, logPanel)
        {
            // _key is still 0 here, so the rows of the first key are built.
            updateCommonKey();
        }

        private void updateCommonKey()
        {
            List<KeyItem> commonKeyItems = new List<KeyItem>();
            for (int i = 0; i < 16; i++)
            {
                KeyItem item = new KeyItem(_ata5702, _logPanel);

                item.index = string.Format("{0}", i);
                // A row's address is the base plus the row position: base 0x0140 gives 0x0140 for
                // row 0, up to 0x014F for row 15.
                item.address = string.Format("0x{0:X04}", Convert.ToUInt16(address, 16) + i);
                item.key = _ata5702.getEepromKeyValue(getKeyName(), i);
                item.subkey = _ata5702.getEepromKeyValue(getSubKeyName(), i);

                commonKeyItems.Add(item);
            }
            // A new view over a new list replaces the old one, so row edits not yet saved are
            // dropped whenever the key or the address changes.
            commonKeys = CollectionViewSource.GetDefaultView(commonKeyItems);
        }

        public void saveCommonKey()
        {
            string[] key = new string[16];
            string[] subkey = new string[16];

            foreach (KeyItem item in commonKeys)
            {
                // The index text doubles as the array position, so it must parse to a value from 0
                // to 15.
                UInt16 nr = Convert.ToUInt16(item.index);

                key[nr] = item.key;
                subkey[nr] = item.subkey;
            }

            // Each value is followed by one space, so both joined strings end with a trailing
            // space.
            string res = string.Empty;
            string res2 = string.Empty;
            for (int i = 0; i < 16; i++)
            {
                res += string.Format("{0} ", key[i]);
                res2 += string.Format("{0} ", subkey[i]);
            }
            // Both entries are written on each call, whether or not a cell changed.
            _ata5702.setEepromKey(getKeyName(), res);
            _ata5702.setEepromKey(getSubKeyName(), res2);
        }
        
        #region Key property

            public int key
            {
                get
                {
                    return _key;
                }
                set
                {
                    if (_key != value)
                    {
                        _key = value;
                        updateCommonKey();
                        // An empty property name tells WPF to refresh every binding, which picks
                        // up the new commonKeys view as well as the address.
                        OnPropertyChanged(new PropertyChangedEventArgs(string.Empty));
                    }
                }
            }

        #endregion

        #region Address property

            public String address
            {
                get
                {
                    UInt16 addHigh = 0;
                    UInt16 addLow = 0;
                    addHigh |= Convert.ToUInt16(_ata5702.getEepromVariableSettingByName(getKeyVarNameHigh()), 16);
                    // The high byte is shifted into place and then combined with the low byte:
                    // high "0x01" and low "0x40" give "0x0140". A stored value that is not hex
                    // makes this getter throw.
                    addHigh <<= 8;
                    addLow |= Convert.ToUInt16(_ata5702.getEepromVariableSettingByName(getKeyVarNameLow()), 16);
                    _address = string.Format("0x{0:X04}", (addHigh | addLow));
                    return _address;
                }
                set
                {
                    if (_address != value)
                    {
                        _address = value;
                        try
                        {
                            int addr = Convert.ToUInt16(value, 16);
                            // On a little-endian machine bytes[0] is the low byte: 0x0140 gives
                            // bytes[0] = 0x40 and bytes[1] = 0x01.
                            byte[] bytes = BitConverter.GetBytes(addr);
                            _ata5702.setEepromVariableSettingByName(getKeyVarNameLow(), string.Format("0x{0:X02}", bytes[0]));
                            _ata5702.setEepromVariableSettingByName(getKeyVarNameHigh(), string.Format("0x{0:X02}", bytes[1]));
                            _ata5702.setEepromKeyAddress(getKeyName(), addr);
                            // The subkey sits right after the key's sixteen bytes, so a key at
                            // 0x0140 puts the subkey at 0x0150.
                            _ata5702.setEepromKeyAddress(getSubKeyName(), addr + 16);
                            updateCommonKey();
                            OnPropertyChanged(new PropertyChangedEventArgs(string.Empty));
                        }
                        catch
                        {
                            // Any exception from the parse or from the writes lands here. Writes
                            // done before the failure stay, and _address keeps the typed text.
                            string msg = "[ERROR] Invalid Address (hex number expected) ";
                            _logPanel.AddMessage(msg);
                        }
                    }
                }
            }

            private String getKeyVarNameLow()
            {
                string keyVarName = string.Empty;
                // Keys are numbered from 1 in these names: _key 2 gives "eepComKeyAddr3_l".
                keyVarName = string.Format("g_sCustomerEEPromSection.eepComKeyAddr{0}_l", _key + 1);

                return keyVarName;
            }

            private String getKeyVarNameHigh()
            {
                string keyVarName = string.Empty;
                keyVarName = string.Format("g_sCustomerEEPromSection.eepComKeyAddr{0}_h", _key + 1);

                return keyVarName;
            }

            private String getKeyName()
            {
                return string.Format("Common.g_sCommonKey{0}.eepKey", key + 1);
            }

            private String getSubKeyName()
            {
                return string.Format("Common.g_sCommonKey{0}.eepSubKey", key + 1);
            }

        #endregion

        #region Error handling

        public String Error
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Every column name yields null, so the view never shows a validation error for this
        /// model.
        /// </summary>
        public String this[string name]
        {
            get
            {
                String res = null;
                return res;
            }
        }

        #endregion
    }


    #region Data item

    /// <summary>
    /// One grid row. Each setter raises its notification on every assignment, even when the value
    /// is unchanged.
    /// </summary>
    public class KeyItem : ATA5702INotifyPropertyChanged
    {
        private String _index;
        private String _address;
        private String _key;
        private String _subkey;

        public KeyItem(ATA5702 config, UCLogPanel logPanel)
            : base(config, logPanel)
        {
        }

        public String index
        {
            get
            {
                return _index;
            }
            set
            {
                _index = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Index"));
            }
        }

        public String address
        {
            get
            {
                return _address;
            }
            set
            {
                _address = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Address"));
            }
        }

        public String key
        {
            get
            {
                return _key;
            }
            set
            {
                _key = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Key"));
            }
        }

        public String subkey
        {
            get
            {
                return _subkey;
            }
            set
            {
                _subkey = value;
                OnPropertyChanged(new PropertyChangedEventArgs("SubKey"));
            }
        }
    }
    #endregion
}
