/*
 * Handles the main menu: opening, saving and exporting the EEPROM configuration, and quitting.
 * Each action works on the ATA5702 object and the log panel owned by the main window. Open loads
 * the XML file and then rebuilds the configuration panel, so its controls bind to the new data.
 * Save writes to the path held in xmlFile, and Save As writes to a chosen file. The three exports
 * read the file named by xmlFile from disk rather than the in-memory settings, so edits not yet
 * saved do not reach an export.
 */
using System.Windows;
using System.Windows.Controls;
using System;
using ConfigurationTool.Export;
using Microsoft.Win32;

namespace ApplicationConfigurationTool.src.MenuPanel
{
    public partial class UCMenuPanel : UserControl
    {
        MainWindow _mainWindow;

        public UCMenuPanel(MainWindow mainWindow)
        {
            InitializeComponent();
            _mainWindow = mainWindow;
        }

        private void FileOpenMenuItem_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.DefaultExt = ".xml";
            // The same filter is used by Save As, so both dialogs list only .xml files.
            dlg.Filter = "EEPROM configuration files (.xml) | *.xml";

            // ShowDialog returns true only when the user confirms a file; cancelling returns false
            // and nothing happens.
            Nullable<bool> result = dlg.ShowDialog();
            if (result == true)
            {
                _mainWindow.ata5702.load(dlg.FileName);
                // Loading must come first so that the rebuilt panels read the new configuration.
                _mainWindow.reloadConfigurationPanel(dlg.FileName);
                _mainWindow.ucLogPanel.AddMessage(string.Format("Opened: {0}", dlg.FileName));
            }
        }

        private void FileSaveMenuItem_Click(object sender, RoutedEventArgs e)
        {
            String filename = _mainWindow.ata5702.xmlFile;
            // Writes to the path held in xmlFile without asking.
            _mainWindow.ata5702.save(filename);

            _mainWindow.ucLogPanel.AddMessage(string.Format("Saved: {0}", filename));
        }

        private void FileSaveAsMenuItem_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.DefaultExt = ".xml";
            dlg.Filter = "EEPROM configuration files (.xml) | *.xml";

            Nullable<bool> result = dlg.ShowDialog();
            if (result == true)
            {
                String filename = dlg.FileName;
                _mainWindow.ata5702.save(filename);

                _mainWindow.ucLogPanel.AddMessage(string.Format("Saved: {0}", filename));
            }

        }

        private void QuitMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Ends the application at once; nothing is saved first.
            Application.Current.Shutdown();
        }

        private void HctExportMenuItem_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            // The default extension is added when the user types a name without one.
            dlg.DefaultExt = ".hct";
            dlg.Filter = "HCT files (.hct) | *.hct";

            Nullable<bool> result = dlg.ShowDialog();
            if (result == true)
            {
                string inputFile = _mainWindow.ata5702.xmlFile;
                string outputFile = dlg.FileName;

                HctExport hctObj = new HctExport(inputFile, outputFile);
                // doHctExport returns false only when the input file is missing; XML or parse
                // errors throw out of this handler instead.
                if (hctObj.doHctExport())
                {
                    string msgSuccess = string.Format("[SUCCESS] HCT Export Done - {0}", outputFile);
                    _mainWindow.ucLogPanel.AddMessage(msgSuccess);
                }
                else
                {
                    string msgFailed = string.Format("[ERROR] HCT Export Failed");
                    _mainWindow.ucLogPanel.AddMessage(msgFailed);
                }
            }
        }

        private void CsvExportMenuItem_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.DefaultExt = ".csv";
            dlg.Filter = "CSV files (.csv) | *.csv";

            Nullable<bool> result = dlg.ShowDialog();
            if (result == true)
            {
                string inputFile = _mainWindow.ata5702.xmlFile;
                string outputFile = dlg.FileName;

                CsvExport csvObj = new CsvExport(inputFile, outputFile);
                // Same contract as the HCT export: false means the input file was not found.
                if (csvObj.doCsvExport())
                {
                    string msgSuccess = string.Format("[SUCCESS] CSV Export Done - {0}", outputFile);
                    _mainWindow.ucLogPanel.AddMessage(msgSuccess);
                }
                else
                {
                    string msgFailed = string.Format("[ERROR] CSV Export Failed");
                    _mainWindow.ucLogPanel.AddMessage(msgFailed);
                }
            }

        }

        private void HexExportMenuItem_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.DefaultExt = ".hex";
            dlg.Filter = "HEX files (.hex) | *.hex";

            Nullable<bool> result = dlg.ShowDialog();
            if (result == true)
            {
                string inputFile = _mainWindow.ata5702.xmlFile;
                string outputFile = dlg.FileName;

                // HexExport gets the same input and output pair as the other two exporters.
                HexExport hexObj = new HexExport(inputFile, outputFile);
                if (hexObj.doHexExport())
                {
                    string msgSuccess = string.Format("[SUCCESS] HEX Export Done - {0}", outputFile);
                    _mainWindow.ucLogPanel.AddMessage(msgSuccess);
                }
                else
                {
                    string msgFailed = string.Format("[ERROR] HEX Export Failed");
                    _mainWindow.ucLogPanel.AddMessage(msgFailed);
                }
            }
        }

        private void miAboutClick(object sender, RoutedEventArgs e)
        {
            About aboutDialog = new About();
            // Show opens a non-modal window, so each click opens another About window.
            aboutDialog.Show();
        }

    }
}
