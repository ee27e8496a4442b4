/*
 * About dialog that shows the program version and a disclaimer text read from a resource embedded
 * in the assembly. The close button simply closes the window.
 */
using ConfigurationTool.Version;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace ApplicationConfigurationTool.src.MenuPanel
{
    /// <summary>
    /// Interaktionslogik für About.xaml
    /// </summary>
    public partial class About : Window
    {
        public About()
        {
            InitializeComponent();
            ConfigurationTool.Version.Version v = new ConfigurationTool.Version.Version();
            tbVersion.Text = string.Format("Version:  {0}", v.getVersion());
            tbDisclaimer.Text = getDisclaimer();
        }

        private string getDisclaimer()
        {
            string strDisclaimer = string.Empty;
            // The resource name is the default namespace plus the folder path in dots, so moving
            // or renaming Disclaimer.txt changes the name needed here.
            Stream source = GetType().Assembly.GetManifestResourceStream("ApplicationConfigurationTool.src.MenuPanel.Help.Disclaimer.txt");
            using (source)
            using (var reader = new StreamReader(source))
            {
                strDisclaimer = reader.ReadToEnd();
            }
            return strDisclaimer;
        }

        private void btCloseClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
