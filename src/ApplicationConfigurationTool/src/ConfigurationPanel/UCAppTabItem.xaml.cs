/*
 * Application tab that builds its XAML and then places a UCAppMemory grid into spMemory, sharing
 * the configuration and log panel.
 */
using System.Windows;
using System.Windows.Controls;
using ApplicationConfigurationTool.src.ConfigurationPanel.Memory.Customer;

namespace ApplicationConfigurationTool.src.ConfigurationPanel
{
    /// <summary>
    /// Interaction logic for UCAppTabItem.xaml
    /// </summary>
    public partial class UCAppTabItem : UserControl
    {
        public UCAppTabItem(ATA5702 config, LogPanel.UCLogPanel logPanel)
        {
            InitializeComponent();
            UCAppMemory memory = new UCAppMemory(config, logPanel);
            // spMemory is created by the XAML, so this must follow InitializeComponent.
            this.spMemory.Children.Add(memory);
        }
    }
}
