using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ApplicationConfigurationTool.src.ConfigurationPanel
{
    /// <summary>
    /// Interaction logic for UCTransponderTabItem.xaml
    /// </summary>
    public partial class UCTransponderTabItem : System.Windows.Controls.UserControl    
    {
        private UCTransponderTabItemData _data;
        private Boolean isLoaded;
        /// <summary>
        /// Each handler below reads a hex string register from the data object, changes only its
        /// own bits and writes the whole byte back as "0xNN", so the other fields in the same
        /// register are preserved.
        /// </summary>
        public UCTransponderTabItem(ATA5702 config)
        {

            // isLoaded stays false until the DataContext is set, so Loaded or SelectionChanged
            // events raised during InitializeComponent do not read or overwrite registers before
            // the data object exists.
            isLoaded = false;
            _data = new UCTransponderTabItemData(config);

            InitializeComponent();

            this.DataContext = _data;
            // From here on, every handler may parse and rewrite the register strings.
            this.isLoaded = true;



        }


        #region *****EVENTS HANDLERS*****

        /// <summary>
        /// Load the Transponder Detect Header from EEPTPCONFIG register in the ATAconfig
        /// </summary>
        private void cbTransponderDetectHeaderLoaded(object sender, RoutedEventArgs e)
        {

            // Bit 7 (0x80) selects the header mode: index 1 when set, index 0 when clear. For
            // example 0x85 gives index 1 and 0x05 gives index 0.
            if (isLoaded)
            {
                System.Windows.Controls.ComboBox source = sender as System.Windows.Controls.ComboBox;
                //Get the binary equivalent
                int c = Convert.ToInt16(_data.eepTpConfig, 16);
                // AND the integer equivalnet wirh the 7th bit mask
                // if the result was 1 set the selected index to long header mode, otherwise ser to short header mode
                source.SelectedIndex = (c & 0x80) == 0x80 ? 1 : 0;
            }
        }

        /// <summary>
        /// Writes bit 7 back from the selection; any index other than 1 clears it. For example 0xA5
        /// with index 0 becomes 0x25.
        /// </summary>
        private void cbTransponderDetectHeaderChanged(object sender, SelectionChangedEventArgs e)
        {
            if (isLoaded)
            {
                System.Windows.Controls.ComboBox source = sender as System.Windows.Controls.ComboBox;

                //Get the binary equivalent
                int c = Convert.ToInt16(_data.eepTpConfig, 16);
                //Clear the 7 bit of the current binary equivalent
                c = c & ~(1 << 7);

                // Check the value of the combo box selection index
                // if the selected index is 1 then set the 7 bit in the previous changed binary
                c = c | (source.SelectedIndex == 1 ? 0x80 : 0);

                //Convert the new binary and set the new value in the EEPTPCONFIG register of the ATAconfig" 
                _data.eepTpConfig = String.Format("0x{0:X02}", c);
            }
        }


        /// <summary>
        /// Load the Transponder Key Select from EEPTPCONFIG register in the ATAconfig
        /// </summary>
        private void cbTransponderKeySelectLoaded(object sender, RoutedEventArgs e)
        {
            if (isLoaded)
            {
                System.Windows.Controls.ComboBox source = sender as System.Windows.Controls.ComboBox;

                //Get the binary equivalent
                int c = Convert.ToInt16(_data.eepTpConfig, 16);
                // AND the integer equivalnet wirh the 5th bit mask
                // if the result was 1 set the selected index to AES128, otherwise set to 64 bit
                source.SelectedIndex = (c & 0x20) == 0x20 ? 1 : 0;
            }
        }

        /// <summary>
        /// Only bit 5 (0x20) changes; bits 7, 2 and 0 of the same register belong to the other
        /// combo boxes.
        /// </summary>
        private void cbTransponderKeySelectChanged(object sender, SelectionChangedEventArgs e)
        {
            if (isLoaded)
            {
                System.Windows.Controls.ComboBox source = sender as System.Windows.Controls.ComboBox;

                //Get the binary equivalent
                int c = Convert.ToInt16(_data.eepTpConfig, 16);
                //Clear the 5 bit of the current binary equivalent
                c = c & ~(1 << 5);

                // Check the value of the combo box selection index
                // if the selected index is 1 then set the 5 bit in the previous changed binary
                c = c | (source.SelectedIndex == 1 ? 0x20 : 0);

                //Convert the new binary and set the new value in the EEPTPCONFIG register of the ATAconfig" 
                _data.eepTpConfig = String.Format("0x{0:X02}", c);
            }
        }


        /// <summary>
        /// Load the Data Check Disable from EEPTPCONFIG register in the ATAconfig
        /// </summary>
        private void cbTransponderDataCheckDisableLoaded(object sender, RoutedEventArgs e)
        {
            if (isLoaded)
            {
                System.Windows.Controls.ComboBox source = sender as System.Windows.Controls.ComboBox;

                //Get the binary equivalent
                int c = Convert.ToInt16(_data.eepTpConfig, 16);
                // AND the integer equivalnet wirh the 1st bit mask
                // if the result was 1 set the selected index to disabled, otherwise set to enabled
                source.SelectedIndex = (c & 0x01) == 0x01 ? 1 : 0;
            }
        }

        /// <summary>
        /// Bit 0 is the only bit this handler touches; selection index 1 sets it and any other
        /// index clears it.
        /// </summary>
        private void cbTransponderDataCheckDisableChanged(object sender, SelectionChangedEventArgs e)
        {
            if (isLoaded)
            {
                System.Windows.Controls.ComboBox source = sender as System.Windows.Controls.ComboBox;

                //Get the binary equivalent
                int c = Convert.ToInt16(_data.eepTpConfig, 16);
                //Clear the 1 bit of the current binary equivalent
                c = c & ~(1 << 0);

                // Check the value of the combo box selection index
                // if the selected index is 1 then set the 1 bit in the previous changed binary
                c = c | (source.SelectedIndex == 1 ? 0x01 : 0);

                //Convert the new binary and set the new value in the EEPTPCONFIG register of the ATAconfig" 
                _data.eepTpConfig = String.Format("0x{0:X02}", c);
            }
        }


        /// <summary>
        /// Load the Crypto Mode from EEPTPCONFIG register in the ATAconfig
        /// </summary>
        private void cbTransponderCryptoModeLoaded(object sender, RoutedEventArgs e)
        {
            if (isLoaded)
            {
                System.Windows.Controls.ComboBox source = sender as System.Windows.Controls.ComboBox;

                //Get the binary equivalent
                int c = Convert.ToInt16(_data.eepTpConfig, 16);
                // AND the integer equivalnet wirh the 3st bit mask
                // if the result was 1 set the selected index to 1, otherwise set to 0
                source.SelectedIndex = (c & 0x04) == 0x04 ? 1 : 0;
            }
        }

        /// <summary>
        /// Bit 2 (0x04) is the crypto mode bit; for example 0x80 with index 1 becomes 0x84.
        /// </summary>
        private void cbTransponderCryptoModeChanged(object sender, SelectionChangedEventArgs e)
        {
            if (isLoaded)
            {
                System.Windows.Controls.ComboBox source = sender as System.Windows.Controls.ComboBox;

                //Get the binary equivalent
                int c = Convert.ToInt16(_data.eepTpConfig, 16);
                //Clear the 3 bit of the current binary equivalent
                c = c & ~(1 << 2);

                // Check the value of the combo box selection index
                // if the selected index is 1 then set the 3 bit in the previous changed binary
                c = c | (source.SelectedIndex == 1 ? 0x04 : 0);

                //Convert the new binary and set the new value in the EEPTPCONFIG register of the ATAconfig" 
                _data.eepTpConfig = String.Format("0x{0:X02}", c);
            }
        }


        /// <summary>
        /// Load the Transponder MODE from EEPTPCR1 register in the ATAconfig
        /// </summary>
        private void cbTransponderModeLoaded(object sender, RoutedEventArgs e)
        {
            // Bit 7 takes priority: when it is set the result is index 2 whatever bit 2 holds, so
            // 0x84 and 0x80 both give index 2.
            if (isLoaded)
            {
                System.Windows.Controls.ComboBox source = sender as System.Windows.Controls.ComboBox;

                //Get the binary equivalent
                int c = Convert.ToInt16(_data.eepTPCR1, 16);

                // AND the integer equivalnet wirh the 8st bit mask
                // if the result was 1 set the selected index to Low Frequency mode with stop bit
                if ((c & 0x80) == 0x80)
                {
                    source.SelectedIndex = 2;
                    // Returning here keeps bit 2 from overriding index 2.
                    return;
                }
                
                // AND the integer equivalnet wirh the 3st bit mask
                // if the result was 1 set the selected index to FSK  mode, otherwise set to ASK Mode             
                source.SelectedIndex = (c & 0x04) == 0x04 ? 1 : 0;
            }
        }

        /// <summary>
        /// Both mode bits are cleared first so that at most one of them is set afterwards; index 0
        /// leaves both clear. For example 0x84 with index 1 becomes 0x04.
        /// </summary>
        private void cbTransponderModeChanged(object sender, SelectionChangedEventArgs e)
        {
            if (isLoaded)
            {
                System.Windows.Controls.ComboBox source = sender as System.Windows.Controls.ComboBox;

                //Get the binary equivalent
                int c = Convert.ToInt16(_data.eepTPCR1, 16);
                //Clear the 3 & 7 bit of the current binary equivalent
                c = c & ~(1 << 2);
                // Without this clear, switching from index 2 to index 1 would leave bit 7 set, and
                // reading back would show index 2.
                c = c & ~(1 << 7);

                // Check the value of the combo box selection index
                // if the selected index is 1 then set the 3 bit, if it is 2 set the 7th bit
                switch (source.SelectedIndex)
                {
                    case 1:
                        c = c | 0x04;
                        break;

                    case 2:
                        c = c | 0x80;
                        break;

                }
                //Convert the new binary and set the new value in the EEPTPCR1 register of the ATAconfig" 
                _data.eepTPCR1 = String.Format("0x{0:X02}", c);
            }
        }


        /// <summary>
        /// Load the Bit Rate from EEPTPCR1 register in the ATAconfig
        /// </summary>
        private void cbTransponderBitRateLoaded(object sender, RoutedEventArgs e)
        {
            // Bit 4 (0x10) gives index 1 when set, otherwise index 0.
            if (isLoaded)
            {
                System.Windows.Controls.ComboBox source = sender as System.Windows.Controls.ComboBox;

                //Get the binary equivalent
                int c = Convert.ToInt16(_data.eepTPCR1, 16);

                // AND the integer equivalent wirh the 5st bit mask
                // if the result was 1 set the selected index to 32 us mode, otherwise set to 16 us Mode             
                source.SelectedIndex = (c & 0x10) == 0x10 ? 1 : 0;
            }
        }

        /// <summary>
        /// Only index 1 sets bit 4; any other index leaves it cleared.
        /// </summary>
        private void cbTransponderBitRateChanged(object sender, SelectionChangedEventArgs e)
        {
            if (isLoaded)
            {
                System.Windows.Controls.ComboBox source = sender as System.Windows.Controls.ComboBox;

                //Get the binary equivalent
                int c = Convert.ToInt16(_data.eepTPCR1, 16);
                //Clear the 5 bit of the current binary equivalent
                c = c & ~(1 << 4);

                // Check the value of the combo box selection index
                // if the selected index is 1 then set the 5 bit in the previous changed binary            
                switch (source.SelectedIndex)
                {
                    case 1:
                        c = c | 0x10;
                        break;

                }
                //Convert the new binary and set the new value in the EEPTPCR1 register of the ATAconfig" 
                _data.eepTPCR1 = String.Format("0x{0:X02}", c);
            }
        }

        /// <summary>
        /// Load the FIELD_CLOCK_PRESCALER from EEPTPCR1 register in the ATAconfig
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbTransponderFieldClockPrescalerLoaded(object sender, RoutedEventArgs e)
        {
            // Bits 6..5 hold a 2-bit value that maps directly to the index 0..3. For example 0x40
            // gives 2.
            if (isLoaded)
            {
                System.Windows.Controls.ComboBox source = sender as System.Windows.Controls.ComboBox;

                //Get the binary equivalent
                int c = Convert.ToInt16(_data.eepTPCR1, 16);
                // Shift Right the current value 5 time and get the 2 bit value
                source.SelectedIndex = (c >> 5) & 0x03;
            }
        }

        /// <summary>
        /// Writes the index into bits 6..5. An index above 3 would spill into bit 7, which is the
        /// mode bit, and a result above 0x7FFF would later fail to parse as Int16.
        /// </summary>
        private void cbTransponderFieldClockChanged(object sender, SelectionChangedEventArgs e)
        {
            if (isLoaded)
            {
                System.Windows.Controls.ComboBox source = sender as System.Windows.Controls.ComboBox;

                //Get the binary equivalent
                int c = Convert.ToInt16(_data.eepTPCR1, 16);
                //Clear the 5 & 6 bit of the current binary equivalent
                c = c & ~(1 << 5);
                // Both field bits must be cleared before the OR so that a smaller index can
                // replace a larger one.
                c = c & ~(1 << 6);

                // Check the value of the combo box selection index
                // and shift left the new value and OR the value             
                c = c | (source.SelectedIndex << 5);

                //Convert the new binary and set the new value in the EEPTPCR1 register of the ATAconfig" 
                _data.eepTPCR1 = String.Format("0x{0:X02}", c);
            }

        }

        #region ************************ECM_REGISTER****************************************

        /// <summary>
        /// Load the PREAMBLE_LENGTH from EEPTPECMR register in the ATAconfig
        /// </summary>
        private void cbEncoderModePreambleLoaded(object sender, RoutedEventArgs e)
        {
            // Bits 1..0 give the preamble index 0..3 directly.
            if (isLoaded)
            {
                System.Windows.Controls.ComboBox source = sender as System.Windows.Controls.ComboBox;

                //Get the binary equivalent
                int c = Convert.ToInt16(_data.eepTPECMR, 16);
                // Get the lowest 2 bit value
                source.SelectedIndex = c & 0x03;
            }
        }

        /// <summary>
        /// The index is ORed in without a shift, so an index above 3 would also set the
        /// synchronization bits 3..2.
        /// </summary>
        private void cbEncoderModeSelectionPreambleChanged(object sender, SelectionChangedEventArgs e)
        {
            if (isLoaded)
            {
                System.Windows.Controls.ComboBox source = sender as System.Windows.Controls.ComboBox;

                //Get the binary equivalent
                int c = Convert.ToInt16(_data.eepTPECMR, 16);
                //Clear the 0 & 1 bit of the current binary equivalent
                c = c & ~(1 << 0);
                c = c & ~(1 << 1);

                // Check the value of the combo box selection index
                // and OR the value             
                c = c | (source.SelectedIndex);

                //Convert the new binary and set the new value in the EEPTPECMR register of the ATAconfig" 
                _data.eepTPECMR = String.Format("0x{0:X02}", c);
            }
        }

        /// <summary>
        /// Load the SYNCHRONIZATION from EEPTPECMR register in the ATAconfig
        /// </summary>
        private void cbEncoderModeSyncLoaded(object sender, RoutedEventArgs e)
        {
            if (isLoaded)
            {
                System.Windows.Controls.ComboBox source = sender as System.Windows.Controls.ComboBox;

                //Get the binary equivalent
                int c = Convert.ToInt16(_data.eepTPECMR, 16);
                // Bits 3..2 hold the synchronization field. For example 0x0C shifted right by 2
                // gives 3.
                c >>= 2;
                source.SelectedIndex = c & 0x03;
            }
        }

        /// <summary>
        /// The index is shifted into bits 3..2; for example 0x00 with index 2 becomes 0x08.
        /// </summary>
        private void cbEncoderModeSelectionSyncChanged(object sender, SelectionChangedEventArgs e)
        {
            if (isLoaded)
            {
                System.Windows.Controls.ComboBox source = sender as System.Windows.Controls.ComboBox;

                //Get the binary equivalent
                int c = Convert.ToInt16(_data.eepTPECMR, 16);
                //Clear the 2 & 3 bit of the current binary equivalent
                c = c & ~(1 << 2);
                c = c & ~(1 << 3);

                // Check the value of the combo box selection index
                // and shift left the new value and OR the value             
                c = c | (source.SelectedIndex <<2);

                //Convert the new binary and set the new value in the EEPTPECMR register of the ATAconfig" 
                _data.eepTPECMR = String.Format("0x{0:X02}", c);
            }
        }

        /// <summary>
        /// Load the DATA_CLC from EEPTPECMR register in the ATAconfig
        /// </summary>
        private void cbEncoderModeDataCrcLoaded(object sender, RoutedEventArgs e)
        {
            if (isLoaded)
            {
                System.Windows.Controls.ComboBox source = sender as System.Windows.Controls.ComboBox;

                //Get the binary equivalent
                int c = Convert.ToInt16(_data.eepTPECMR, 16);
                // Bits 5..4 hold this 2-bit field.
                c >>= 4;
                source.SelectedIndex = c & 0x03;
            }
        }

        /// <summary>
        /// The index is shifted into bits 5..4, and the bits outside the cleared pair are kept
        /// unchanged.
        /// </summary>
        private void cbEncoderModeSelectionDataCrcChanged(object sender, SelectionChangedEventArgs e)
        {
            if (isLoaded)
            {
                System.Windows.Controls.ComboBox source = sender as System.Windows.Controls.ComboBox;

                //Get the binary equivalent
                int c = Convert.ToInt16(_data.eepTPECMR, 16);
                //Clear the 4 & 5 bit of the current binary equivalent
                c = c & ~(1 << 4);
                c = c & ~(1 << 5);

                // Check the value of the combo box selection index
                // and shift left the new value and OR the value             
                c = c | (source.SelectedIndex << 4);

                //Convert the new binary and set the new value in the EEPTPECMR register of the ATAconfig" 
                _data.eepTPECMR = String.Format("0x{0:X02}", c);
            }
        }

        /// <summary>
        /// Load the STOP_BIT from EEPTPECMR register in the ATAconfig
        /// </summary>
        private void cbEncoderModeStopBitLoaded(object sender, RoutedEventArgs e)
        {
            if (isLoaded)
            {
                System.Windows.Controls.ComboBox source = sender as System.Windows.Controls.ComboBox;

                //Get the binary equivalent
                int c = Convert.ToInt16(_data.eepTPECMR, 16);
                // Bits 7..6 form the top field; after the shift the mask keeps only these two
                // bits.
                c >>= 6;
                source.SelectedIndex = c & 0x03;
            }
        }

        /// <summary>
        /// The index is shifted into bits 7..6; for example 0x3F with index 3 becomes 0xFF.
        /// </summary>
        private void cbEncoderModeSelectionStopBitChanged(object sender, SelectionChangedEventArgs e)
        {
            if (isLoaded)
            {
                System.Windows.Controls.ComboBox source = sender as System.Windows.Controls.ComboBox;

                //Get the binary equivalent
                int c = Convert.ToInt16(_data.eepTPECMR, 16);
                //Clear the 6 & 7 bit of the current binary equivalent
                c = c & ~(1 << 6);
                c = c & ~(1 << 7);

                // Check the value of the combo box selection index
                // and shift left the new value and OR the value             
                c = c | (source.SelectedIndex << 6);

                //Convert the new binary and set the new value in the EEPTPECMR register of the ATAconfig" 
                _data.eepTPECMR = String.Format("0x{0:X02}", c);
            }
        }


        #endregion
        #region ************************TPCR5 - DAMPING****************************************
        /// <summary>
        /// Load the DAMPED_LEVEL from EEPTCPR5 register in the ATAconfig
        /// </summary>
        private void cbTransponderTpcr5DampedLevelLoaded(object sender, RoutedEventArgs e)
        {
            // Bits 6..4 form a 3-bit field, giving index 0..7; bit 7 is not part of it. For
            // example 0x35 gives 3.
            if (isLoaded)
            {
                System.Windows.Controls.ComboBox source = sender as System.Windows.Controls.ComboBox;

                //Get the binary equivalent
                int c = Convert.ToInt16(_data.eepTPCR5, 16);
                // Shift Right the current value 4 time and get the 3 bit value
                source.SelectedIndex = (c >> 4) & 0x07;
            }
        }

        /// <summary>
        /// All three field bits are cleared before the shifted index is ORed in; bit 7 and bits
        /// 3..0 are kept.
        /// </summary>
        private void cbTransponderTpcr5DampedLevelChanged(object sender, SelectionChangedEventArgs e)
        {
            if (isLoaded)
            {
                System.Windows.Controls.ComboBox source = sender as System.Windows.Controls.ComboBox;

                //Get the binary equivalent
                int c = Convert.ToInt16(_data.eepTPCR5, 16);
                //Clear the 4 - 6 bit of the current binary equivalent
                c = c & ~(1 << 4);
                c = c & ~(1 << 5);
                c = c & ~(1 << 6);

                // Check the value of the combo box selection index
                // and shift left the new value and OR the value             
                c = c | (source.SelectedIndex << 4);

                //Convert the new binary and set the new value in the EEPTPCR5 register of the ATAconfig" 
                _data.eepTPCR5 = String.Format("0x{0:X02}", c);
            }

        }


        /// <summary>
        /// Load the UNDAMPED_LEVEL from EEPTCPR5 register in the ATAconfig
        /// </summary>
        private void cbTransponderTpcr5UnDampedLevelLoaded(object sender, RoutedEventArgs e)
        {
            // Bits 2..0 hold the undamped level directly as index 0..7.
            if (isLoaded)
            {
                System.Windows.Controls.ComboBox source = sender as System.Windows.Controls.ComboBox;

                //Get the binary equivalent
                int c = Convert.ToInt16(_data.eepTPCR5, 16);
                // Get the lowest 3 bit value
                source.SelectedIndex = c & 0x07;
            }
        }

        /// <summary>
        /// The index is ORed in without a shift, so an index above 7 would also change bit 3 or the
        /// damped level field.
        /// </summary>
        private void cbTransponderTpcr5UnDampedLevelChanged(object sender, SelectionChangedEventArgs e)
        {
            if (isLoaded)
            {
                System.Windows.Controls.ComboBox source = sender as System.Windows.Controls.ComboBox;

                //Get the binary equivalent
                int c = Convert.ToInt16(_data.eepTPCR5, 16);
                //Clear the 0 - 2 bit of the current binary equivalent
                c = c & ~(1 << 0);
                c = c & ~(1 << 1);
                c = c & ~(1 << 2);

                // Check the value of the combo box selection index
                // and OR the value             
                c = c | (source.SelectedIndex);

                //Convert the new binary and set the new value in the EEPTPCR5 register of the ATAconfig" 
                _data.eepTPCR5 = String.Format("0x{0:X02}", c);
            }

        }

        #endregion

        #region ************************DampAdjust****************************************
        /// <summary>
        /// Load the DAMPED_LEVEL from the damp adjust register in the ATAconfig
        /// </summary>
        private void cbTransponderDampAdjustDampedLevelLoaded(object sender, RoutedEventArgs e)
        {
            // Same layout as TPCR5, but applied to the damp adjust register: bits 6..4 hold the
            // field.
            if (isLoaded)
            {
                System.Windows.Controls.ComboBox source = sender as System.Windows.Controls.ComboBox;

                //Get the binary equivalent
                int c = Convert.ToInt16(_data.eepDampAdjust, 16);
                // Shift Right the current value 4 time and get the 3 bit value
                source.SelectedIndex = (c >> 4) & 0x07;
            }
        }

        /// <summary>
        /// Only bits 6..4 change; for example 0x07 with index 5 becomes 0x57.
        /// </summary>
        private void cbTransponderDampAdjustDampedLevelChanged(object sender, SelectionChangedEventArgs e)
        {
            if (isLoaded)
            {
                System.Windows.Controls.ComboBox source = sender as System.Windows.Controls.ComboBox;

                //Get the binary equivalent
                int c = Convert.ToInt16(_data.eepDampAdjust, 16);
                //Clear the 4 - 6 bit of the current binary equivalent
                c = c & ~(1 << 4);
                c = c & ~(1 << 5);
                c = c & ~(1 << 6);

                // Check the value of the combo box selection index
                // and shift left the new value and OR the value             
                c = c | (source.SelectedIndex << 4);

                //Convert the new binary and set the new value in the damp adjust register of the ATAconfig" 
                _data.eepDampAdjust = String.Format("0x{0:X02}", c);
            }

        }


        /// <summary>
        /// Load the UNDAMPED_LEVEL from the damp adjust register in the ATAconfig
        /// </summary>
        private void cbTransponderDampAdjustUnDampedLevelLoaded(object sender, RoutedEventArgs e)
        {
            // Bits 2..0 of the damp adjust register give the undamped index.
            if (isLoaded)
            {
                System.Windows.Controls.ComboBox source = sender as System.Windows.Controls.ComboBox;

                //Get the binary equivalent
                int c = Convert.ToInt16(_data.eepDampAdjust, 16);
                // Get the lowest 3 bit value
                source.SelectedIndex = c & 0x07;
            }
        }

        /// <summary>
        /// The index is ORed in without a shift, so an index above 7 would also change bit 3 or the
        /// damped level field.
        /// </summary>
        private void cbTransponderDampAdjustUnDampedLevelChanged(object sender, SelectionChangedEventArgs e)
        {
            if (isLoaded)
            {
                System.Windows.Controls.ComboBox source = sender as System.Windows.Controls.ComboBox;

                //Get the binary equivalent
                int c = Convert.ToInt16(_data.eepDampAdjust, 16);
                //Clear the 0 - 2 bit of the current binary equivalent
                c = c & ~(1 << 0);
                c = c & ~(1 << 1);
                c = c & ~(1 << 2);

                // Check the value of the combo box selection index
                // and OR the value             
                c = c | (source.SelectedIndex);

                //Convert the new binary and set the new value in the damp adjust register of the ATAconfig" 
                _data.eepDampAdjust = String.Format("0x{0:X02}", c);
            }

        }
        #endregion
        #region ************************TPCR2****************************************
        /// <summary>
        /// The check box mirrors bit 4 (0x10) of TPCR2, which is separate from the 2-bit timeout
        /// field in bits 6..5.
        /// </summary>
        private void chkboxTransponderNoFieldTimeoutLoaded(object sender, RoutedEventArgs e)
        {
            if (isLoaded)
            {
                System.Windows.Controls.CheckBox source = sender as System.Windows.Controls.CheckBox;

                //Get the binary equivalent
                int c = Convert.ToInt16(_data.eepTPCR2, 16);
                source.IsChecked = ((c & 0x10) == 0x10 ? true : false);
            }
        }

        /// <summary>
        /// Click carries the new IsChecked state; any value other than true, including null, clears
        /// bit 4.
        /// </summary>
        private void chkboxTransponderNoFieldTimeoutClick(object sender, RoutedEventArgs e)
        {
            if (isLoaded)
            {
                System.Windows.Controls.CheckBox source = sender as System.Windows.Controls.CheckBox;

                //Get the binary equivalent
                int c = Convert.ToInt16(_data.eepTPCR2, 16);
                c = c & ~(1 << 4);
                c = c | (source.IsChecked == true ? 0x10 : 0);

                _data.eepTPCR2 = String.Format("0x{0:X02}", c);
            }
        }

        /// <summary>
        /// Load the NO_FIELD_TIMEOUT from EEPTPCR2 register in the ATAconfig
        /// </summary>
        private void cbTransponderNoFieldTimeoutLoaded(object sender, RoutedEventArgs e)
        {
            // Bits 6..5 of TPCR2 give the timeout index 0..3.
            if (isLoaded)
            {
                System.Windows.Controls.ComboBox source = sender as System.Windows.Controls.ComboBox;

                //Get the binary equivalent
                int c = Convert.ToInt16(_data.eepTPCR2, 16);
                // Shift Right the current value 5 time and get the 2 bit value
                source.SelectedIndex = (c >> 5) & 0x03;
            }
        }

        /// <summary>
        /// Bit 4 is kept, so the check box state survives a change of the timeout value.
        /// </summary>
        private void cbTransponderNoFieldTimeoutChanged(object sender, SelectionChangedEventArgs e)
        {
            if (isLoaded)
            {
                System.Windows.Controls.ComboBox source = sender as System.Windows.Controls.ComboBox;

                //Get the binary equivalent
                int c = Convert.ToInt16(_data.eepTPCR2, 16);
                //Clear the 5,6 bit of the current binary equivalent
                c = c & ~(1 << 5);
                c = c & ~(1 << 6);

                // Check the value of the combo box selection index
                // and shift left the new value and OR the value             
                c = c | (source.SelectedIndex << 5);

                //Convert the new binary and set the new value in the EEPTPCR2 register of the ATAconfig" 
                _data.eepTPCR2 = String.Format("0x{0:X02}", c);
            }

        }
        #endregion

        #region ***********************WATCHDOGTIMER CR
        /// <summary>
        /// Bit 3 (0x08) of WDTCR drives the check box, next to the 3-bit field in bits 2..0.
        /// </summary>
        private void chkboxTransponderWatchdogTimerLoaded(object sender, RoutedEventArgs e)
        {
            if (isLoaded)
            {
                System.Windows.Controls.CheckBox source = sender as System.Windows.Controls.CheckBox;

                //Get the binary equivalent
                int c = Convert.ToInt16(_data.eepWDTCR, 16);
                source.IsChecked = ((c & 0x08) == 0x08 ? true : false);
            }
        }

        /// <summary>
        /// Only bit 3 is rewritten; the field in bits 2..0 is kept.
        /// </summary>
        private void chkboxTransponderWatchdogTimerClick(object sender, RoutedEventArgs e)
        {
            if (isLoaded)
            {
                System.Windows.Controls.CheckBox source = sender as System.Windows.Controls.CheckBox;

                //Get the binary equivalent
                int c = Convert.ToInt16(_data.eepWDTCR, 16);
                c = c & ~(1 << 3);
                c = c | (source.IsChecked == true ? 0x08 : 0);

                _data.eepWDTCR = String.Format("0x{0:X02}", c);
            }
        }

        /// <summary>
        /// Load the watchdog timer setting from EEPWDTCR register in the ATAconfig
        /// </summary>
        private void cbTransponderWatchdogTimerLoaded(object sender, RoutedEventArgs e)
        {
            // Bits 2..0 give index 0..7.
            if (isLoaded)
            {
                System.Windows.Controls.ComboBox source = sender as System.Windows.Controls.ComboBox;

                //Get the binary equivalent
                int c = Convert.ToInt16(_data.eepWDTCR, 16);
                // Get the lowest 3 bit value
                source.SelectedIndex = c &  0x07;
            }
        }

        /// <summary>
        /// The index is ORed in without a shift, so an index above 7 would set bit 3, which is the
        /// check box bit.
        /// </summary>
        private void cbTransponderWatchdogTimerChanged(object sender, SelectionChangedEventArgs e)
        {
            if (isLoaded)
            {
                System.Windows.Controls.ComboBox source = sender as System.Windows.Controls.ComboBox;

                //Get the binary equivalent
                int c = Convert.ToInt16(_data.eepWDTCR, 16);
                //Clear the 0-2 bit of the current binary equivalent
                c = c & ~(1 << 0);
                c = c & ~(1 << 1);
                c = c & ~(1 << 2);

                // Check the value of the combo box selection index
                // and OR the value             
                c = c | (source.SelectedIndex);

                //Convert the new binary and set the new value in the EEPWDTCR register of the ATAconfig" 
                _data.eepWDTCR = String.Format("0x{0:X02}", c);
            }

        }

        #endregion

        #region *******************UNDERVOLTAGE REGISTER
        #region *****RANGE MONITOR
        /// <summary>
        /// Bit 7 of VMCR maps directly to index 0 or 1.
        /// </summary>
        private void cbTransponderVoltageMonitorRangeSelectLoaded(object sender, RoutedEventArgs e)
        {
            if (isLoaded)
            {
                System.Windows.Controls.ComboBox source = sender as System.Windows.Controls.ComboBox;

                //Get the binary equivalent
                int c = Convert.ToInt16(_data.eepVMCR, 16);
                source.SelectedIndex = (c >> 7) & 0x01;
            }
        }

        /// <summary>
        /// An index above 1 shifted left by 7 would leave the 8-bit range, and the "X02" format
        /// would then print more than two hex digits.
        /// </summary>
        private void cbTransponderVoltageMonitorRangeSelectChanged(object sender, SelectionChangedEventArgs e)
        {
            if (isLoaded)
            {
                System.Windows.Controls.ComboBox source = sender as System.Windows.Controls.ComboBox;
                
                //Get the binary equivalent
                int c = Convert.ToInt16(_data.eepVMCR, 16);

                //Clear the 7 bit of the current binary equivalent
                c = c & ~(1 << 7);

                // Check the value of the combo box selection index
                // and shift left the new value and OR the value             
                c = c | (source.SelectedIndex << 7);

                //Convert the new binary and set the new value in the EEPVMCR register of the ATAconfig" 
                _data.eepVMCR = String.Format("0x{0:X02}", c);
            }
        }
        #endregion

        #region *****RANGE SUPPLY
        /// <summary>
        /// Bits 6..5 give index 0..3, between the range bit 7 and the level field in bits 3..0; bit
        /// 4 is not used by any control shown.
        /// </summary>
        private void cbTransponderVoltageMonitorSupplySelectLoaded(object sender, RoutedEventArgs e)
        {
            if (isLoaded)
            {
                System.Windows.Controls.ComboBox source = sender as System.Windows.Controls.ComboBox;

                //Get the binary equivalent
                int c = Convert.ToInt16(_data.eepVMCR, 16);
                source.SelectedIndex = (c >> 5) & 0x03;
            }
        }

        /// <summary>
        /// Clears and then rewrites bits 6..5; bit 7 and bits 4..0 are kept.
        /// </summary>
        private void cbTransponderVoltageMonitorSupplySelectChanged(object sender, SelectionChangedEventArgs e)
        {
            if (isLoaded)
            {
                System.Windows.Controls.ComboBox source = sender as System.Windows.Controls.ComboBox;

                //Get the binary equivalent
                int c = Convert.ToInt16(_data.eepVMCR, 16);

                //Clear the 5 & 6 bit of the current binary equivalent                
                c = c & ~(1 << 5);
                c = c & ~(1 << 6);

                // Check the value of the combo box selection index
                // and shift left the new value and OR the value             
                c = c | (source.SelectedIndex << 5);

                //Convert the new binary and set the new value in the EEPVMCR register of the ATAconfig" 
                _data.eepVMCR = String.Format("0x{0:X02}", c);
            }
        }
        #endregion

        #region *****VALUE SUPPLY MONITOR
        /// <summary>
        /// The low nibble gives index 0..15, so the list needs up to 16 entries for every stored
        /// value to be displayed.
        /// </summary>
        private void cbTransponderVoltageMonitorLevelSelectLoaded(object sender, RoutedEventArgs e)
        {
            if (isLoaded)
            {
                System.Windows.Controls.ComboBox source = sender as System.Windows.Controls.ComboBox;

                //Get the binary equivalent
                int c = Convert.ToInt16(_data.eepVMCR, 16);
                source.SelectedIndex = c & 0x0F;
            }
        }

        /// <summary>
        /// The index is ORed in without a shift, so an index above 15 would also change bit 4 or
        /// the supply field.
        /// </summary>
        private void cbTransponderVoltageMonitorLevelSelectChanged(object sender, SelectionChangedEventArgs e)
        {
            if (isLoaded)
            {
                System.Windows.Controls.ComboBox source = sender as System.Windows.Controls.ComboBox;

                //Get the binary equivalent
                int c = Convert.ToInt16(_data.eepVMCR, 16);

                //Clear the 0 - 3 bit of the current binary equivalent                
                c = c & ~(1 << 0);
                c = c & ~(1 << 1);
                c = c & ~(1 << 2);
                c = c & ~(1 << 3);

                // Check the value of the combo box selection index
                // and OR the value             
                c = c | (source.SelectedIndex);

                //Convert the new binary and set the new value in the EEPVMCR register of the ATAconfig" 
                _data.eepVMCR = String.Format("0x{0:X02}", c);
            }
        }
        #endregion
        #endregion
        #endregion
    }
}
