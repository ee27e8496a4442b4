/*
 * Builds, once in the constructor, a map from each EEPROM byte address named in an EEPROM config
 * to the setting that holds it, and a list of addresses claimed more than once. Three sections of
 * the config are walked: plain variables, key variables, and RF service variables with their
 * channels. Each setting is expanded by checkSetting into one entry per byte of its size. When an
 * address is hit again, its single entry gathers every name and a message, and getDuplicates
 * copies such entries into the list the duplicate accessors read. Generate and getDuplicates are
 * private and run only in the constructor, so the map is never rebuilt.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Stores parameter addresses and messages of double defined addresses
/// </summary>
class ATA5702_AddressDictionary
{
    private EepromConfigAta5702.configEeprom _eeprom;
    /// <summary>
    /// Key is the absolute byte address, that is the setting's start address plus its array index;
    /// one item per address, shared by all settings that land on it.
    /// </summary>
    private Dictionary<int, ATA5702_AddressDictionaryItem> _dict;
    /// <summary>
    /// Items from _dict whose count is above 1, one per shared address.
    /// </summary>
    private List<ATA5702_AddressDictionaryItem> _duplicates;


    /// <param name="eeprom"> Eeprom config file</param>
    public ATA5702_AddressDictionary(EepromConfigAta5702.configEeprom eeprom)
    {
        _eeprom = eeprom;
        _dict = new Dictionary<int, ATA5702_AddressDictionaryItem>();
        _duplicates = new List<ATA5702_AddressDictionaryItem>();

        // generate must run first because getDuplicates only reads the finished dictionary;
        // duplicates reach callers through that list, not through generate's returned flag.
        generate();
        getDuplicates();
    }

    public bool containsKey(int address)
    {
        return _dict.ContainsKey(address);
    }

    /// <summary>
    /// True only when the address is known and its whole stored name equals one of names; a shared
    /// address stores a comma-joined name such as "A.x, B.y", which matches no single entry.
    /// </summary>
    public bool containsName(int address, string[] names)
    {
        bool result = false;
        if (_dict.ContainsKey(address))
        {
            string item_name = getName(address);
            if (Array.IndexOf(names, item_name) >= 0)
            {
                result = true;
            }
        }
        return result;
    }

    /// <summary>
    /// Returns a name such as "Var.Set[2]", or an empty string for an unknown address.
    /// </summary>
    public string getName(int address)
    {
        string result = string.Empty;
        if (_dict.ContainsKey(address))
        {
            result = _dict[address].name;
        }
        return result;
    }

    public bool hasDuplicates()
    {
        if (_duplicates.Count > 0)
            return true;
        else
            return false;
    }
    public int getNumberOfDuplicates()
    {
        return _duplicates.Count;
    }


    /// <summary>
    /// index runs from 0 to getNumberOfDuplicates() - 1; outside that range the List indexer throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public string getDuplicateMsg(int index)
    {
        string result = string.Empty;
        result = _duplicates[index].msg;
        return result;
    }

    /// <summary>
    /// Each shared address is added once, in the dictionary's enumeration order, however many
    /// settings share it.
    /// </summary>
    private void getDuplicates()
    {
        _duplicates.Clear();
        foreach (int key in _dict.Keys)
        {
            if (_dict[key].count > 1)
            {
                _duplicates.Add(_dict[key]);
            }
        }
    }

    /// <summary>
    /// Generates
    /// </summary>
    /// <returns>Returns false if duplicates are detected</returns>
    private bool generate()
    {
        bool result = true;
        bool innerResult = true;
        _dict.Clear();            
        // Every section is parsed even after an earlier one reports a clash, so all addresses get
        // registered; result only turns false and then stays false.
        innerResult = parseEepromVariables();
        result = result ? innerResult : false;
        innerResult = parseEepromKeys();
        result = result ? innerResult : false;
        innerResult = parseEepromRfService();
        result = result ? innerResult : false;     
        return result;
    }

    private bool parseEepromVariables()
    {
        bool result = true;
        string varName = string.Empty;
        bool innerResult;
        foreach(EepromConfigAta5702.variable variable in _eeprom.variable)
        {
            if (variable.setting != null)
            {
                varName = variable.name;
                foreach (EepromConfigAta5702.setting setting in variable.setting)
                {
                    innerResult = checkSetting(setting, varName);
                    result = result ? innerResult : false;
                }
            }
        }

        return result;
    }
    private bool parseEepromKeys()
    {
        bool result = true;
        string varName = string.Empty;
        bool innerResult;
        foreach (EepromConfigAta5702.configEepromKey ce_key in _eeprom.key)
        {
            foreach (EepromConfigAta5702.variable variable in ce_key.variable)
            {
                varName = string.Format("{0}", variable.name);
                foreach (EepromConfigAta5702.setting setting in variable.setting)
                {
                    innerResult = checkSetting(setting, varName);
                    result = result ? innerResult : false;
                }
            }
        }

        return result;
    }
    private bool parseEepromRfService()
    {
        bool result = true;
        string varName = string.Empty;
        bool innerResult;
        foreach (EepromConfigAta5702.configEepromRfService service in _eeprom.rfService)
        {
            foreach (EepromConfigAta5702.variable variable in service.variable)
            {
                // Settings that belong directly to a service variable take just the variable name
                // as prefix.
                varName = string.Format("{0}", variable.name);
                foreach (EepromConfigAta5702.setting setting in variable.setting)
                {
                    innerResult = checkSetting(setting, varName);
                    result = result ? innerResult : false;
                }

                foreach (EepromConfigAta5702.variableChannel channel in variable.channel)
                {
                    // Channel settings are prefixed "variable.channel", so setting S of channel C
                    // in variable V becomes "V.C.S".
                    varName = string.Format("{0}.{1}", variable.name, channel.name);
                    foreach (EepromConfigAta5702.setting setting in channel.setting)
                    {
                        innerResult = checkSetting(setting, varName);
                        result = result ? innerResult : false;
                    }
                }
            }
        }

        return result;
    }

    private bool checkSetting(EepromConfigAta5702.setting setting, string varName)
    {
        bool result = true;
        //add only non own storage location addresses of variables to dict
        int addr = Convert.ToInt32(setting.address, 16);
        // Settings at 0xFFFF are not registered at all, so they can never clash.
        if (addr != 0xFFFF)
        {
            int arrayItemCount;
            //true if hex string start with "0x" numbers >nine are interpreted as hex.
            //Effectually the dec string mustn't contain any 0x.
            if (setting.size.StartsWith("0x"))
            {
                arrayItemCount = Convert.ToInt32(setting.size, 16);
            }
            else
            {
                arrayItemCount = Convert.ToInt32(setting.size, 10);
            }
            // One entry per byte: start 0x0100 with size 3 registers 0x0100 to 0x0102 as
            // Var.Set[0] to Var.Set[2]. Size 1 keeps the plain name Var.Set, and size 0 registers
            // nothing.
            for (int i = 0; i < arrayItemCount; i++)
            {
                int realAddress = addr + i;
                string varSetName = string.Format("{0}.{1}", varName, setting.name);
                //generate item name
                if(arrayItemCount > 1)
                {
                    varSetName = string.Format("{0}[{1}]", varSetName, i);
                }

                // On a clash the first owner's variableName stays, the new name is appended and
                // count grows. If 0x0101 holds Var.Set[1] and Other.X arrives, msg becomes
                // "Address 0101 used in Var.Set[1], Other.X" with count 2.
                if (_dict.ContainsKey(realAddress))
                {
                    ATA5702_AddressDictionaryItem dictItem = _dict[realAddress];
                    dictItem.name = string.Format("{0}, {1}", dictItem.name, varSetName);
                    dictItem.count = dictItem.count + 1;
                    dictItem.msg = string.Format("Address {0:X04} used in {1}", realAddress, dictItem.name);
                    result = false;
                }
                else
                {
                    ATA5702_AddressDictionaryItem dictItem = new ATA5702_AddressDictionaryItem
                    {
                        name = varSetName,
                        variableName = varName,
                        count = 1,
                        msg = string.Empty
                    };
                    _dict.Add(realAddress, dictItem);
                }
            }
        }
        return result;
    }
}
