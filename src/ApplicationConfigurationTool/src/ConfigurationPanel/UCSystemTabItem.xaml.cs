/*
 * Code-behind for a tab control that puts two child controls, UCSystemXtoFrequency and
 * UCSystemSrcFrcCalibration, into its content controls, both built over the same ATA5702 object
 * and log panel, and binds its own XAML to a UCSystemTabItemData wrapper of that object.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Xml.Serialization;
using ApplicationConfigurationTool.src.LogPanel;

namespace ApplicationConfigurationTool.src.ConfigurationPanel
{
    /// <summary>
    /// Interaktionslogik für UCSystemTabItem.xaml
    /// </summary>
    public partial class UCSystemTabItem : UserControl
    {
        #region fields

        private UCSystemTabItemData _data;
        
        #endregion

        #region constructor

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="config"></param>
        /// <param name="logPanel"> </param>
        public UCSystemTabItem(ATA5702 config, UCLogPanel logPanel)
        {
            _data = new UCSystemTabItemData(config);

            // Must run before ccSystemXtoFrequency and ccSrcFrcCalibration are used, because it
            // creates those named elements.
            InitializeComponent();
            UCSystemXtoFrequency ucSystemXtoFrequency = new UCSystemXtoFrequency(config, logPanel);
            ccSystemXtoFrequency.Content = ucSystemXtoFrequency;
            UCSystemSrcFrcCalibration ucSrcFrcCalibration = new UCSystemSrcFrcCalibration(config, logPanel);
            ccSrcFrcCalibration.Content = ucSrcFrcCalibration;

            DataContext = _data;
        }
        #endregion
    }
}
