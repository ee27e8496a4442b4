/*
 * Tab that shows only its XAML content; it takes no configuration and holds no further logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace ApplicationConfigurationTool.src.ConfigurationPanel
{
    /// <summary>
    /// Interaction logic for UCXrowTabItem.xaml
    /// </summary>
    public partial class UCXrowTabItem : UserControl
    {
        public UCXrowTabItem()
        {
            InitializeComponent();
        }
    }
}
