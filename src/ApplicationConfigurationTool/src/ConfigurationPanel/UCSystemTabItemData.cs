using System.Windows.Controls;
using System.ComponentModel;

namespace ApplicationConfigurationTool.src.ConfigurationPanel
{
    /// <summary>
    /// Bindable view of the GUI revision value held in the model; no log panel is passed.
    /// </summary>
    public class UCSystemTabItemData : ATA5702INotifyPropertyChanged
    {
        #region fields

        public string _revisionNumber;

        #endregion

        #region constructor

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="config"></param>
        public UCSystemTabItemData(ATA5702 config): base(config, null)
        {
        }



        #endregion

        #region public properties
        /// <summary>
        /// revision number
        /// </summary>
        public string revisionNumber
        {
            get
            {
                // Always reads the first revision entry and refreshes the field; an empty revision
                // list would throw here.
                _revisionNumber = _ata5702.gui.revision[0].Value;
                return _revisionNumber;
            }
            set
            {
                if (_revisionNumber != value)
                {
                    // The model is written before the change event, so handlers that read the
                    // property see the new value.
                    _ata5702.gui.revision[0].Value = value;
                    // WPF bindings match the raised name ignoring case, so a binding on
                    // revisionNumber is refreshed by it.
                    OnPropertyChanged(new PropertyChangedEventArgs("RevisionNumber"));
                    _revisionNumber = value;
                }
            }
        }

        #endregion
    }
}
