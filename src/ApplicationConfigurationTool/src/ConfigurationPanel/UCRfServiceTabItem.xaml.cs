/*
 * RF service tab in which a combo box picks a service id. UCRfServiceTabItemData exposes that
 * service's name, start address and three channel frequencies as bound properties that are read
 * from and written to the ATA5702 configuration. A change of id is pushed to both the data object
 * and the embedded transmit configuration control. The data object then signals that all its
 * properties changed, so bindings re-read them for the new service. Getters always query the
 * configuration, so the backing fields only hold the last value read.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Globalization;

namespace ApplicationConfigurationTool.src.ConfigurationPanel
{
    /// <summary>
    /// Interaction logic for UCRfServiceTabItem.xaml
    /// </summary>
    public partial class UCRfServiceTabItem : UserControl
    {
        UCRfServiceTabItemData _data;
        UCRfServiceTxConfiguration _ucTxConfiguration;
        /// <summary>
        /// False while the constructor runs, so selection events raised while the XAML is built are
        /// ignored; _ucTxConfiguration is still null at that point.
        /// </summary>
        bool _isLoaded;

        public UCRfServiceTabItem(ATA5702 config, LogPanel.UCLogPanel logPanel)
        {
            _isLoaded = false;
            _data = new UCRfServiceTabItemData(config, logPanel);
            InitializeComponent();
            _ucTxConfiguration = new UCRfServiceTxConfiguration(config, logPanel);
            ccTxConfiguration.Content = _ucTxConfiguration;
            this.DataContext = _data;
            _isLoaded = true;
        }

        private void cbServiceIdChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_isLoaded)
            {
                ComboBox cb = sender as ComboBox;
                _data.serviceId = cb.SelectedIndex;
                // Both receivers get the index, so the tab and the transmit settings show the same
                // service.
                _ucTxConfiguration.serviceId = cb.SelectedIndex;
            }
        }

        private void cbServiceIdLoaded(object sender, RoutedEventArgs e)
        {
            if (_isLoaded)
            {
                // Loaded selects the stored service id in the combo box; the id starts at 0 unless
                // it has been changed.
                ComboBox cb = sender as ComboBox;
                // Set to initial input
                cb.SelectedIndex = _data.serviceId;
            }
        }
    }

    public class UCRfServiceTabItemData : ATA5702INotifyPropertyChanged
    {
        LogPanel.UCLogPanel _logPanel;

        int _serviceId;
        string _serviceName;
        string _serviceAddress;
        string _frequencyChannel0;
        string _frequencyChannel1;
        string _frequencyChannel2;

        /// <summary>
        /// The base is given the configuration and null; _ata5702, used by every property below,
        /// comes from the base.
        /// </summary>
        public UCRfServiceTabItemData(ATA5702 config, LogPanel.UCLogPanel logPanel) : base(config, null)
        {
            _logPanel = logPanel;
            // An empty property name tells WPF that every property changed, so all bindings read
            // their values again.
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(String.Empty));
        }

        /// <summary>
        /// Service Id property
        /// </summary>
        public int serviceId
        {
            get
            {
                return _serviceId;
            }
            set
            {
                if (_serviceId != value)
                {
                    _serviceId = value;
                    // Empty name again, so every service-dependent property is re-read for the new
                    // id; setting the same id raises nothing.
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(String.Empty));
                }
            }
        }

        /// <summary>
        /// Service Name property
        /// </summary>
        public string serviceName
        {
            get
            {
                // Read from the configuration on each get, so the value follows the current
                // service id.
                _serviceName = _ata5702.getEepromRfServiceName(_serviceId);
                return _serviceName;
            }
            set
            {
                if (_serviceName != value)
                {
                    _serviceName = value;
                    _ata5702.setEepromRfServiceName(_serviceId, _serviceName);

                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ServiceName"));
                }
            }
        }

        /// <summary>
        /// Service Address
        /// </summary>
        public string serviceAddress
        {
            get
            {
                _serviceAddress = _ata5702.getEepromRfServiceAddress(_serviceId);
                return _serviceAddress;
            }
            set
            {
                if (_serviceAddress != value)
                {
                    // value must be hexadecimal text that fits in 16 bits, with or without a 0x
                    // prefix; other text makes Convert.ToUInt16 throw before anything is stored.
                    bool memoryOverlap = check4Overlap(Convert.ToUInt16(value, 16));

                    if (!memoryOverlap)
                    {
                        _serviceAddress = value;
                        _ata5702.setEepromRfServiceAddress(_serviceId, _serviceAddress);

                        // High and Low Byte for Start Address from _serviceAddress
                        UInt16 temp = Convert.ToUInt16(_serviceAddress, 16);
                        // lByte goes to the _l setting and hByte to the _h setting below; for
                        // example 0x1234 gives lByte "0x34" and hByte "0x12".
                        String lByte = String.Format("0x{0:X02}", (temp & 0xFF));
                        String hByte = String.Format("0x{0:X02}", ((temp >> 8) & 0xFF));

                        // Interesting services needs to be configured

                        if (_serviceId == 0)
                        {
                            // Service 0 writes the Ser0 pointer pair; any other id writes the Ser1
                            // pair.
                            _ata5702.setEepromVariableSettingByName("g_sCustomerEEPromSection.eepRfTxSer0Ptr_l", lByte);
                            _ata5702.setEepromVariableSettingByName("g_sCustomerEEPromSection.eepRfTxSer0Ptr_h", hByte);
                        }
                        else
                        {
                            _ata5702.setEepromVariableSettingByName("g_sCustomerEEPromSection.eepRfTxSer1Ptr_l", lByte);
                            _ata5702.setEepromVariableSettingByName("g_sCustomerEEPromSection.eepRfTxSer1Ptr_h", hByte);
                        }
                    }
                    else
                    {
                        // error
                        String logMsg = String.Format("[ERROR] Memory Overlapping - Ignored input");
                        // On overlap the address, the pointers and the configuration are left
                        // unchanged; check4Overlap has already logged each conflicting variable.
                        _logPanel.AddMessage(logMsg);
                    }
                    // Raised whether or not the address was accepted.
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ServiceAddress"));
                }
            }
        }

        /// <summary>
        /// Check for Overlap between Service and other Memory Entries
        /// </summary>
        private bool check4Overlap(int startAddress)
        {
            bool retVal = false;

            // Size comes from the configuration for the current service; a size of zero or less
            // skips the loop and reports no overlap.
            int size = _ata5702.getRfServiceSize(_serviceId);

            for (int i = 0; i < size; i++)
            {
                // Rebuilt from the eeprom for each byte checked; for example, start 0x100 with
                // size 4 checks 0x100 to 0x103.
                ATA5702_AddressDictionary addrDict = new ATA5702_AddressDictionary(_ata5702.eeprom);
                if (addrDict.containsKey(startAddress+i))
                {
                    String varName = addrDict.getName(startAddress + i);
                    String outMsg = String.Format("[ERROR] Address already used by {0}", varName);
                    _logPanel.AddMessage(outMsg);
                    // The loop does not stop at the first hit, so every used address in the range
                    // is logged.
                    retVal = true;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Frequency of channel 0 in MHz
        /// </summary>
        public string frequencyChannel0
        {
            get
            {
                // Formatted with two decimals and en-US rules, so the decimal separator is a dot
                // whatever the system culture.
                _frequencyChannel0 = _ata5702.getFrequencyInMhz(_serviceId, 0).ToString("0.00", CultureInfo.CreateSpecificCulture("en-US"));
                return _frequencyChannel0;
            }
            set
            {
                _frequencyChannel0 = value;
                _ata5702.setFrequencyInMhz(_serviceId, 0, Convert.ToDouble(_frequencyChannel0, new CultureInfo("en-US")));
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("FrequencyChannel0"));
            }
        }

        /// <summary>
        /// Frequency of channel 1 in MHz
        /// </summary>
        public string frequencyChannel1
        {
            get
            {
                _frequencyChannel1 = _ata5702.getFrequencyInMhz(_serviceId, 1).ToString("0.00", CultureInfo.CreateSpecificCulture("en-US"));
                return _frequencyChannel1;
            }
            set
            {
                _frequencyChannel1 = value;
                // Same pattern as channel 0, for channel index 1.
                _ata5702.setFrequencyInMhz(_serviceId, 1, Convert.ToDouble(_frequencyChannel1, new CultureInfo("en-US")));
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("FrequencyChannel1"));
            }
        }

        /// <summary>
        /// Frequency of channel 2 in MHz
        /// </summary>
        public string frequencyChannel2
        {
            get
            {
                _frequencyChannel2 = _ata5702.getFrequencyInMhz(_serviceId, 2).ToString("0.00", CultureInfo.CreateSpecificCulture("en-US"));
                return _frequencyChannel2;
            }
            set
            {
                _frequencyChannel2 = value;
                // Same pattern, for channel index 2.
                _ata5702.setFrequencyInMhz(_serviceId, 2, Convert.ToDouble(_frequencyChannel2, new CultureInfo("en-US")));
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("FrequencyChannel2"));
            }
        }
    }
}
