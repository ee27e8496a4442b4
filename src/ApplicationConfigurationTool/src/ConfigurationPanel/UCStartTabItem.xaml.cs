/*
 * Code-behind for the start tab, which shows the program version and the product name. The product
 * name is bound through a small data class that reads and writes the name field of the shared
 * configuration object directly.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using ConfigurationTool.Version;

namespace ApplicationConfigurationTool.src.ConfigurationPanel
{
    /// <summary>
    /// Interaktionslogik für UCStartTabItem.xaml
    /// </summary>
    public partial class UCStartTabItem : UserControl
    {
        private UCStartTabItemData _data; 

        public UCStartTabItem(ATA5702 config)
        {
            _data = new UCStartTabItemData(config);
            InitializeComponent();
            DataContext = _data;
            ConfigurationTool.Version.Version v = new ConfigurationTool.Version.Version();
            // The version text is set here in code rather than through the data binding.
            this.Version.Content = string.Format("Version:  {0}", v.getVersion());
        }
    }

    public class UCStartTabItemData : ATA5702INotifyPropertyChanged
    {
        public UCStartTabItemData(ATA5702 config)
            : base(config, null)
        {
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ProductName"));
        }

        public string productName
        {
            get
            {
                return _ata5702.product.name;
            }
            set
            {
                // The product name is changed, and the change is raised, only when the new value
                // differs, which stops repeated notifications for the same text.
                if (_ata5702.product.name != value)
                {
                    _ata5702.product.name = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ProductName"));
                }
            }
        }
    }
}
