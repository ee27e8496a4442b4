/*
 * Base class for view-model objects that wrap a shared ATA5702 configuration and an optional log
 * panel and raise PropertyChanged; derived classes call OnPropertyChanged after they change a
 * value.
 */
using System.ComponentModel;

public class ATA5702INotifyPropertyChanged : INotifyPropertyChanged
{
    #region fields
    protected ATA5702 _ata5702;
    protected ApplicationConfigurationTool.src.LogPanel.UCLogPanel _logPanel;
    #endregion
    
    #region constructor
    public ATA5702INotifyPropertyChanged(ATA5702 config, ApplicationConfigurationTool.src.LogPanel.UCLogPanel logPanel = null)
    {
        _ata5702 = config;
        _logPanel = logPanel;
    }

    #endregion

    #region PropertyChangedEventHandler
    public event PropertyChangedEventHandler PropertyChanged;

    protected void OnPropertyChanged(PropertyChangedEventArgs e)
    {
        // Skips raising when no handler is attached.
        if (PropertyChanged != null)
            PropertyChanged(this, e);
    }

    #endregion
}
