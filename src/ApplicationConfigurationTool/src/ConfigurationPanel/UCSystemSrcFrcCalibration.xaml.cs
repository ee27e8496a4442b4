/*
 * Code-behind that creates the source and frequency calibration view model from the ATA5702
 * configuration and log panel, and makes it the control's DataContext for binding.
 */
using System.Windows.Controls;
using ApplicationConfigurationTool.src.LogPanel;



namespace ApplicationConfigurationTool.src.ConfigurationPanel
{
    public partial class UCSystemSrcFrcCalibration : UserControl
    {
        private UCSystemSrcFrcCalibrationData _data = null;

        public UCSystemSrcFrcCalibration(ATA5702 config, UCLogPanel logPanel)
        {
            _data = new UCSystemSrcFrcCalibrationData(config, logPanel);
            InitializeComponent();
            this.DataContext = _data;
        }

    }
}
