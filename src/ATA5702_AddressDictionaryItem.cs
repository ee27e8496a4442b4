/*
 * Plain record of one count plus name, variable-name and message strings.
 */
using System.Xml.Serialization;

    internal class ATA5702_AddressDictionaryItem
    {
        public int count = 0;
        public string name = "";
        public string variableName = "";
        public string msg = "";
    }
