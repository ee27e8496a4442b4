/*
 * Top-level tab control for the configuration. The constructor fills tcConfiguration with one
 * TabItem per area, and tabs appear in the order they are added. Every tab receives the same
 * ATA5702 object, so edits made in one tab act on the configuration the others read. Tabs that log
 * all share one log panel. The last two tabs are built but hidden.
 */
using System.Windows;
using System.Windows.Controls;

namespace ApplicationConfigurationTool.src.ConfigurationPanel
{
    /// <summary>
    /// Interaction logic for UCConfigurationPanel.xaml
    /// </summary>
    public partial class UCConfigurationPanel : UserControl
    {
        /// <summary>
        /// Kept only to hand to the tabs that log; this panel never writes to it itself.
        /// </summary>
        private LogPanel.UCLogPanel _logPanel;

        /// <summary>
        /// Constructor with ATA5702 as input to allow for production specific configuration
        /// </summary>
        /// <param name="config">ATA5702</param>
        public UCConfigurationPanel(ATA5702 config, LogPanel.UCLogPanel logPanel)
        {
            // Must run first, because tcConfiguration is created by the XAML.
            InitializeComponent();
            _logPanel = logPanel;

            // add Start_Panel
            TabItem newItem = new TabItem();
            newItem.Header = "Start";
            newItem.Content = new UCStartTabItem(config);
            tcConfiguration.Items.Add(newItem);

            // add SystemMemory_Panel
            newItem = new TabItem();
            newItem.Header = "System";
            newItem.Content = new UCSystemTabItem(config, _logPanel);
            tcConfiguration.Items.Add(newItem);

            // add RF Service  panel
            newItem = new TabItem();
            newItem.Header = "RF Service";
            newItem.Content = new UCRfServiceTabItem(config, _logPanel);
            tcConfiguration.Items.Add(newItem);

            // Keys tab
            newItem = new TabItem();
            newItem.Header = "Keys";
            newItem.Content = new UCKeysTabItem(config, _logPanel);
            newItem.IsEnabled = true;
            tcConfiguration.Items.Add(newItem);

            // add Transponder  panel
            newItem = new TabItem();
            newItem.Header = "Transponder";
            newItem.Content = new UCTransponderTabItem(config);
            tcConfiguration.Items.Add(newItem);

            // add Application Values  panel
            newItem = new TabItem();
            newItem.Header = "Application";
            newItem.Content = new UCAppTabItem(config, _logPanel);
            tcConfiguration.Items.Add(newItem);

            // add Customer Values  panel
            newItem = new TabItem();
            newItem.Header = "Customer";
            newItem.Content = new UCCustomerTabItem(config, _logPanel);
            tcConfiguration.Items.Add(newItem);

            // add XROW_Panel
            newItem = new TabItem();
            newItem.Header = "XROW";
            newItem.Content = new UCXrowTabItem();
            // Hidden rather than Collapsed, so the tab stays in Items and keeps its space in the
            // header row, but its header is not shown.
            newItem.Visibility = System.Windows.Visibility.Hidden;
            tcConfiguration.Items.Add(newItem);

            // add Verification_Panel
            newItem = new TabItem();
            newItem.Header = "Verification";
            newItem.Content = new UCVerificationTabItem();
            // Hidden the same way as XROW; neither of these two tabs is given the configuration or
            // the log panel.
            newItem.Visibility = System.Windows.Visibility.Hidden;
            tcConfiguration.Items.Add(newItem);
        }
    }
}
