/*
 * Binds the XTO frequency text of the product settings for editing and validates it. The getter
 * reads the product value each time, and the setter stores any text there. The indexer checks the
 * cached text as a number in megahertz.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using ApplicationConfigurationTool.src.LogPanel;

namespace ApplicationConfigurationTool.src.ConfigurationPanel
{
    public class UCSystemXtoFrequencyData : ATA5702INotifyPropertyChanged, IDataErrorInfo
    {
        private string _xtoFrequency;

        public UCSystemXtoFrequencyData(ATA5702 config, UCLogPanel logPanel)
            : base(config, logPanel)
        {
            OnPropertyChanged(new PropertyChangedEventArgs("XtoFrequency"));
        }

        public String xtoFrequency
        {
            get
            {
                // Refreshing the cache here keeps the setter's comparison and the validation in
                // step with the product value.
                _xtoFrequency = _ata5702.product.xto;
                return _xtoFrequency;
            }
            set
            {
                if (_xtoFrequency != value)
                {
                    _xtoFrequency = value;
                    // The text is stored before validation runs, so an out-of-range or non-numeric
                    // entry still reaches the product settings.
                    _ata5702.product.xto = _xtoFrequency;
                    OnPropertyChanged(new PropertyChangedEventArgs("XtoFrequency"));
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
                if (name == "xtoFrequency")
                {
                    // Parsed with en-US so "26.0" means the same under every system locale. A
                    // comma decimal separator is not accepted as one, and text that is no number
                    // is reported like a frequency out of range.
                    double xtoF;
                    try
                    {
                        xtoF = Convert.ToDouble(_xtoFrequency, new CultureInfo("en-US"));
                    }
                    catch
                    {
                        string msg = "Invalid XTO frequency (number expected)";
                        _logPanel.AddMessage("[ERROR] " + msg);
                        return msg;
                    }
                    // The bounds are inclusive: 23.8 and 26.2 pass, while 26.25 is reported.
                    if (xtoF < 23.8 || xtoF > 26.2)
                    {
                        string msg = string.Empty;
                        msg = string.Format("XTO frequency {0}MHz Out Of Range (23.8MHz .. 26.2MHz)", xtoF);
                        // Logged again on every validation query. The returned message, without
                        // the log prefix, is the error text given back to the binding.
                        _logPanel.AddMessage("[ERROR] " + msg);
                        return msg;
                    }
                }
                return res;
            }
        }

        #endregion
    }
}
