using System.Windows.Controls;
using ApplicationConfigurationTool.src.LogPanel;

namespace ApplicationConfigurationTool.src.ConfigurationPanel
{
    /// <summary>
    /// Interaction logic for UCKeysTabItem.xaml
    /// </summary>
    public partial class UCKeysTabItem : UserControl
    {
        #region constructor

        /// <summary>
        /// Holds the common key grid and the key id address; both edit the model directly.
        /// </summary>
        public UCKeysTabItem(ATA5702 config, UCLogPanel logPanel)
        {
            InitializeComponent();
            // The named content hosts exist only after InitializeComponent has run.
            ccCommonKey.Content = new UCKeysCommonKey(config, logPanel);
            ccKeyIdAddress.Content = new UCKeysKeyIdAddress(config, logPanel);
        }

        #endregion
    }
}
