/*
 * Builds the main window around a single ATA5702 configuration object, which is also the window's
 * data context and is handed to every configuration panel. The constructor fills stkMain with a
 * menu panel, a configuration panel and a log panel, in that order. The menu panel receives the
 * window itself so that it can call back into it. Loading a file rebuilds only the configuration
 * panel and puts it back at index 1, so the menu stays first and the log stays last.
 */
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using ConfigurationTool.Version;

using ApplicationConfigurationTool.src.ConfigurationPanel;
using ApplicationConfigurationTool.src.LogPanel;
using ApplicationConfigurationTool.src.MenuPanel;

namespace ApplicationConfigurationTool
{
    /// <summary>
    /// Interaktionslogik für TeltarexConfigurationTool.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public ATA5702 ata5702 = new ATA5702();
        public UCLogPanel ucLogPanel;

        public MainWindow()
        {
            InitializeComponent();
            DataContext = ata5702;

            // The log panel must exist before the next call, because each configuration panel is
            // given it for its messages.
            UCMenuPanel ucMenuPanel = new UCMenuPanel(this);
            ucLogPanel = new UCLogPanel();
            stkMain.Children.Add(ucMenuPanel);
            // Only the menu panel is present at this point, so the count is 1 and the new panel is
            // appended at index 1; the log panel is added after it.
            reloadConfigurationPanel();
            stkMain.Children.Add(ucLogPanel);

            ucLogPanel.AddMessage("Initialization done");
        }


        public void reloadConfigurationPanel(string filename)
        {
            // The file is loaded into the shared object first, so the rebuilt panel binds to the
            // new values.
            ata5702.load(filename);
            reloadConfigurationPanel();
        }

        public void reloadConfigurationPanel()
        {
            UCConfigurationPanel newConfigurationPanel = new UCConfigurationPanel(ata5702, ucLogPanel);
            // A count of 3 means menu, configuration and log panels are all present, so the old
            // configuration panel at index 1 is swapped in place; with fewer children, as during
            // construction, the panel is simply appended.
            if (stkMain.Children.Count == 3)
            {
                stkMain.Children.RemoveAt(1);
                stkMain.Children.Insert(1, newConfigurationPanel);
            }
            else
            {
                stkMain.Children.Add(newConfigurationPanel);
            }
        }
    }
}
