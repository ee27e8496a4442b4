using System;
using System.Collections.ObjectModel;

namespace ApplicationConfigurationTool.src.ConfigurationPanel.Memory
{
    /// <summary>
    /// The settings of one EEPROM variable as grid rows. The list keeps one collection, so the grid
    /// bound to the first LoadList result also shows every later reload.
    /// </summary>
    public class MemoryList
    {
        #region fields

        private ATA5702 _config;
        private string _varName;
        private ObservableCollection<MemoryItem> _memoryItems = new ObservableCollection<MemoryItem>();

        #endregion

        #region constructor

        public MemoryList(ATA5702 config, string varName)
        {
            _config = config;
            _varName = varName;
        }

        #endregion

        #region public methods

        /// <summary>
        /// Refills the collection from the model, one row per setting of the variable.
        /// </summary>
        public ObservableCollection<MemoryItem> LoadList()
        {
            _memoryItems.Clear();
            for (int i = 0; i < _config.getEepromVariableSettingCount(_varName); i++)
            {
                MemoryItem item = new MemoryItem(_config);
                item.address = _config.getEepromVariableSettingAddressAt(_varName, i);
                item.value = _config.getEepromVariableSettingValueAt(_varName, i);
                item.name = _config.getEepromVariableSettingNameAt(_varName, i);
                _memoryItems.Add(item);
            }
            return _memoryItems;
        }

        /// <summary>
        /// Replaces the variable's settings with the rows. Returns false if the variable does not
        /// exist, since clearing it then throws.
        /// </summary>
        public bool SaveList()
        {
            try
            {
                _config.clearEepromVariableSetting(_varName);
            }
            catch (NullReferenceException)
            {
                return false;
            }
            foreach (MemoryItem item in _memoryItems)
            {
                _config.addEepromVariableSetting(_varName, item.name, item.address, item.value);
            }
            return true;
        }

        #endregion
    }
}
