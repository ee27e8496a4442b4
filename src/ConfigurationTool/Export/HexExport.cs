/*
 * Turns an XML file of EEPROM settings into an Intel HEX file. A fixed memory image is first
 * filled with 0xFF, then each setting's hex bytes are written at its address. The image is then
 * written out as 16-byte data records followed by an end-of-file record. Nothing is written if the
 * input file does not exist, and the method then returns false.
 */
using System;
using System.Xml;
using System.IO;
using System.Collections.Generic;

namespace ConfigurationTool.Export
{
    class HexExport
    {
        private string m_inputFileName;
        private string m_outputFileName;
        private int m_size;

	    private List<int> memList; 

        public HexExport(string inFile, string outFile)
        {
            m_inputFileName = inFile;
            m_outputFileName = outFile;
            // 2176 bytes is 0x880, exactly 136 records of 16 bytes, so the record loop never reads
            // past the end of the list.
            m_size = 2176;
            memList = new List<int>();
            for (int i = 0; i < m_size; i++)
            {
                // Bytes that no setting writes keep 0xFF in the output.
                memList.Add(0xFF);
            }
        }

        public bool doHexExport()
        {
            bool OK = false;
            if (File.Exists(m_inputFileName))
            {
                XmlDocument eepromXmlData = new XmlDocument();
                eepromXmlData.XmlResolver = null;
                eepromXmlData.Load(m_inputFileName);

                XmlNode eeprom = eepromXmlData.DocumentElement;
                // This selects setting elements at any depth below the root.
                XmlNodeList varlist = eeprom.SelectNodes("//*/setting");

                foreach (XmlNode variable in varlist)
                {
                    string strName = variable.Attributes["name"].Value;
                    int iMemoryAddress = System.Convert.ToInt16(variable.Attributes["address"].Value, 16);
                    // A single setting may hold several bytes separated by spaces or line breaks;
                    // they are written to consecutive addresses.
                    string[] values = variable.InnerText.Split(new string[] { " ", "\n", "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string value in values)
                    {
                        int val = System.Convert.ToInt16(value, 16);
                        // Once the address leaves the image, the remaining bytes of that setting
                        // are dropped and the next setting is processed.
                        if (iMemoryAddress < 0 || iMemoryAddress >= m_size)
                            break;
                        memList[iMemoryAddress++] = val;
                    }
                }

                //Create Hex File
                List<string> hex = new List<string>();
                for (int i = 0; i < m_size; )
                {
                    // Each record reads ":", then byte count 0x10, a four-digit address, and
                    // record type 00 for data.
                    string line = string.Format(":10{0:X04}00", i);
                    // The checksum covers the count and both address bytes; for example, i =
                    // 0x0010 starts at 0x10 + 0x00 + 0x10 = 0x20.
                    int chksum = 0x10 + (((i & 0xFF00) >> 8) & 0xFF) + ((i & 0x00FF) & 0xFF);

                    for (int j = 0; j < 16; j++)
                    {
                        chksum += memList[i];
                        line += string.Format("{0:X02}", memList[i]);
                        i++;
                    }
                    // This is the two's complement of the low byte. With sixteen 0xFF bytes, the
                    // sum is 0x20 + 0xFF0 = 0x1010, which gives a checksum of 0xF0, and 0x1010 +
                    // 0xF0 = 0x1100 ends in 00 as the format requires.
                    chksum = ((chksum ^ 0xFF) + 1) & 0xFF;
                    line += string.Format("{0:X02}", chksum);
                    hex.Add(line);
                }

                // The standard Intel HEX end-of-file record.
                hex.Add(":00000001FF");
                File.WriteAllLines(m_outputFileName, hex);
                OK = true;
            }
            return OK;
        }
    }
}
