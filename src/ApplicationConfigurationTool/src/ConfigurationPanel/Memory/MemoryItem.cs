/*
 * Holds one editable grid row as three text fields and checks it before it is written back. Each
 * setter raises a property change carrying the property's own name, so a grid bound to that
 * property refreshes. isValidItem checks the fields in a fixed order (address, value, name) and
 * records only the first failure in validationMsg.
 */
using System;
using System.ComponentModel;

namespace ApplicationConfigurationTool.src.ConfigurationPanel.Memory
{
    /// <summary>
    /// One grid row: a single byte setting with its address, value and name, all kept as text.
    /// </summary>
    public class MemoryItem : ATA5702INotifyPropertyChanged
    {
        private String _address;
        private String _value;
        private String _name;

        public MemoryItem(ATA5702 config)
            : base(config)
        {
        }

        /// <summary>
        /// Says which field made the last isValidItem call fail.
        /// </summary>
        public String validationMsg { get; private set; }

        public String address
        {
            get
            {
                return _address;
            }
            set
            {
                _address = value;
                OnPropertyChanged(new PropertyChangedEventArgs("address"));
            }
        }

        public String value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
                OnPropertyChanged(new PropertyChangedEventArgs("value"));
            }
        }

        public String name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                OnPropertyChanged(new PropertyChangedEventArgs("name"));
            }
        }

        public bool isEmptyItem()
        {
            // True only when all three fields are null or empty. A row holding just a name counts
            // as filled.
            return String.IsNullOrEmpty(_address) && String.IsNullOrEmpty(_value) && String.IsNullOrEmpty(_name);
        }

        /// <summary>
        /// Address and value take the ranges the key id checks: 0x0000 .. 0x07FF and 0x00 .. 0xFF.
        /// </summary>
        public bool isValidItem()
        {
            // Cleared first so that a message left by an earlier failed call does not survive a
            // passing call.
            validationMsg = String.Empty;
            if (!isHexInRange(_address, 0x07FF))
            {
                validationMsg = "Address out of range (0x0000 .. 0x07FF) ";
            }
            else if (!isHexInRange(_value, 0xFF))
            {
                validationMsg = "Value out of range (0x00 .. 0xFF) ";
            }
            else if (String.IsNullOrEmpty(_name))
            {
                validationMsg = "Name expected ";
            }
            // Every failure message is non-empty, so any failed check makes this false.
            return validationMsg == String.Empty;
        }

        private bool isHexInRange(String text, int max)
        {
            try
            {
                // Base 16 accepts an optional "0x" prefix, so "0x07FF" parses to 2047. Text that
                // is not hex throws and yields false.
                int val = Convert.ToInt32(text, 16);
                // The lower bound matters because eight hex digits wrap around: "0xFFFFFFFF"
                // parses to -1 and is rejected. "0x0800" is 2048, which lies above 0x07FF.
                return (val >= 0) && (val <= max);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
