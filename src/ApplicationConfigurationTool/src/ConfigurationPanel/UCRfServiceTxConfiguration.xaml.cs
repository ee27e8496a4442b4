/*
 * Provides the WPF control for one RF service's transmit settings and the binding object behind
 * it. The control creates a UCRfServiceTxConfigurationData, makes it the DataContext and forwards
 * the service number set by its owner. Each bindable property reads its value live from the shared
 * ATA5702 configuration for the current service on every get. It converts between the
 * configuration's values and the text or int the view shows, such as int flags, hex text and en-US
 * decimal text. It writes back through the matching setter, and most setters then raise a change
 * notification. Changing serviceId notifies all properties at once, so every binding re-reads for
 * the newly selected service.
 */
using System;
using System.Windows.Controls;
using System.ComponentModel;
using System.Globalization;
using ApplicationConfigurationTool.src.LogPanel;


namespace ApplicationConfigurationTool.src.ConfigurationPanel
{
    /// <summary>
    /// Interaction logic for UCRfServiceTxConfiguration.xaml
    /// </summary>
    public partial class UCRfServiceTxConfiguration : UserControl
    {
        UCRfServiceTxConfigurationData _data;

        public UCRfServiceTxConfiguration(ATA5702 config, UCLogPanel logPanel)
        {
            // The data object exists before InitializeComponent and becomes the DataContext after
            // it, so the bindings in the XAML resolve against this instance.
            _data = new UCRfServiceTxConfigurationData(config, logPanel);
            InitializeComponent();
            this.DataContext = _data;
        }

        /// <summary>
        /// Write-only; the owner assigns it to choose the service shown, and the data object
        /// decides whether a refresh is needed.
        /// </summary>
        public int serviceId
        {
            set { _data.serviceId = value; }
        }
    }


    /// <summary>
    /// Implements all properties that are necessary for
    /// binding 
    /// </summary>
    /// <remarks>
    /// Note that this class may only use values that exist both in the new
    /// and in the old configuration tool. If any new values are required that
    /// do not exist in the old configuration tool that a new version of the
    /// ATA5702 class must be implemented. The name ATA5702 should not get
    /// changed to let both implementations coexist.
    /// </remarks>
    public class UCRfServiceTxConfigurationData : ATA5702INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// Service index that every accessor passes to _ata5702.
        /// </summary>
        private int _serviceId;
        
        private int _txModulation;//Valid range 0...1  Min 0x00: TxModulation_FSK | Max 0x01: TxModulation_ASK
        private string _fskFreqDeviation; //Valid range 10 kHz ... 380 kHz
        private string _dataRate;//Valid range 2.4 kBaud...160.2 kBaud

        private int _coding;
        private bool _gaussShapingEnable;
        private int _btsel; //Valid range 0...3  Min 0x00: BTSEL_1 | Max 0x03: BTSEL_2088
        
        private bool _preEmphasisEnable;
        
        private bool _askShapingEnable;
        private int _askShapingDivider;//Valid range 12...4095 

        private bool _inverseDataPolarity;
        private int _dataOrder;//Valid range DataOrder_MSB=0 < DataOrder_LSB=1
        
        private string _txPreambleBufferFillLevel;
        private string _txBufferFillLevel;//Valid range >= 0x00

        private bool _stopSequenceEnable;
        private bool _holdLastSymbol;
        private int _stopSequenceLength;//Valid range 0...3  Min 0x00: STOPSEQUENCE_LENGTH_4 | Max 0x03: STOPSEQUENCE_LENGTH_16
        private int _stopSequencePattern;//Valid range 0...15  Min 0x00: 0xC51D | Max 0x0F: 0xBB37

        private string _telegramLength;//Valid range 2 Byte ..28 Byte
        private bool _crcEnable;
        private int _crcLength;

        private string _crcPolynomial;//Valid range 0x0001...0xFFFF
        private string _crcInitValue;//Valid range 0x0000...0XFFFF
        private string _crcSkipBits;//Valid range 0x00...0x07
        
        private string _transmitPower;// Valid range -33 to 12 dBm

        private int _antennaTuning;//Valid range 0...255
        private int _vcoTuning;//Valid range 0...255

        private bool _ssmpldt;
        private int _ssmfbr;
        private string _txSysEvent;
        private string _txPreambleSysEvent;
        /// <param name="config">
        /// Must be created in advance (should be created in the mainwindow)
        /// to support multiple instances of ATA5702UserControl classes.
        /// </param>
        /// <remarks>
        /// The _serviceId is a class variable that must be updated from the
        /// outside by the Owning class.
        /// </remarks>
        public UCRfServiceTxConfigurationData(ATA5702 config, UCLogPanel logPanel)
            : base(config, logPanel)
        {
            // Service 0 is addressed until the owner assigns serviceId.
            _serviceId = 0;
        }
        /// <summary>
        /// Gets called if the object this instance belongs to gets
        /// selected in the UCMasterFile. This is the signal to update 
        /// the current tx configuration.
        /// </summary>
        public int serviceId
        {
            get
            {
                return _serviceId;
            }
            set
            {
                // Only a different number triggers a refresh. The empty property name raised below
                // tells WPF that all properties changed, so every bound getter runs again against
                // the new service.
                if (serviceId != value)
                {
                    _serviceId = value;
                   
                    // Update the property content
                    OnPropertyChanged(new PropertyChangedEventArgs(string.Empty));
                }
            }
        }
        /// <summary>
        /// The getter turns the boolean modulation flag into an index, true giving 1 and false
        /// giving 0. The setter treats only 1 as true, so any other value writes false.
        /// </summary>
        public int txModulation
        {
            get
            {
                _txModulation = _ata5702.getTxModulation(_serviceId) == true ? 1 : 0;
                return _txModulation;
            }
            set
            {
                _txModulation = value;
                _ata5702.setTxModulation(_serviceId, _txModulation == 1 ? true : false);
                // The raised name starts with a capital letter, while the property is lowerCamel;
                // WPF bindings match it ignoring case, so a binding on txModulation is refreshed.
                OnPropertyChanged(new PropertyChangedEventArgs("TxModulation"));
            }
        }
        /// <summary>
        /// Deviation is en-US text with two decimals, so 19.5 kHz shows as "19.50" whatever the
        /// user's locale. The setter parses with the same culture and throws FormatException on
        /// text that is not a number.
        /// </summary>
        public string fskFreqDeviation
        {
            get
            {
                _fskFreqDeviation = _ata5702.getTxDeviationInKHz(_serviceId).ToString("0.00", CultureInfo.CreateSpecificCulture("en-US"));
                return _fskFreqDeviation;
            }
            set
            {
                _fskFreqDeviation = value;
                _ata5702.setTxDeviationInKHz(_serviceId, Convert.ToDouble(_fskFreqDeviation, new CultureInfo("en-US")));
                OnPropertyChanged(new PropertyChangedEventArgs("FskFreqDeviation"));
            }
        }
        /// <summary>
        /// Same en-US two-decimal text as fskFreqDeviation; a rate of 38.4 kBaud reads "38.40".
        /// </summary>
        public string dataRate
        {
            get
            {
                _dataRate = _ata5702.getBitRateInKbps(_serviceId).ToString("0.00", CultureInfo.CreateSpecificCulture("en-US"));
                return _dataRate;
            }
            set
            {
                _dataRate = value;
                _ata5702.setBitRateInKbps(_serviceId, Convert.ToDouble(_dataRate, new CultureInfo("en-US")));
                OnPropertyChanged(new PropertyChangedEventArgs("DataRate"));
            }
        }
        
        /// <summary>
        /// Int view of the TMNRZE flag: true reads as 1, and the setter writes true only for 1.
        /// </summary>
        public int coding
        {
            get
            {
                _coding = _ata5702.getTMNRZE(_serviceId) == true ? 1 : 0;
                return _coding;
            }
            set
            {
                _coding = value;
                _ata5702.setTMNRZE(_serviceId, _coding == 1 ? true : false);
                OnPropertyChanged(new PropertyChangedEventArgs("Coding"));
            }
        }
        public bool gaussShapingEnable
        {
            get
            {
                _gaussShapingEnable = _ata5702.getGAUSS(_serviceId);
                return _gaussShapingEnable;
            }
            set
            {
                _gaussShapingEnable = value;
                _ata5702.setGAUSS(_serviceId, _gaussShapingEnable);
                OnPropertyChanged(new PropertyChangedEventArgs("GaussShapingEnable"));
            }
        }
        /// <summary>
        /// Passed through as an int with no range check in this class.
        /// </summary>
        public int btsel
        {
            get
            {
                _btsel = _ata5702.getBTSEL(_serviceId);
                return _btsel;
            }
            set
            {
                _btsel = value;
                _ata5702.setBTSEL(_serviceId, _btsel);
                OnPropertyChanged(new PropertyChangedEventArgs("Btsel"));
            }
        }
        public bool preEmphasisEnable
        {
            get
            {
                _preEmphasisEnable = _ata5702.getPREE(_serviceId);
                return _preEmphasisEnable;
            }
            set
            {
                _preEmphasisEnable = value;
                _ata5702.setPREE(_serviceId, _preEmphasisEnable);
                OnPropertyChanged(new PropertyChangedEventArgs("PreEmphasisEnable"));
            }
        }
        public bool askShapingEnable
        {
            get
            {
                _askShapingEnable = _ata5702.getAskShaping(_serviceId);
                return _askShapingEnable;
            }
            set
            {
                _askShapingEnable = value;
                _ata5702.setAskShaping(_serviceId, _askShapingEnable);
                OnPropertyChanged(new PropertyChangedEventArgs("AskShapingEnable"));
            }
        }
        public int askShapingDivider
        {
            get
            {
                _askShapingDivider = _ata5702.getASDIV(_serviceId);
                return _askShapingDivider;
            }
            set
            {
                _askShapingDivider = value;
                _ata5702.setASDIV(_serviceId, _askShapingDivider);
                OnPropertyChanged(new PropertyChangedEventArgs("AskShapingDivider"));
            }
        }
        public bool inverseDataPolarity
        {
            get
            {
                _inverseDataPolarity = _ata5702.getTMPOL(_serviceId);
                return _inverseDataPolarity;
            }
            set
            {
                _inverseDataPolarity = value;
                _ata5702.setTMPOL(_serviceId, _inverseDataPolarity);
                OnPropertyChanged(new PropertyChangedEventArgs("InverseDataPolarity"));
            }
        }
        /// <summary>
        /// Here the setter maps only 0 to false and any other value to true, unlike txModulation
        /// and coding, which map only 1 to true.
        /// </summary>
        public int dataOrder
        {
            get
            {
                _dataOrder = _ata5702.getTMLSB(_serviceId) == true ? 1 : 0;
                return _dataOrder;
            }
            set
            {
                _dataOrder = value;
                _ata5702.setTMLSB(_serviceId, _dataOrder == 0 ? false : true);
                OnPropertyChanged(new PropertyChangedEventArgs("DataOrder"));
            }
        }
        /// <summary>
        /// Shown as at least two hex digits, so 8 reads "0x08". The setter parses base 16, which
        /// accepts both "0x08" and "08" and throws FormatException on other text.
        /// </summary>
        public string txPreambleBufferFillLevel
        {
            get
            {
                _txPreambleBufferFillLevel = string.Format("0x{0:X02}", _ata5702.getStartPreambleFillLevel(_serviceId));
                return _txPreambleBufferFillLevel;
            }
            set
            {
                _txPreambleBufferFillLevel = value;
                _ata5702.setStartPreambleFillLevel(_serviceId, Convert.ToInt32(_txPreambleBufferFillLevel, 16));
                OnPropertyChanged(new PropertyChangedEventArgs("TxPreambleBufferFillLevel"));
            }
        }
        public string txBufferFillLevel
        {
            get
            {
                _txBufferFillLevel = string.Format("0x{0:X02}", _ata5702.getStartTxDataFillLevel(_serviceId));
                return _txBufferFillLevel;
            }
            set
            {
                _txBufferFillLevel = value;
                // The serviceId property is used here instead of the field; its getter returns
                // _serviceId, so the same service is written.
                _ata5702.setStartTxDataFillLevel(serviceId, Convert.ToInt32(_txBufferFillLevel, 16));
                OnPropertyChanged(new PropertyChangedEventArgs("TxBufferFillLevel"));
            }
        }
        public bool stopSequenceEnable
        {
            get
            {
                _stopSequenceEnable = _ata5702.getTMSSE(_serviceId);
                return _stopSequenceEnable;
            }
            set
            {
                _stopSequenceEnable = value;
                _ata5702.setTMSSE(_serviceId, _stopSequenceEnable);
                OnPropertyChanged(new PropertyChangedEventArgs("StopSequenceEnable"));
            }
        }
        public bool holdLastSymbol
        {
            get
            {
                _holdLastSymbol = _ata5702.getTMSSH(_serviceId);
                return _holdLastSymbol;
            }
            set
            {
                _holdLastSymbol = value;
                _ata5702.setTMSSH(_serviceId, _holdLastSymbol);
                OnPropertyChanged(new PropertyChangedEventArgs("HoldLastSymbol"));
            }
        }
        /// <summary>
        /// Length and pattern are codes, as listed in the field comments, passed through unchanged.
        /// </summary>
        public int stopSequenceLength
        {
            get
            {
                _stopSequenceLength = _ata5702.getTMSSL(_serviceId) ;
                return _stopSequenceLength;
            }
            set
            {
                _stopSequenceLength = value;
                _ata5702.setTMSSL(_serviceId, _stopSequenceLength);
                OnPropertyChanged(new PropertyChangedEventArgs("StopSequenceLength"));
            }
        }
        public int stopSequencePattern
        {
            get
            {
                _stopSequencePattern = _ata5702.getTMSSP(_serviceId);
                return _stopSequencePattern;
            }
            set
            {
                _stopSequencePattern = value;
                _ata5702.setTMSSP(_serviceId, _stopSequencePattern);
                OnPropertyChanged(new PropertyChangedEventArgs("StopSequencePattern"));
            }
        }
        /// <summary>
        /// Uses the same hex text as the fill levels; 28 bytes reads "0x1C".
        /// </summary>
        public string telegramLength
        {
            get
            {
                _telegramLength = string.Format("0x{0:X02}", _ata5702.getTMTL(_serviceId));
                return _telegramLength;
            }
            set
            {
                _telegramLength = value;
                _ata5702.setTMTL(serviceId, Convert.ToInt32(_telegramLength, 16));
                OnPropertyChanged(new PropertyChangedEventArgs("TelegramLength"));
            }
        }
        public bool crcEnable
        {
            get
            {
                _crcEnable = _ata5702.getTMCRCE(_serviceId);
                return _crcEnable ;
            }
            set
            {
                _crcEnable = value;
                _ata5702.setTMCRCE(_serviceId, _crcEnable);
                OnPropertyChanged(new PropertyChangedEventArgs("CrcEnable"));
            }
        }
        public int crcLength
        {
            get
            {
                _crcLength = _ata5702.getTMCRCSE(_serviceId);
                return _crcLength;
            }
            set
            {
                _crcLength = value;
                _ata5702.setTMCRCSE(_serviceId, _crcLength);
                OnPropertyChanged(new PropertyChangedEventArgs("CrcLength"));
            }
        }
        /// <summary>
        /// Polynomial and init value show at least four hex digits, so 5 reads "0x0005". Setter
        /// text is parsed base 16, and text that is not hex throws FormatException.
        /// </summary>
        public string crcPolynomial
        {
            get
            {
                _crcPolynomial = string.Format("0x{0:X04}",_ata5702.getTMCP(serviceId));
                return _crcPolynomial;
            }
            set
            {
                _crcPolynomial = value;
                int crcPolynomialVal = Convert.ToInt32(_crcPolynomial, 16);
                _ata5702.setTMCP(serviceId, crcPolynomialVal);
                OnPropertyChanged(new PropertyChangedEventArgs("CrcPolynomial"));
            }
        }
        public string crcInitValue
        {
            get
            {
                _crcInitValue = string.Format("0x{0:X04}", _ata5702.getTMCI(serviceId));
                return _crcInitValue;
            }
            set
            {
                _crcInitValue = value;
                int crcInitValueVal = Convert.ToInt32(_crcInitValue, 16);
                _ata5702.setTMCI(serviceId, crcInitValueVal);
                OnPropertyChanged(new PropertyChangedEventArgs("CrcInitValue"));
            }
        }
        /// <summary>
        /// Raw text stored under bTMCSB, passed through unconverted. The setter writes and raises
        /// CrcSkipBits only when the text differs from the value last read or written.
        /// </summary>
        public string crcSkipBits
        {
            get
            {
                _crcSkipBits = _ata5702.getEepromRfServiceVariableSettingByName(_serviceId, "bTMCSB");
                return _crcSkipBits;
            }
            set
            {
                if(_crcSkipBits != value)
                {
                    _crcSkipBits = value;
                    _ata5702.setEepromRfServiceVariableSettingByName(_serviceId, "bTMCSB", _crcSkipBits);
                    OnPropertyChanged(new PropertyChangedEventArgs("CrcSkipBits"));
                }
            }
        }

        /// <summary>
        /// The configuration stores a PA register value. The getter reads it with getFEPAC and
        /// converts it to dBm via getPower. The setter parses the en-US dBm text and converts it
        /// back with getPacr before writing it with setFEPAC.
        /// </summary>
        public string transmitPower
        {
            get
            {
                int Pacr = _ata5702.getFEPAC(_serviceId);
                double Power = _ata5702.getPower(_serviceId, Pacr);
                _transmitPower = Power.ToString("0.00", CultureInfo.CreateSpecificCulture("en-US"));
                return _transmitPower;
            }
            set
            {
                _transmitPower = value;
                double Power = Convert.ToDouble(_transmitPower, new CultureInfo("en-US"));
                _ata5702.setFEPAC(_serviceId, _ata5702.getPacr(_serviceId, Power));
                OnPropertyChanged(new PropertyChangedEventArgs("TransmitPower"));
            }
        }

        /// <summary>
        /// Antenna and VCO tuning are passed through as ints; the field comments give 0 to 255.
        /// </summary>
        public int antennaTuning
        {
            get
            {
                _antennaTuning = _ata5702.getFEAT(_serviceId);
                return _antennaTuning;
            }
            set
            {
                _antennaTuning = value;
                _ata5702.setFEAT(_serviceId, _antennaTuning);
                OnPropertyChanged(new PropertyChangedEventArgs("AntennaTuning"));
            }
        }

        public int vcoTuning
        {
            get
            {
                _vcoTuning = _ata5702.getFEVCT(_serviceId);
                return _vcoTuning;
            }
            set
            {
                _vcoTuning = value;
                _ata5702.setFEVCT(_serviceId, _vcoTuning);
                OnPropertyChanged(new PropertyChangedEventArgs("VcoTuning"));
            }
        }

        /// <summary>
        /// Bit 5 (mask 0x20) of ssmfbr, so 0x25 reads true and 0x05 reads false. It goes through
        /// the ssmfbr getter and so reads the configuration every time.
        /// </summary>
        public bool ssmpldt
        {
            get
            {
                _ssmpldt = (ssmfbr & 1 << 5) == 1 << 5 ? true : false;
                return _ssmpldt;
            }
            set
            {
                _ssmpldt = value;
                // Clearing and then setting the bit are each a read-modify-write through the
                // ssmfbr property. Starting from 0x05, setting true writes nothing in the first
                // step and 0x25 in the second. Starting from 0x25, setting false writes 0x05 first
                // and then finds no change.
                ssmfbr &= ~(1 << 5);
                ssmfbr |= (_ssmpldt == true ? 1 : 0) << 5;
                OnPropertyChanged(new PropertyChangedEventArgs("Ssmpldt"));
            }
        }

        /// <summary>
        /// Parsed from the hex text under bSSMFBR as an unsigned 16-bit value. The setter formats
        /// with at least two hex digits, so 37 becomes "0x25". It raises no change notification, so
        /// callers such as ssmpldt raise their own.
        /// </summary>
        public int ssmfbr
        {
            get
            {
                string ssmfbrHexString = _ata5702.getEepromRfServiceVariableSettingByName(_serviceId, "bSSMFBR");
                _ssmfbr = Convert.ToUInt16(ssmfbrHexString, 16);
                return _ssmfbr;
            }
            set
            {
                // In a compound assignment the getter runs first and refreshes _ssmfbr from the
                // configuration, so this comparison is against the stored value.
                if (_ssmfbr != value)
                {
                    _ssmfbr = value;
                    string ssmfbrString = string.Format("0x{0:X02}", _ssmfbr);
                    _ata5702.setEepromRfServiceVariableSettingByName(_serviceId, "bSSMFBR", ssmfbrString);
                }
            }
        }

        /// <summary>
        /// Both system event settings are raw strings, under bTxSysEvent and bTxPreambleSysEvent.
        /// As with crcSkipBits, the setter writes and notifies only on a changed value.
        /// </summary>
        public string txSysEvent
        {
            get
            {
                _txSysEvent = _ata5702.getEepromRfServiceVariableSettingByName(_serviceId, "bTxSysEvent");
                return _txSysEvent;
            }
            set
            {
                if (_txSysEvent != value)
                {
                    _txSysEvent = value;
                    _ata5702.setEepromRfServiceVariableSettingByName(_serviceId, "bTxSysEvent", _txSysEvent);
                    OnPropertyChanged(new PropertyChangedEventArgs("TxSysEvent"));
                }
            }
        }

        public string txPreambleSysEvent
        {
            get
            {
                _txPreambleSysEvent = _ata5702.getEepromRfServiceVariableSettingByName(_serviceId, "bTxPreambleSysEvent");
                return _txPreambleSysEvent;
            }
            set
            {
                if (_txPreambleSysEvent != value)
                {
                    _txPreambleSysEvent = value;
                    _ata5702.setEepromRfServiceVariableSettingByName(_serviceId, "bTxPreambleSysEvent", _txPreambleSysEvent);
                    OnPropertyChanged(new PropertyChangedEventArgs("TxPreambleSysEvent"));
                }
            }
        }

        #region IDataErrorInfo Members

        /// <summary>
        /// Error and the indexer return null for every name, so WPF validation through
        /// IDataErrorInfo reports no errors for these bindings. Bad text shows up instead as the
        /// parse exceptions thrown in the setters.
        /// </summary>
        public string Error
        {
            get { return null; }
        }

        public string this[string name]
        {
            get
            {
                string result = null;

                return result;
            }
        }
        #endregion
    }
}
