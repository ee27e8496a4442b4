/*
 * Code-behind that creates the XTO frequency view model from the ATA5702 configuration and log
 * panel and binds the control to it through DataContext.
 */
using System.Windows.Controls;
using ApplicationConfigurationTool.src.LogPanel;



namespace ApplicationConfigurationTool.src.ConfigurationPanel
{
    public partial class UCSystemXtoFrequency : UserControl
    {
        private UCSystemXtoFrequencyData _data = null;

        public UCSystemXtoFrequency(ATA5702 config, UCLogPanel logPanel)
        {
            _data = new UCSystemXtoFrequencyData(config, logPanel);
            InitializeComponent();
            this.DataContext = _data;
        }

    }
}
