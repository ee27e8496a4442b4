/*
 * Customer tab that, once InitializeComponent has created spMemory, adds a UCCustomerMemory grid
 * bound to the shared configuration and log panel.
 */
using System.Windows;
using System.Windows.Controls;
using ApplicationConfigurationTool.src.ConfigurationPanel.Memory.Customer;
using ApplicationConfigurationTool.src.LogPanel;

namespace ApplicationConfigurationTool.src.ConfigurationPanel
{
    /// <summary>
    /// Interaction logic for UCCustomerTabItem.xaml
    /// </summary>
    public partial class UCCustomerTabItem : UserControl
    {
        public UCCustomerTabItem(ATA5702 config, UCLogPanel logPanel)
        {
            InitializeComponent();
            UCCustomerMemory memory = new UCCustomerMemory(config, logPanel);
            this.spMemory.Children.Add(memory);
        }
    }
}
