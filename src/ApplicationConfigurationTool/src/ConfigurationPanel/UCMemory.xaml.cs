/*
 * Editable grid of memory items for one named variable of the ATA5702 configuration. The
 * constructor builds a MemoryList for that name and uses what LoadList returns as the DataContext.
 * Every helper casts the DataContext back to an ObservableCollection<MemoryItem>, edits it in
 * place and takes the target row from the grid's SelectedIndex. Buttons and context-menu items
 * only route to these helpers. A private one-item clipboard carries copy, cut and paste, and
 * writing drops empty rows and validates the rest before asking the MemoryList to save, reporting
 * each outcome to the log panel.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using ApplicationConfigurationTool.src.ConfigurationPanel.Memory;
using System.Collections.ObjectModel;

namespace ApplicationConfigurationTool.src.ConfigurationPanel
{
    // Data Items
    // http://www.switchonthecode.com/tutorials/working-with-the-listview-control-in-wpf
    public partial class UCMemory : UserControl
    {
        ATA5702 _config;

        LogPanel.UCLogPanel _logPanel;

        /// <summary>
        /// Loads the rows and writes them back; the same instance is used for every save and
        /// reload.
        /// </summary>
        MemoryList _customerMemory;

        /// <summary>
        /// Name handed to MemoryList, set by each subclass, for example "g_sCustomer".
        /// </summary>
        string _varName;

        /// <summary>
        /// Clipboard for copy, cut and paste; it starts as a blank item, so a paste before any copy
        /// adds an empty row.
        /// </summary>
        MemoryItem _memoryItemCopy;

        /// <summary>
        /// Constructor
        /// </summary>
        public UCMemory(ATA5702 config, LogPanel.UCLogPanel logPanel, string varName)
        {
            _config = config;
            _logPanel = logPanel;
            _varName = varName;

            _customerMemory = new MemoryList(_config, _varName);

            InitializeComponent();

            // Set DataObject
            this.DataContext = _customerMemory.LoadList();
            
            // Initialize Copy Memory
            _memoryItemCopy = new MemoryItem(_config); _memoryItemCopy.address = ""; _memoryItemCopy.value = ""; _memoryItemCopy.name = "";
        }

        /// <summary>
        /// DataGrid Buttons
        /// </summary>
        private void btnAddClick(object sender, RoutedEventArgs e)
        {
            insertMemoryItem();
        }

        private void btnRemoveClick(object sender, RoutedEventArgs e)
        {
            deleteMemoryItem();
        }

        private void btnWrite2ConfigurationClick(object sender, RoutedEventArgs e)
        {
            // Empty rows are removed first, so they are neither validated nor saved.
            removeEmptyItems();
            saveMemoryList();
        }

        private void btnCheck4DuplicatesClick(object sender, RoutedEventArgs e)
        {
            // Built anew from _config.eeprom on every click, so it reflects the configuration as
            // it stands at that moment.
            ATA5702_AddressDictionary d = new ATA5702_AddressDictionary(_config.eeprom);

            // Produce Error
            if (d.hasDuplicates())
            {
                _logPanel.AddMessage("[ERROR] Duplicates exists");
                // One log line per duplicate, each following the summary error line.
                for (int i = 0; i < d.getNumberOfDuplicates(); i++)
                {
                    string errorMessage = string.Format("[ERROR] {0}", (d.getDuplicateMsg(i)));
                    _logPanel.AddMessage(errorMessage);
                }
            }
            else
            {
                _logPanel.AddMessage("[SUCCESS] No Duplicates");
            }
        }

        /// <summary>
        /// Context Menu
        /// </summary>
        private void miInsertClick(object sender, RoutedEventArgs e)
        {
            insertMemoryItem();
        }

        private void miDeleteClick(object sender, RoutedEventArgs e)
        {
            deleteMemoryItem();
        }

        private void miCopyClick(object sender, RoutedEventArgs e)
        {
            copyMemoryItem();
        }

        private void miCutClick(object sender, RoutedEventArgs e)
        {
            // Copy must come before delete, because once the row is removed the selection no
            // longer points at it.
            copyMemoryItem();
            deleteMemoryItem();
        }

        private void miPasteClick(object sender, RoutedEventArgs e)
        {
            pasteMemoryItem();
        }

        /// <summary>
        /// Utilities
        /// </summary>
        private void insertMemoryItem()
        {
            // Create new MemoryItem
            MemoryItem newMemoryItem = new MemoryItem(_config); newMemoryItem.address = ""; newMemoryItem.value = ""; newMemoryItem.name = "";

            ObservableCollection<MemoryItem> memoryItems = (ObservableCollection<MemoryItem>)this.DataContext;
            // SelectedIndex is -1 when no row is selected or the list is empty; otherwise the new
            // row goes just below the selection, so index 2 inserts at 3.
            int memorySelectedIndex = dgMemory.SelectedIndex;

            // Empty List
            if (memorySelectedIndex == -1)
            {
                memoryItems.Add(newMemoryItem);
            }
            else
            {
                memoryItems.Insert(memorySelectedIndex + 1, newMemoryItem);
            }
        }

        private void deleteMemoryItem()
        {
            int memorySelectedIndex = dgMemory.SelectedIndex;

            // Empty List or not selected
            if (memorySelectedIndex == -1)
            {
                // With nothing selected, nothing is removed and nothing is logged.
                return;
            }

            // Remove selected item
            ObservableCollection<MemoryItem> memoryItems = (ObservableCollection<MemoryItem>)this.DataContext;
            memoryItems.RemoveAt(memorySelectedIndex);
        }

        private void saveMemoryList()
        {
            ObservableCollection<MemoryItem> memoryItems = (ObservableCollection<MemoryItem>)this.DataContext;

            // Validation
            if (memoryItems.Count > 0)
            {
                bool validationResult = true;
                // Every item is checked rather than stopping at the first failure, so all errors
                // are logged with their row index before the save is refused.
                for (int i = 0; i < memoryItems.Count; i++)
                {
                    // Validate each item
                    if (!(memoryItems[i].isEmptyItem()) && !(memoryItems[i].isValidItem()))
                    {
                        this._logPanel.AddMessage(String.Format("[ERROR] Item {0}:{1}", i, memoryItems[i].validationMsg));
                        validationResult = false;
                    }
                }

                // Save
                if (validationResult)
                {
                    // On success the list is loaded again from the configuration and success is
                    // logged; on failure only an error is logged.
                    if (this._customerMemory.SaveList())
                    {
                        this._customerMemory.LoadList();
                        this._logPanel.AddMessage("[SUCCESS] Configuration written !");
                    }
                    else
                    {
                        this._logPanel.AddMessage("[ERROR] Configuration could NOT be written !");
                    }
                }
                else
                {
                    // Any single invalid item blocks the whole write, so nothing is saved.
                    this._logPanel.AddMessage("[ERROR] Configuration NOT written !");
                }
            }
            else
            {
                // Save even empty memory list - just clean up -
                if (this._customerMemory.SaveList())
                {
                    // An empty grid is saved too, with no validation needed, then reloaded as in
                    // the non-empty case.
                    this._customerMemory.LoadList();
                    this._logPanel.AddMessage("[SUCCESS] Configuration written !");
                }
                else
                {
                    this._logPanel.AddMessage("[ERROR] Configuration could NOT be written !");
                }
            }
        }

        private void removeEmptyItems()
        {
            ObservableCollection<MemoryItem> memoryItems = (ObservableCollection<MemoryItem>)this.DataContext;

            // Validation
            if (memoryItems.Count > 0)
            {
                // Runs from the end so that RemoveAt does not shift rows not yet visited: for [A,
                // empty, empty], going forward from i=1 would move the second empty row to index 1
                // and then skip it.
                for (int i = memoryItems.Count - 1; i >= 0; i--)
                { 
                    // Validate each item
                    if (memoryItems[i].isEmptyItem())
                    {
                        memoryItems.RemoveAt(i);
                    }
                }
            }
        }

        private void copyMemoryItem()
        {
            int memorySelectedIndex = dgMemory.SelectedIndex;
            ObservableCollection<MemoryItem> memoryItems = (ObservableCollection<MemoryItem>)this.DataContext;

            // Empty List or not selected
            if (memorySelectedIndex == -1)
            {
                // With no selection the clipboard is reset to blank, so a later paste adds an
                // empty row.
                _memoryItemCopy = new MemoryItem(_config); _memoryItemCopy.address = ""; _memoryItemCopy.value = ""; _memoryItemCopy.name = "";
                return;
            }

            // Copy selected item: its values, so later edits of the row do not change the copy
            MemoryItem item = memoryItems[memorySelectedIndex];
            _memoryItemCopy = new MemoryItem(_config); _memoryItemCopy.address = item.address; _memoryItemCopy.value = item.value; _memoryItemCopy.name = item.name;
        }

        private void pasteMemoryItem()
        {
            int memorySelectedIndex = dgMemory.SelectedIndex;
            ObservableCollection<MemoryItem> memoryItems = (ObservableCollection<MemoryItem>)this.DataContext;

            // Each paste gets its own item, so pasted rows can be edited apart
            MemoryItem newMemoryItem = new MemoryItem(_config); newMemoryItem.address = _memoryItemCopy.address; newMemoryItem.value = _memoryItemCopy.value; newMemoryItem.name = _memoryItemCopy.name;

            // Paste Memory Item
            if (memorySelectedIndex == -1)
            {
                memoryItems.Add(newMemoryItem);
            }
            else
            {
                // Paste overwrites the selected row rather than inserting after it; with no
                // selection it appends.
                memoryItems[memorySelectedIndex] = newMemoryItem;
            }
        }
    }
}
