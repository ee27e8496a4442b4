/*
 * Flattens the settings of a saved XML configuration into a semicolon-separated list with one row
 * per byte, giving the address, the value and the setting name. Rows follow document order. Bytes
 * whose address falls outside the 2432-byte range are left out.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Xml;
using System.IO;

namespace ConfigurationTool.Export
{
    class CsvExport
    {
        private string m_inputFileName;
        private string m_outputFileName;

        private List<string> csvList = null;

        private int m_size;

        public CsvExport(string inFile, string outFile)
        {
            m_inputFileName = inFile;
            m_outputFileName = outFile;

            m_size = 2432;

            csvList = new List<string>();
            // Header row; every later row follows the same three columns.
            csvList.Add("Address;Value;Comment");
        }

        public bool doCsvExport()
        {
            bool retVal = false;
            if (File.Exists(m_inputFileName))
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, loading fetches no external DTDs or entities.
                doc.XmlResolver = null;
                doc.Load(m_inputFileName);
                XmlNode root = doc.DocumentElement;

                XmlNodeList elemList = root.SelectNodes("//*/setting");
                foreach (XmlNode elem in elemList)
                {
                    string name = elem.Attributes["name"].Value;
                    // Parsed as signed 16 bits, so an address of 0x8000 or above turns negative
                    // and is stopped by the range check.
                    int address = Convert.ToInt16(elem.Attributes["address"].Value, 16);

                    // A multi-byte setting gives one row per byte at consecutive addresses. For
                    // example, "x" at 0x0010 holding "0x01 0x02" yields "0x0010;0x01;x[0]" and
                    // "0x0011;0x02;x[1]".
                    string[] valueStrArray = elem.InnerText.Split(new string[] { " ", "\n", "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                    int i = 0;
                    foreach (string str in valueStrArray)
                    {
                        int value = Convert.ToInt16(str, 16);
                        string comment = string.Format("{0}", name);
                        if (valueStrArray.Length > 1)
                        {
                            comment = string.Format("{0}[{1}]", name, i);
                        }

                        string entry = string.Format("0x{0:X04};0x{1:X02};{2}", address, value, comment);

                        if (address < 0 || address >= m_size)
                        {
                            // Leaves only this setting; later settings are still written.
                            break;
                        }
                        csvList.Add(entry);
                        address++;

                        i++;
                    }
                }

                File.WriteAllLines(m_outputFileName, csvList);
                retVal = true;
            }
            return retVal;
        }
    }
}
