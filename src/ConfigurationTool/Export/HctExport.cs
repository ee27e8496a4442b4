/*
 * Writes an HCT memory image from a saved XML configuration, with one entry per address from 0 to
 * 2431. Each byte is placed at its address with the setting name as a trailing comment. Addresses
 * that no setting covers keep the filler value FF.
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
    class HctExport
    {
        private string m_inputFileName;
        private string m_outputFileName;

        private List<string> memList = null;

        private int m_size;

        public HctExport(string inFile, string outFile)
        {
            m_inputFileName = inFile;
            m_outputFileName = outFile;
            
            m_size = 2432;

            memList = new List<string>();
            // Prefilled in address order, so the output is sorted and complete however the XML
            // orders its settings.
            for (int i = 0; i < m_size; i++)
            {
                string entry = string.Format("@{0:X04}\tFF", i);
                memList.Add(entry);
            }
        }

        public bool doHctExport()
        {
            bool retVal = false;
            if (File.Exists(m_inputFileName))
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(m_inputFileName);
                XmlNode root = doc.DocumentElement;

                XmlNodeList elemList = root.SelectNodes("//*/setting");
                foreach (XmlNode elem in elemList)
                {
                    string name = elem.Attributes["name"].Value;
                    int address = Convert.ToInt16(elem.Attributes["address"].Value, 16);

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

                        // For "x" at 0x0010 holding "0x01 0x02", the entry for 0x0010 becomes
                        // "@0010", a tab, "01", a tab and "// x[0]", and the entry for 0x0011
                        // holds 02 as x[1].
                        string entry = string.Format("@{0:X04}\t{1:X02}\t// {2}", address, value, comment);

                        if (address < 0 || address >= m_size)
                        {
                            break;
                        }
                        // Overwrites by index, so when two settings share an address, the later
                        // one in the document wins.
                        memList[address++] = entry;

                        i++;
                    }
                }

                File.WriteAllLines(m_outputFileName, memList);
                retVal = true;
            }
            // False only when the input file is missing; load or parse errors are thrown to the
            // caller.
            return retVal;
        }
    }
}
