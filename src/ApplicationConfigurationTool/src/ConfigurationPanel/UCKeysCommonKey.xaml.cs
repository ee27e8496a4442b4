/*
 * Code-behind for the common-key editor. It hands the ATA5702 configuration and log panel to a
 * UCKeysCommonKeyData view model, passes the key combo box's index to it on load and on change,
 * and asks it to write the grid back after every cell edit.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ApplicationConfigurationTool.src.LogPanel;

namespace ApplicationConfigurationTool.src.ConfigurationPanel
{
    public partial class UCKeysCommonKey : UserControl
    {
        private UCKeysCommonKeyData _data;

        public UCKeysCommonKey(ATA5702 config, UCLogPanel logPanel)
        {
            // Created before InitializeComponent, so the handlers below find it set, since each of
            // them dereferences _data.
            _data = new UCKeysCommonKeyData(config, logPanel);
            InitializeComponent();
            this.DataContext = _data;
        }

        private void cbKeyChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox cb = sender as ComboBox;

            _data.key = cb.SelectedIndex;
        }

        private void cbKeyLoaded(object sender, RoutedEventArgs e)
        {
            ComboBox cb = sender as ComboBox;

            _data.key = cb.SelectedIndex;
        }

        private void cbCurrentCellChanged(object sender, EventArgs e)
        {
            _data.saveCommonKey();
        }
    }
}
