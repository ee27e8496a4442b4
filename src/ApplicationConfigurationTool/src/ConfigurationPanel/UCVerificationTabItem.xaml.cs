/*
 * Code-behind for the verification tab; it only loads its XAML layout and holds no data or logic.
 */
using System.Windows.Controls;

namespace ApplicationConfigurationTool.src.ConfigurationPanel
{
    /// <summary>
    /// Interaktionslogik für UCVerificationTabItem.xaml
    /// </summary>
    public partial class UCVerificationTabItem : UserControl
    {
        public UCVerificationTabItem()
        {
            InitializeComponent();
        }
    }
}
