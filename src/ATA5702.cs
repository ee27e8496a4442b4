/*
 * Loads an XML configuration tree into the `config` type with `XmlSerializer` and exposes its
 * EEPROM image through typed getters and setters. Every value is stored as hex text in `setting`
 * objects. A single byte looks like "0x5A"; wider fields are space-separated bytes, low byte
 * first. Each accessor finds a setting by name, parses the hex, changes bits or bytes, and formats
 * the text back. Register-level accessors work per RF service, or per channel within a service,
 * and the higher-level conversions built on them turn power, frequency, deviation and data rates
 * into register values using the crystal frequency in `product.xto`. `load` must succeed before
 * any accessor runs, because `product`, `eeprom` and `gui` are filled only there; `save` writes
 * `_xmlData` back out.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;
using ConfigurationTool.Version;
using EepromConfigAta5702;

/// <summary>
/// `PropertyChanged` is raised only by the `xmlFile` setter; none of the EEPROM accessors raise it.
/// </summary>
public class ATA5702 : INotifyPropertyChanged
{
    /// <summary>
    /// Output power in dBm for each of the 64 PACR codes, indexed 0 to 63, used when the LBNHB bit
    /// is set. The values never decrease along the array, which the bracketing search in
    /// `getPacrLowBand` relies on. The last four entries all hold 14.6.
    /// </summary>
    private static double[] fepacPacrLowBandInDbm =
                                                       {
                                                           -11.8, -11.3, -10.7, -10.2, -9.7, -9.2, -8.6, -8, -7.5, -7,
                                                           -6.4, -5.9, -5.3, -4.77, -4.17, -3.67, -3.12, -2.56, -2.1,
                                                           -1.58, -1.08, -0.5, 0, 0.41, 1, 1.42, 1.83, 2.42, 2.88, 3.38,
                                                           3.81, 4.31, 4.72, 5.09, 5.57, 6, 6.41, 6.77, 7.19, 7.55, 7.98,
                                                           8.4, 8.79, 9.11, 9.46, 9.82, 10.18, 10.6, 10.89, 11.3, 11.62,
                                                           12.06, 12.39, 12.82, 13.22, 13.58, 13.95, 14.22, 14.41, 14.49,
                                                           14.6, 14.6, 14.6, 14.6
                                                       };

    /// <summary>
    /// High-band counterpart of the table above, also 64 entries that never decrease. The last five
    /// entries all hold 14.65.
    /// </summary>
    private static double[] fepacPacrHighBandInDbm =
                                                       {
                                                           -12.9, -12.33, -11.76, -11.1, -10.6, -10, -9.5, -9, -8.5,
                                                           -7.9, -7.3, -6.8, -6.3, -5.7, -5.2, -4.6, -4.07, -3.47,
                                                           -2.97, -2.42, -1.86, -1.4, -0.88, -0.38, 0.2, 0.7, 1.11, 1.7,
                                                           2.12, 2.53, 3.12, 3.58, 4.08, 4.51, 5.01, 5.42, 5.79, 6.27, 6.7,
                                                           7.11, 7.47, 7.89, 8.25, 8.68, 9.1, 9.49, 9.81, 10.16, 10.52,
                                                           10.88, 11.3, 11.59, 12, 12.32, 12.76, 13.09, 13.52, 13.92,
                                                           14.28, 14.65, 14.65, 14.65, 14.65, 14.65
                                                       };
    /// <summary>
    /// Root object filled by `load` and written by `save`. `product`, `eeprom` and `gui` are picked
    /// out of its `Items` list.
    /// </summary>
    private config _xmlData;

    /// <summary>
    /// Null until `load` succeeds. Every EEPROM accessor dereferences `eeprom`, and the frequency
    /// conversions read `product.xto`.
    /// </summary>
    public configProduct product;
    public configEeprom eeprom;
    public configGui gui;
    private string _xmlFile;
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Writes the embedded default configuration to a file in the working directory, overwriting
    /// any earlier copy, then loads that file.
    /// </summary>
    public ATA5702()
    {
        generateDefaultConfiguration();
        _xmlFile = "ATA5702V20_Default.xml";
        load();
    }

    /// <summary>
    /// Loads the given path directly without writing the default file. If the path does not exist,
    /// `load` prints an error and `product`, `eeprom` and `gui` stay null.
    /// </summary>
    public ATA5702(String inFile)
    {
        _xmlFile = inFile;
        load();
    }

    private void generateDefaultConfiguration()
    {
        string config = string.Empty;
        // If the resource name does not match, this stream is null and the `StreamReader`
        // constructor below throws.
        Stream stream = GetType().Assembly.GetManifestResourceStream(
                                   "ApplicationConfigurationTool.data.ATA5702V20_Configuration_Customer.xml");
        using (stream)
        using (StreamReader reader = new StreamReader(stream))
        {
            config = reader.ReadToEnd();
        }
        // The relative path resolves against the current working directory, the same one the
        // default constructor then loads from.
        StreamWriter writer = new StreamWriter("ATA5702V20_Default.xml");
        writer.Write(config);
        writer.Close();
    }

    public String xmlFile
    {
        get { return _xmlFile; }
        // Raises `PropertyChanged`, with the name "XmlFile", only when the path actually changes;
        // assigning the same path again is silent.
        set
        {
            if (_xmlFile != value)
            {
                _xmlFile = value;
                OnPropertyChanged(new PropertyChangedEventArgs("XmlFile"));
            }
        }
    }

    public bool load()
    {
        return load(_xmlFile);
    }

    /// <summary>
    /// Deserializes the file into `_xmlData` and assigns `product`, `eeprom` and `gui` by the
    /// runtime type name of each entry in `Items`. Entries of other types are ignored, and a later
    /// entry of the same type replaces an earlier one. A missing path returns false with a message
    /// on standard error, leaving `xmlFile` and the previously loaded data unchanged.
    /// </summary>
    public bool load(String inFile)
    {
        bool ret = false;

        if (File.Exists(inFile))
        {
            // Assigning the property before opening the file makes the reader below use exactly
            // the path just checked, and listeners see the new name before parsing starts.
            xmlFile = inFile;
            XmlSerializer xmlSerializer = new XmlSerializer(typeof (config));
            using (TextReader file = new StreamReader(_xmlFile))
            {
                _xmlData = (config) xmlSerializer.Deserialize(file);
                // `i` advances in step with the `foreach`, so `Items[i]` is the same object as
                // `item`.
                short i = 0;

                foreach (var item in _xmlData.Items)
                {
                    switch (item.GetType().ToString())
                    {
                        case "EepromConfigAta5702.configProduct":
                            product = (configProduct) _xmlData.Items[i];
                            break;
                        case "EepromConfigAta5702.configEeprom":
                            eeprom = (configEeprom) _xmlData.Items[i];
                            break;
                        // The version, revision and date read from the file are replaced on every
                        // load with the running assembly's version and the values from the
                        // `Version` helper. `gui.revision` must therefore hold at least one
                        // element.
                        case "EepromConfigAta5702.configGui":
                            gui = (configGui) _xmlData.Items[i];
                            ConfigurationTool.Version.Version version = new ConfigurationTool.Version.Version();
                            var revisionString = System.Reflection.Assembly.GetExecutingAssembly().
                                                                           GetName().Version.ToString();
                            string revisionNumber = version.getRevisionNumber();
                            gui.version = revisionString;
                            gui.revision[0].Value = revisionNumber;
                            gui.revision[0].date = version.getRevisionDate();
                            break;
                    }
                    i++;
                }
                ret = true;
            }
        }
        else
        {
            Console.Error.WriteLine("File does not exist!");
        }
        return ret;
    }

    public bool save()
    {
        return save(_xmlFile);
    }

    /// <summary>
    /// Points `xmlFile` at the target before writing, so a later parameterless `save` or `load`
    /// uses that path. The file is created or overwritten. `ret` becomes true whenever `Serialize`
    /// returns, because failures surface as exceptions.
    /// </summary>
    public bool save(String outFile)
    {
        bool ret = false;
        xmlFile = outFile;
        XmlSerializer xmlSerializer = new XmlSerializer(typeof (config));
        using (TextWriter file = new StreamWriter(_xmlFile))
        {
            xmlSerializer.Serialize(file, _xmlData);
            ret = true;
        }
        return ret;
    }

    /// <summary>
    /// Looks up a top-level EEPROM variable by a dotted "variable.setting" name; for example,
    /// "abc.def" means setting def of variable abc. Returns the first match's value, or the empty
    /// string when nothing matches.
    /// </summary>
    public String getEepromVariableSettingByName(String name)
    {
        String[] varNameTokens = name.Split('.');
        foreach (variable v in eeprom.variable)
        {
            if (v.name.Equals(varNameTokens[0]))
            {
                foreach (setting s in v.setting)
                {
                    if (s.name.Equals(varNameTokens[1]))
                    {
                        return s.Value;
                    }
                }
            }
        }
        return ("");
    }

    /// <summary>
    /// Uses the same dotted lookup as the getter, writes only the first match, and reports whether
    /// a match was found.
    /// </summary>
    public bool setEepromVariableSettingByName(String name, String value)
    {
        String[] varNameTokens = name.Split('.');
        foreach (variable v in eeprom.variable)
        {
            if (v.name.Equals(varNameTokens[0]))
            {
                foreach (setting s in v.setting)
                {
                    if (s.name.Equals(varNameTokens[1]))
                    {
                        s.Value = value;
                        return true;
                    }
                }
            }
        }
        return false;
    }

    public String getEepromSettingNameByAddress(int address)
    {
        setting s = getEepromSettingByAddress(address);
        if (s != null)
        {
            return s.name;
        }
        return (null);
    }

    public String getEepromSettingValueByAddress(int address)
    {
        setting s = getEepromSettingByAddress(address);
        if (s != null)
        {
            return s.Value;
        }
        return (null);
    }

    /// <summary>
    /// Linear search through every top-level variable, skipping those without settings, for the
    /// first setting whose address text parses to `address`. Returns null when nothing matches, and
    /// the two public wrappers above pass that on as a null string.
    /// </summary>
    private setting getEepromSettingByAddress(int address)
    {
        foreach (variable v in eeprom.variable)
        {
            if (v.setting != null)
            {
                foreach (setting s in v.setting)
                {
                    // `Convert.ToInt16` with base 16 accepts an optional "0x" prefix, so "0x0012"
                    // compares equal to 18.
                    if (Convert.ToInt16(s.address, 16) == address)
                    {
                        return s;
                    }
                }
            }
        }
        return null;
    }

    private variable getEepromVariableByName(String name)
    {
        foreach (variable v in eeprom.variable)
        {
            if (v.name.Equals(name))
            {
                return v;
            }
        }
        return null;
    }

    /// <summary>
    /// Same dotted-name rule as `getEepromVariableSettingByName`, but returns the `setting` object
    /// itself so callers can change fields other than `Value`.
    /// </summary>
    private setting getEepromSettingByName(String name)
    {
        String[] varNameTokens = name.Split('.');
        foreach (variable v in eeprom.variable)
        {
            if (v.name.Equals(varNameTokens[0]))
            {
                foreach (setting s in v.setting)
                {
                    if (s.name.Equals(varNameTokens[1]))
                    {
                        return s;
                    }
                }
            }
        }
        return null;
    }

    public bool setEepromVariableSettingAddressByName(String name, int address)
    {
        setting s = getEepromSettingByName(name);
        if (s != null)
        {
            // Addresses are written as "0x" followed by at least four upper-case hex digits; 0x12
            // becomes "0x0012".
            s.address = String.Format("0x{0:X04}", address);
            return true;
        }
        return false;
    }

    protected void OnPropertyChanged(PropertyChangedEventArgs e)
    {
        if (PropertyChanged != null)
        {
            PropertyChanged(this, e);
        }
    }

    /// <summary>
    /// True only when bit `bitNum` of `val` is 1. For example, `val` 0x48 with `bitNum` 6 masks to
    /// 0x40, which equals `1 &lt;&lt; 6`, so the result is true.
    /// </summary>
    private bool isBitSet(int val, int bitNum)
    {
        if ((val & (1 << bitNum)) != (1 << bitNum))
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// `setBit` and `clearBit` return a new value and leave storage alone; callers write the result
    /// back through the matching register setter.
    /// </summary>
    private int setBit(int val, int bitNum)
    {
        return (val | (1 << bitNum));
    }

    private int clearBit(int val, int bitNum)
    {
        return (val & (~(1 << bitNum)));
    }

    /// <summary>
    /// Splits the key's value on spaces and line breaks, drops empty pieces, and returns piece
    /// `index`. For example, "0x01 0x02\r\n0x03" with index 2 gives "0x03". An unknown key yields
    /// an empty value and so no pieces, which makes any index throw.
    /// </summary>
    public String getEepromKeyValue(String keyName, int index)
    {
        String s = getEepromKeyValue(keyName);
        return (s.Split(new String[] {" ", "\n", "\r\n"}, StringSplitOptions.RemoveEmptyEntries)[index]);
    }

    /// <summary>
    /// Returns the empty string, not null, when the key is not found.
    /// </summary>
    public String getEepromKeyValue(String keyName)
    {
        String val = String.Empty;
        setting k = getEepromKey(keyName);
        if (k != null)
        {
            return k.Value;
        }
        return val;
    }

    /// <summary>
    /// Keys are addressed by a three-part "key.variable.setting" name. Once the first two parts
    /// match, the third must be present or indexing the split array throws. Returns the first
    /// match, or null.
    /// </summary>
    public setting getEepromKey(String keyName)
    {
        String[] keyNameTokens = keyName.Split('.');
        foreach (configEepromKey key in eeprom.key)
        {
            if (key.name.Equals(keyNameTokens[0]))
            {
                foreach (variable v in key.variable)
                {
                    if (v.name.Equals(keyNameTokens[1]))
                    {
                        foreach (setting s in v.setting)
                        {
                            if (s.name.Equals(keyNameTokens[2]))
                            {
                                return s;
                            }
                        }
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Like `setEepromKey` below, does nothing when the key name is unknown.
    /// </summary>
    public void setEepromKeyAddress(String keyName, int address)
    {
        setting k = getEepromKey(keyName);
        if (k != null)
        {
            k.address = String.Format("0x{0:X04}", address);
        }
    }

    public void setEepromKey(String keyName, String keyValue)
    {
        setting k = getEepromKey(keyName);
        if (k != null)
        {
            k.Value = keyValue;
        }
    }

    /// <summary>
    /// Each service accessor from here on reads or writes one single-byte setting of RF service
    /// `serviceId` through `getServiceSetting` or `setServiceSetting`; only the quoted setting name
    /// differs between them.
    /// </summary>
    public int getSSMFBR(int serviceId)
    {
        return getServiceSetting(serviceId, "bSSMFBR");
    }

    public void setSSMFBR(int serviceId, int val)
    {
        setServiceSetting(serviceId, "bSSMFBR", val);
    }

    public int getFEALR_FEANT(int serviceId)
    {
        return getServiceSetting(serviceId, "bFEALR_FEANT");
    }

    public void setFEALR_FEANT(int serviceId, int val)
    {
        setServiceSetting(serviceId, "bFEALR_FEANT", val);
    }

    public int getFEAT(int serviceId)
    {
        return getServiceSetting(serviceId, "bFEAT");
    }

    public void setFEAT(int serviceId, int val)
    {
        setServiceSetting(serviceId, "bFEAT", val);
    }

    public int getFEPAC(int serviceId)
    {
        return getServiceSetting(serviceId, "bFEPAC");
    }

    public void setFEPAC(int serviceId, int val)
    {
        setServiceSetting(serviceId, "bFEPAC", val);
    }

    /// <summary>
    /// Returns the PACR code closest to `power` in dBm. It uses the low-band table when bit 0
    /// (LBNHB) of FECR in channel 0 of the service is set, and the high-band table otherwise.
    /// </summary>
    public int getPacr(int serviceId, double power)
    {
        if (isLBNHB(serviceId, 0))
        {
            return getPacrLowBand(power);
        }
        return getPacrHighBand(power);
    }

    /// <summary>
    /// Reverse lookup: the dBm listed for code `index` in the same table that `getPacr` would
    /// choose. `index` must be in 0..63 or the array access throws.
    /// </summary>
    public double getPower(int serviceId, int index)
    {
        if (isLBNHB(serviceId, 0))
        {
            return fepacPacrLowBandInDbm[index];
        }
        return fepacPacrHighBandInDbm[index];
    }

    /// <summary>
    /// Power below the first entry gives 0 and power above the last gives 63. Otherwise the method
    /// finds the first adjacent pair that brackets `power` and takes the nearer code, with a tie
    /// going to the lower one. Example: 0.2 dBm lies between entry 22 (0) and entry 23 (0.41); the
    /// distances are 0.2 and 0.21, so the result is 22. Exactly 14.6 is caught by pair 59/60 and
    /// gives 60, not 63.
    /// </summary>
    private int getPacrLowBand(double power)
    {
        var pacr = 0;
        if (power < -11.8)
        {
            pacr = 0;
        }
        else if (power > 14.6)
        {
            pacr = 63;
        }
        else
        {
            // Inside the bounds, some adjacent pair brackets any finite power, because the table
            // never decreases. The largest `i + 1` reached is 63, the last index.
            for (var i = 0; i < 63; i++)
            {
                if ((power >= fepacPacrLowBandInDbm[i]) && (power <= fepacPacrLowBandInDbm[i + 1]))
                {
                    if (Math.Abs(power - fepacPacrLowBandInDbm[i]) <= Math.Abs(power - fepacPacrLowBandInDbm[i + 1]))
                    {
                        pacr = i;
                    }
                    else
                    {
                        pacr = i + 1;
                    }
                    break;
                }
            }
        }
        return pacr;
    }

    /// <summary>
    /// Same search over the high-band table, with bounds -12.9 and 14.65. An input of exactly 14.65
    /// returns 59, the first index holding that value.
    /// </summary>
    public int getPacrHighBand(double power)
    {
        var pacr = 0;
        if (power < -12.9)
        {
            pacr = 0;
        }
        else if (power > 14.65)
        {
            pacr = 63;
        }
        else
        {
            for (var i = 0; i < 63; i++)
            {
                if ((power >= fepacPacrHighBandInDbm[i]) && (power <= fepacPacrHighBandInDbm[i + 1]))
                {
                    if (Math.Abs(power - fepacPacrHighBandInDbm[i]) <= Math.Abs(power - fepacPacrHighBandInDbm[i + 1]))
                    {
                        pacr = i;
                    }
                    else
                    {
                        pacr = i + 1;
                    }
                    break;
                }
            }
        }
        return pacr;
    }

    public int getFEVCO(int serviceId)
    {
        return getServiceSetting(serviceId, "bFEVCO");
    }

    public void setFEVCO(int serviceId, int val)
    {
        setServiceSetting(serviceId, "bFEVCO", val);
    }

    public int getFEVCT(int serviceId)
    {
        return getServiceSetting(serviceId, "bFEVCT");
    }

    public void setFEVCT(int serviceId, int val)
    {
        setServiceSetting(serviceId, "bFEVCT", val);
    }

    /// <summary>
    /// Two-byte fields are stored low byte first as "0xLL 0xHH"; for example, "0x34 0x12" gives
    /// 0x1234, which is 4660. `getTXDEV`, `getGACDIV`, `getTXDR`, `getTMTL`, `getTMCP` and
    /// `getTMCI` decode the same way.
    /// </summary>
    public int getIF(int serviceId)
    {
        string value = getEepromRfServiceVariableSettingByName(serviceId, "bIF");
        string[] tokens = value.Split(' ');
        int low_part = Convert.ToInt32(tokens[0], 16);
        int high_part = Convert.ToInt32(tokens[1], 16);
        int ret_val = high_part << 8 | low_part;

        return ret_val;
    }

    public void setIF(int serviceId, int val)
    {
        // Only the lower 16 bits of `val` are kept. For example, 0x1234 is written as "0x34 0x12".
        int high_part = (val >> 8) & 0xff;
        int low_part = val & 0xff;
        setEepromRfServiceVariableSettingByName(serviceId, "bIF",
                                                String.Format("0x{0:X02} 0x{1:X02}", low_part, high_part));
    }

    /// <summary>
    /// Computes the IF value as round(rf / xto × 2^k / divisor), reading the band bits from channel
    /// 0. When LBNHB is set, k is 18 and the divisor is 1728 or 1225 depending on S4N3; otherwise k
    /// is 17 and the divisor is 3457. Example: 868 MHz, a 26 MHz crystal and LBNHB clear give
    /// 868/26 × 131072 ≈ 4375788, and dividing by 3457 gives ≈ 1265.8, rounded to 1266.
    /// </summary>
    public int getIfFrequencySetting(int serviceId, double rfFrequencyInMhz)
    {
        double xto = getXtoFrequencyInMHz();
        int palFreqFactor = isLBNHB(serviceId, 0) ? 18 : 17;
        int divisor;
        if (isLBNHB(serviceId, 0))
        {
            divisor = (getS4N3(serviceId, 0) ? 1728 : 1225);
        }
        else
        {
            divisor = 3457;
        }
        double ifValue = Math.Round(rfFrequencyInMhz/xto*Math.Pow(2, palFreqFactor)/divisor);
        return (Convert.ToInt32(ifValue));
    }

    public int getTXDEV(int serviceId)
    {
        string value = getEepromRfServiceVariableSettingByName(serviceId, "btxDev");
        string[] tokens = value.Split(' ');
        int low_part = Convert.ToInt32(tokens[0], 16);
        int high_part = Convert.ToInt32(tokens[1], 16);
        int ret_val = high_part << 8 | low_part;

        return ret_val;
    }

    public void setTXDEV(int serviceId, int val)
    {
        int high_part = (val >> 8) & 0xff;
        int low_part = val & 0xff;
        setEepromRfServiceVariableSettingByName(serviceId, "btxDev",
                                                String.Format("0x{0:X02} 0x{1:X02}", low_part, high_part));
    }

    /// <summary>
    /// Deviation in kHz is TXDEV × xto in Hz / (2 × 2^k) / 1000, where k is 18 when LBNHB of
    /// channel 0 is set and 17 otherwise. Example: TXDEV 100 at 26 MHz with k 17 gives 100 × 26e6 /
    /// 262144 ≈ 9918 Hz, so about 9.92 kHz.
    /// </summary>
    public double getTxDeviationInKHz(int serviceId)
    {
        double tempvalue = 0;
        double temp1 = getXtoFrequencyInMHz()*Math.Pow(10, 6);
        int txdev = getTXDEV(serviceId);
        int palFreqFactor = isLBNHB(serviceId, 0) ? 18 : 17;

        tempvalue = txdev*temp1/(2*Math.Pow(2, palFreqFactor));
        tempvalue *= Math.Pow(10, -3);

        return tempvalue;
    }

    /// <summary>
    /// Inverse of `getTxDeviationInKHz`, rounded to the nearest register step. Example: 10 kHz at
    /// 26 MHz with k 17 gives 2e4 × 131072 / 26e6 ≈ 100.8, stored as 101. The band bit must already
    /// be correct because it selects k.
    /// </summary>
    public void setTxDeviationInKHz(int serviceId, double fDevInKHz)
    {
        double tempvalue = 0;
        double temp1 = getXtoFrequencyInMHz()*Math.Pow(10, 6);
        int palFreqFactor = isLBNHB(serviceId, 0) ? 18 : 17;

        tempvalue = Math.Round(fDevInKHz*2*Math.Pow(10, 3)*Math.Pow(2, palFreqFactor)/temp1);
        setTXDEV(serviceId, Convert.ToInt32(tempvalue));
    }

    public int getGACDIV(int serviceId)
    {
        string value = getEepromRfServiceVariableSettingByName(serviceId, "bGACDIV");
        string[] tokens = value.Split(' ');
        int low_part = Convert.ToInt32(tokens[0], 16);
        int high_part = Convert.ToInt32(tokens[1], 16);
        int ret_val = high_part << 8 | low_part;

        return ret_val;
    }

    public void setGACDIV(int serviceId, int val)
    {
        int high_part = (val >> 8) & 0xff;
        int low_part = val & 0xff;
        setEepromRfServiceVariableSettingByName(serviceId, "bGACDIV",
                                                String.Format("0x{0:X02} 0x{1:X02}", low_part, high_part));
    }

    /// <summary>
    /// GACDIV is round(xto in Hz / (12 × symbol rate in Hz) − 1). Example: 26 MHz and 20 kbps give
    /// 26e6 / 240000 − 1 ≈ 107.3, stored as 107. `setBitRateInKbps` passes the symbol rate here,
    /// not the bit rate.
    /// </summary>
    public void setGacDivSetting(int serviceId, double symbolRateInKbps)
    {
        double temp1 = getXtoFrequencyInMHz()*Math.Pow(10, 6);
        double temp2 = symbolRateInKbps*Math.Pow(10, 3);
        double gacDiv = Math.Round(temp1/(temp2*12) - 1);
        setGACDIV(serviceId, Convert.ToInt32(gacDiv));
    }

    public int getFSFCR(int serviceId)
    {
        return getServiceSetting(serviceId, "bFSFCR");
    }

    public void setFSFCR(int serviceId, int val)
    {
        setServiceSetting(serviceId, "bFSFCR", val);
    }

    /// <summary>
    /// ASDIV is the upper nibble of FSFCR. The setter keeps the lower nibble and masks `val` to
    /// four bits.
    /// </summary>
    public int getASDIV(int serviceId)
    {
        int val = getFSFCR(serviceId);
        val = (val >> 4) & 0xf;
        return (val);
    }

    public void setASDIV(int serviceId, int val)
    {
        int temp = getFSFCR(serviceId);
        temp &= ~0xf0;
        temp |= (val << 4) & 0xf0;
        setFSFCR(serviceId, temp);
    }

    /// <summary>
    /// BTSEL is bits 0-1 of FSFCR. The setter masks `val` to two bits and keeps the other six.
    /// </summary>
    public int getBTSEL(int serviceId)
    {
        int val = getFSFCR(serviceId);
        val = val & 0x3;
        return (val);
    }

    public void setBTSEL(int serviceId, int val)
    {
        int temp = getFSFCR(serviceId);
        temp &= ~0x3;
        temp |= val & 0x3;
        setFSFCR(serviceId, temp);
    }

    public int getTXDR(int serviceId)
    {
        string value = getEepromRfServiceVariableSettingByName(serviceId, "bTXDR");
        string[] tokens = value.Split(' ');
        int low_part = Convert.ToInt32(tokens[0], 16);
        int high_part = Convert.ToInt32(tokens[1], 16);
        int ret_val = high_part << 8 | low_part;

        return ret_val;
    }

    public void setTXDR(int serviceId, int val)
    {
        int high_part = (val >> 8) & 0xff;
        int low_part = val & 0xff;
        setEepromRfServiceVariableSettingByName(serviceId, "bTXDR",
                                                String.Format("0x{0:X02} 0x{1:X02}", low_part, high_part));
    }

    /// <summary>
    /// When TMNRZE (bit 3 of TMCR2) is clear, the result is half the symbol rate; for example, a
    /// symbol rate of 20 gives 10 kbps.
    /// </summary>
    public double getBitRateInKbps(int serviceId)
    {
        double tempvalue;
        tempvalue = getSymbolRateInKbps(serviceId);
        if (!getTMNRZE(serviceId))
        {
            tempvalue /= 2;
        }
        return tempvalue;
    }

    /// <summary>
    /// Doubles the rate when TMNRZE is clear, then writes both TXDR and GACDIV from that symbol
    /// rate. TMNRZE therefore has to hold its final value before this call for both registers to
    /// match it.
    /// </summary>
    public void setBitRateInKbps(int serviceId, double bitRateInKbps)
    {
        double tempvalue = bitRateInKbps;
        if (!getTMNRZE(serviceId))
        {
            tempvalue *= 2;
        }
        setSymbolRateinKbps(serviceId, tempvalue);
        setGacDivSetting(serviceId, tempvalue);
    }

    /// <summary>
    /// Symbol rate in kbps is round(xto in kHz / (4 × TXDR)), so the result is always a whole
    /// number. Example: TXDR 325 at 26 MHz gives 26000 / 1300 = 20.
    /// </summary>
    public double getSymbolRateInKbps(int serviceId)
    {
        double tempvalue = 0;
        int regvalue = getTXDR(serviceId);
        double temp1 = getXtoFrequencyInMHz()*Math.Pow(10, 6);

        tempvalue = Math.Round(temp1*Math.Pow(10, -3)/(4*regvalue));

        return tempvalue;
    }

    /// <summary>
    /// Inverse: TXDR is round(xto in Hz / (4 × rate in Hz)). Example: 20 kbps at 26 MHz gives 26e6
    /// / 80000 = 325.
    /// </summary>
    public void setSymbolRateinKbps(int serviceId, double symbolRateInKbps)
    {
        double tempvalue = 0;
        double temp1 = getXtoFrequencyInMHz()*Math.Pow(10, 6);

        tempvalue = Math.Round(temp1/(4*symbolRateInKbps*Math.Pow(10, 3)));

        setTXDR(serviceId, Convert.ToInt32(tempvalue));
    }

    /// <summary>
    /// bTxSetPath holds two independent bytes. Index 0 reads the first byte and any other index
    /// reads the second.
    /// </summary>
    public int getTxSetPath(int serviceId, int index)
    {
        string value = getEepromRfServiceVariableSettingByName(serviceId, "bTxSetPath");
        string[] tokens = value.Split(' ');
        int ret_val;
        if (index == 0)
        {
            ret_val = Convert.ToInt32(tokens[0], 16);
        }
        else
        {
            ret_val = Convert.ToInt32(tokens[1], 16);
        }
        return ret_val;
    }

    public void setTxSetPath(int serviceId, int index, int val)
    {
        string value = getEepromRfServiceVariableSettingByName(serviceId, "bTxSetPath");
        string[] tokens = value.Split(' ');
        // Replaces only token `index` and rejoins the first two tokens, so `index` must be 0 or 1
        // here.
        tokens[index] = String.Format("0x{0:X02}", val);
        setEepromRfServiceVariableSettingByName(serviceId, "bTxSetPath", String.Format("{0} {1}", tokens[0], tokens[1]));
    }

    /// <summary>
    /// Layout of the first bTxSetPath byte: bit 7 is GAUSS, bit 6 is PREE, bits 0-5 are the start
    /// TX data fill level.
    /// </summary>
    public bool getGAUSS(int serviceId)
    {
        int val = getTxSetPath(serviceId, 0);
        return isBitSet(val, 7);
    }

    public void setGAUSS(int serviceId, bool val)
    {
        int curr = getTxSetPath(serviceId, 0);
        curr = (val) ? setBit(curr, 7) : clearBit(curr, 7);
        setTxSetPath(serviceId, 0, curr);
    }

    public bool getPREE(int serviceId)
    {
        int val = getTxSetPath(serviceId, 0);
        return isBitSet(val, 6);
    }

    public void setPREE(int serviceId, bool val)
    {
        int curr = getTxSetPath(serviceId, 0);
        curr = (val) ? setBit(curr, 6) : clearBit(curr, 6);
        setTxSetPath(serviceId, 0, curr);
    }

    public int getStartTxDataFillLevel(int serviceId)
    {
        int val = getTxSetPath(serviceId, 0) & 0x3f;
        return (val);
    }

    /// <summary>
    /// `val` is ORed in without masking, so only values 0..63 leave bits 6 and 7 unchanged.
    /// </summary>
    public void setStartTxDataFillLevel(int serviceId, int val)
    {
        int curr = getTxSetPath(serviceId, 0);
        curr &= ~0x3f;
        curr |= val;
        setTxSetPath(serviceId, 0, curr);
    }

    /// <summary>
    /// Layout of the second bTxSetPath byte: bit 7 is the modulation flag, bit 6 is ASK shaping,
    /// bits 0-4 are the start preamble fill level.
    /// </summary>
    public bool getTxModulation(int serviceId)
    {
        int val = getTxSetPath(serviceId, 1);
        return isBitSet(val, 7);
    }

    public void setTxModulation(int serviceId, bool val)
    {
        int curr = getTxSetPath(serviceId, 1);
        curr = (val) ? setBit(curr, 7) : clearBit(curr, 7);
        setTxSetPath(serviceId, 1, curr);
    }

    public bool getAskShaping(int serviceId)
    {
        int val = getTxSetPath(serviceId, 1);
        return isBitSet(val, 6);
    }

    public void setAskShaping(int serviceId, bool val)
    {
        int curr = getTxSetPath(serviceId, 1);
        curr = (val) ? setBit(curr, 6) : clearBit(curr, 6);
        setTxSetPath(serviceId, 1, curr);
    }

    public int getStartPreambleFillLevel(int serviceId)
    {
        int val = getTxSetPath(serviceId, 1) & 0x1f;
        return (val);
    }

    /// <summary>
    /// `val` is ORed in without masking, so only values 0..31 leave bits 5 to 7 unchanged.
    /// </summary>
    public void setStartPreambleFillLevel(int serviceId, int val)
    {
        int curr = getTxSetPath(serviceId, 1);
        curr &= ~0x1f;
        curr |= val;
        setTxSetPath(serviceId, 1, curr);
    }

    public int getTxSysEvent(int serviceId)
    {
        return getServiceSetting(serviceId, "bTxSysEvent");
    }

    public void setTxSysEvent(int serviceId, int val)
    {
        setServiceSetting(serviceId, "bTxSysEvent", val);
    }

    public int getTxPreambleSysEvent(int serviceId)
    {
        return getServiceSetting(serviceId, "bTxPreambleSysEvent");
    }

    public void setTxPreambleSysEvent(int serviceId, int val)
    {
        setServiceSetting(serviceId, "bTxPreambleSysEvent", val);
    }

    public int getTMCR2(int serviceId)
    {
        return getServiceSetting(serviceId, "bTMCR2");
    }

    public void setTMCR2(int serviceId, int val)
    {
        setServiceSetting(serviceId, "bTMCR2", val);
    }

    /// <summary>
    /// TMCR2 layout: bit 6 TMLSB, bit 5 TMSSE, bit 4 TMPOL, bit 3 TMNRZE, bits 1-2 TMCRCSE, bit 0
    /// TMCRCE. Each setter reads the whole byte, changes its field and writes the byte back.
    /// </summary>
    public bool getTMLSB(int serviceId)
    {
        int val = getTMCR2(serviceId);
        return isBitSet(val, 6);
    }

    public void setTMLSB(int serviceId, bool val)
    {
        int curr = getTMCR2(serviceId);
        curr = (val) ? setBit(curr, 6) : clearBit(curr, 6);
        setTMCR2(serviceId, curr);
    }

    public bool getTMSSE(int serviceId)
    {
        int val = getTMCR2(serviceId);
        return isBitSet(val, 5);
    }

    public void setTMSSE(int serviceId, bool val)
    {
        int curr = getTMCR2(serviceId);
        curr = (val) ? setBit(curr, 5) : clearBit(curr, 5);
        setTMCR2(serviceId, curr);
    }

    public bool getTMPOL(int serviceId)
    {
        int val = getTMCR2(serviceId);
        return isBitSet(val, 4);
    }

    public void setTMPOL(int serviceId, bool val)
    {
        int curr = getTMCR2(serviceId);
        curr = (val) ? setBit(curr, 4) : clearBit(curr, 4);
        setTMCR2(serviceId, curr);
    }

    public bool getTMNRZE(int serviceId)
    {
        int val = getTMCR2(serviceId);
        return isBitSet(val, 3);
    }

    public void setTMNRZE(int serviceId, bool val)
    {
        int curr = getTMCR2(serviceId);
        curr = (val) ? setBit(curr, 3) : clearBit(curr, 3);
        setTMCR2(serviceId, curr);
    }

    public int getTMCRCSE(int serviceId)
    {
        int val = getTMCR2(serviceId);
        val = (val >> 1) & 0x3;
        return (val);
    }

    public void setTMCRCSE(int serviceId, int val)
    {
        // Masks to two bits and moves the value into bits 1-2; for example, 3 becomes 0x06.
        val = (val & 0x3) << 1;
        int curr = getTMCR2(serviceId);
        curr &= ~0x6;
        curr |= val;
        setTMCR2(serviceId, curr);
    }

    /// <summary>
    /// Same result as `getTMCRCE`.
    /// </summary>
    public bool isTMCRCE(int serviceId)
    {
        return getTMCRCE(serviceId);
    }

    public bool getTMCRCE(int serviceId)
    {
        int val = getTMCR2(serviceId);
        return isBitSet(val, 0);
    }

    public void setTMCRCE(int serviceId, bool val)
    {
        int curr = getTMCR2(serviceId);
        curr = (val) ? setBit(curr, 0) : clearBit(curr, 0);
        setTMCR2(serviceId, curr);
    }

    public int getTMSSC(int serviceId)
    {
        return getServiceSetting(serviceId, "bTMSSC");
    }

    public void setTMSSC(int serviceId, int val)
    {
        setServiceSetting(serviceId, "bTMSSC", val);
    }

    /// <summary>
    /// TMSSC layout: bit 7 TMSSH, bits 4-6 TMSSL, bits 0-3 TMSSP.
    /// </summary>
    public bool getTMSSH(int serviceId)
    {
        int val = getTMSSC(serviceId);
        return isBitSet(val, 7);
    }

    public void setTMSSH(int serviceId, bool val)
    {
        int curr = getTMSSC(serviceId);
        curr = (val) ? setBit(curr, 7) : clearBit(curr, 7);
        setTMSSC(serviceId, curr);
    }

    public int getTMSSL(int serviceId)
    {
        int val = getTMSSC(serviceId);
        val = (val >> 4) & 0x7;
        return (val);
    }

    public void setTMSSL(int serviceId, int val)
    {
        int curr = getTMSSC(serviceId);
        curr &= ~0x70;
        curr |= (val & 0x7) << 4;
        setTMSSC(serviceId, curr);
    }

    public int getTMSSP(int serviceId)
    {
        return (getTMSSC(serviceId) & 0xf);
    }

    public void setTMSSP(int serviceId, int val)
    {
        int curr = getTMSSC(serviceId);
        curr &= ~0xf;
        curr |= (val & 0xf);
        setTMSSC(serviceId, curr);
    }

    public int getTMTL(int serviceId)
    {
        string value = getEepromRfServiceVariableSettingByName(serviceId, "bTMTL");
        string[] tokens = value.Split(' ');
        int low_part = Convert.ToInt32(tokens[0], 16);
        int high_part = Convert.ToInt32(tokens[1], 16);
        int ret_val = high_part << 8 | low_part;

        return ret_val;
    }

    public void setTMTL(int serviceId, int val)
    {
        // Uses the same low-byte-first encoding as `setIF`; only 16 bits are kept.
        int low_part = val & 0xff;
        int high_part = (val >> 8) & 0xff;
        string tmtl_val = String.Format("0x{0:X02} 0x{1:X02}", low_part, high_part);
        setEepromRfServiceVariableSettingByName(serviceId, "bTMTL", tmtl_val);
    }

    public int getTMCP(int serviceId)
    {
        string value = getEepromRfServiceVariableSettingByName(serviceId, "bTMCP");
        string[] tokens = value.Split(' ');
        int low_part = Convert.ToInt32(tokens[0], 16);
        int high_part = Convert.ToInt32(tokens[1], 16);
        int ret_val = high_part << 8 | low_part;

        return ret_val;
    }

    public void setTMCP(int serviceId, int val)
    {
        int low_part = val & 0xff;
        int high_part = (val >> 8) & 0xff;
        string tmcp_val = String.Format("0x{0:X02} 0x{1:X02}", low_part, high_part);
        setEepromRfServiceVariableSettingByName(serviceId, "bTMCP", tmcp_val);
    }

    public int getTMCI(int serviceId)
    {
        string value = getEepromRfServiceVariableSettingByName(serviceId, "bTMCI");
        string[] tokens = value.Split(' ');
        int low_part = Convert.ToInt32(tokens[0], 16);
        int high_part = Convert.ToInt32(tokens[1], 16);
        int ret_val = high_part << 8 | low_part;

        return ret_val;
    }

    public void setTMCI(int serviceId, int val)
    {
        int low_part = val & 0xff;
        int high_part = (val >> 8) & 0xff;
        string tmci_val = String.Format("0x{0:X02} 0x{1:X02}", low_part, high_part);
        setEepromRfServiceVariableSettingByName(serviceId, "bTMCI", tmci_val);
    }

    public int getTMCSB(int serviceId)
    {
        return getServiceSetting(serviceId, "bTMCSB");
    }

    public void setTMCSB(int serviceId, int val)
    {
        setServiceSetting(serviceId, "bTMCSB", val);
    }

    /** rf service channel settings */

    public int getFFREQ(int serviceId, int channelId)
    {
        // FFREQ is a three-byte channel field stored low byte first; "0x12 0x34 0x56" reads as
        // 0x563412. The setter keeps only the lower 24 bits.
        string value = getEepromRfServiceChannelSettingByName(serviceId, channelId, "bFFREQ");
        string[] tokens = value.Split(' ');
        int low_part = Convert.ToInt32(tokens[0], 16);
        int mid_part = Convert.ToInt32(tokens[1], 16);
        int high_part = Convert.ToInt32(tokens[2], 16);
        int ret_val = 0;
        ret_val |= low_part;
        ret_val |= (mid_part << 8);
        ret_val |= (high_part << 16);

        return ret_val;
    }

    public void setFFREQ(int serviceId, int channelId, int val)
    {
        int low_part = val & 0xff;
        int mid_part = (val >> 8) & 0xff;
        int high_part = (val >> 16) & 0xff;
        string ffreq_val = String.Format("0x{0:X02} 0x{1:X02} 0x{2:X02}", low_part, mid_part, high_part);
        setEepromRfServiceChannelSettingByName(serviceId, channelId, "bFFREQ", ffreq_val);
    }

    /// <summary>
    /// Frequency = xto × ((FFREQ + IF + 0.5) / 2^(17+b) + FEMS_M × 2^(2−b) + FEMS_S × 2^−(1+b)),
    /// where b is 1 when this channel's LBNHB bit is set. Example: FFREQ 114682, IF 1266, M 8, S 1,
    /// b 0 and 26 MHz give 115948.5 / 131072 ≈ 0.88462, plus 32.5 ≈ 33.38462, times 26 ≈ 868.0 MHz.
    /// </summary>
    public double getFrequencyInMhz(int serviceId, int channelId)
    {
        double rfFreqInMhz = 0;
        int ffreq = getFFREQ(serviceId, channelId);
        int iffreq = getIF(serviceId);
        double xto = getXtoFrequencyInMHz();
        int fems_m = getFemsM(serviceId, channelId);
        int fems_s = getFemsS(serviceId, channelId);
        int palBandFreqFactor = isLBNHB(serviceId, channelId) ? 1 : 0;

        rfFreqInMhz = (ffreq + iffreq + 0.5)/Math.Pow(2, 17 + palBandFreqFactor) + fems_m*Math.Pow(2, 2 - palBandFreqFactor) +
                      fems_s*Math.Pow(2, -(1 + palBandFreqFactor));
        rfFreqInMhz *= xto;

        return rfFreqInMhz;
    }

    /// <summary>
    /// Sets the band bits first, because `calculateFemsM`, `calculateFemsS` and
    /// `getIfFrequencySetting` read them. It then inverts `getFrequencyInMhz` to obtain FEMS_M,
    /// FEMS_S and FFREQ, and finally writes FFREQ, FEMS and IF.
    /// </summary>
    public void setFrequencyInMhz(int serviceId, int channelId, double frequencyInMhz)
    {
        // Frequencies outside 310–318, 418–477 and 836–956 MHz leave both band bits as they were.
        if (310 <= frequencyInMhz && frequencyInMhz <= 318)
        {
            setLBNHB(serviceId, channelId, true);
            setS4N3(serviceId, channelId, false);
        }
        else if (418 <= frequencyInMhz && frequencyInMhz <= 477)
        {
            setLBNHB(serviceId, channelId, true);
            setS4N3(serviceId, channelId, true);
        }
        else if (836 <= frequencyInMhz && frequencyInMhz <= 956)
        {
            setLBNHB(serviceId, channelId, false);
            setS4N3(serviceId, channelId, false);
        }

        double xto = getXtoFrequencyInMHz();

        int fems_m = calculateFemsM(serviceId, channelId, frequencyInMhz);
        int fems_s = calculateFemsS(serviceId, channelId, frequencyInMhz);
        int palBandFreqFactor = isLBNHB(serviceId, channelId) ? 1 : 0;

        // Removes the FEMS contribution, scales the remainder by 2^(17+b) and subtracts 0.5 to
        // undo the getter's +0.5. For 868 MHz at 26 MHz with M 8 and S 1: 33.3846 − 32 − 0.5 =
        // 0.8846, and 0.8846 × 131072 − 0.5 ≈ 115948.
        double result = (frequencyInMhz/xto - fems_m*Math.Pow(2, 2 - palBandFreqFactor) -
                         fems_s*Math.Pow(2, -(1 + palBandFreqFactor)));
        result = result*Math.Pow(2, 17 + palBandFreqFactor) - 0.5;
        int ffreqSetting = (int) Math.Round(result);
        int iffreqSetting = getIfFrequencySetting(serviceId, frequencyInMhz);
        // The getter adds IF back, so FFREQ stores the total minus IF: 115948 − 1266 = 114682.
        ffreqSetting -= iffreqSetting;
        setFFREQ(serviceId, channelId, ffreqSetting);
        setFemsM(serviceId, channelId, fems_m);
        setFemsS(serviceId, channelId, fems_s);
        // bIF is a service-level setting, so every channel of the service shares the value written
        // here.
        setIF(serviceId, iffreqSetting);
    }

    private int getFEMS(int serviceId, int channelId)
    {
        return getChannelSetting(serviceId, channelId, "bFEMS");
    }

    private void setFEMS(int serviceId, int channelId, int val)
    {
        setChannelSetting(serviceId, channelId, "bFEMS", val);
    }

    private int getFemsM(int serviceId, int channelId)
    {
        return ((getFEMS(serviceId, channelId) >> 4) & 0xf);
    }

    /// <summary>
    /// Puts `val` in the upper nibble and keeps the lower nibble. `val` is ORed in without masking,
    /// so it needs to fit in four bits.
    /// </summary>
    private void setFemsM(int serviceId, int channelId, int val)
    {
        int curr = getFEMS(serviceId, channelId);
        curr &= ~0xf0;
        curr |= val << 4;
        setFEMS(serviceId, channelId, curr);
    }

    /// <summary>
    /// FEMS_M is floor(q / 2), where q = f / xto / (2 − b); for positive q, subtracting `q % 2`
    /// before halving gives that floor. Example: 868 / 26 / 2 ≈ 16.69, which gives 8.
    /// </summary>
    private int calculateFemsM(int serviceId, int channelId, double frequencyInMhz)
    {
        int val = 0;
        double xto = getXtoFrequencyInMHz();
        int palBandFreqFactor = isLBNHB(serviceId, channelId) ? 1 : 0;
        double temp = frequencyInMhz/xto/(2 - palBandFreqFactor);
        val = (int) ((temp - (temp%2))/2);

        return val;
    }

    private int getFemsS(int serviceId, int channelId)
    {
        return (getFEMS(serviceId, channelId) & 0xf);
    }

    private void setFemsS(int serviceId, int channelId, int val)
    {
        int curr = getFEMS(serviceId, channelId);
        curr &= ~0xf;
        curr |= val;
        setFEMS(serviceId, channelId, curr);
    }

    /// <summary>
    /// Takes q modulo 2 in quarter steps, giving `temp` in 0..7. For 868 MHz, 16.69 % 2 = 0.69,
    /// times 4 is 2.77, floored to 2. That lies between 2 and M − 3, so FEMS_S becomes 2 − 1 = 1. A
    /// `temp` of 0 or 1 gives 0.
    /// </summary>
    private int calculateFemsS(int serviceId, int channelId, double frequencyInMhz)
    {
        int val = 0;
        int fems_m = calculateFemsM(serviceId, channelId, frequencyInMhz);
        double xto = getXtoFrequencyInMHz();
        int palBandFreqFactor = isLBNHB(serviceId, channelId) ? 1 : 0;
        int temp = (int) (Math.Floor(4*((frequencyInMhz/xto/(2 - palBandFreqFactor))%2)));
        if ((0 <= temp) && (temp <= 1))
        {
            val = 0;
        }
        else if ((1 < temp) && (temp <= (fems_m - 3)))
        {
            val = temp - 1;
        }
        else if (((fems_m - 3) < temp) && (temp < fems_m))
        {
            val = fems_m - 3;
        }
        else
        {
            // temp reaches FEMS_M when FEMS_M is small, e.g. 310 MHz with a 26 MHz crystal. FEMS_S
            // keeps its limit of FEMS_M - 3 and FFREQ takes the rest of the remainder.
            val = fems_m - 3;
        }
        return val;
    }

    private int getFECR(int serviceId, int channelId)
    {
        return getChannelSetting(serviceId, channelId, "bFECR");
    }

    private void setFECR(int serviceId, int channelId, int val)
    {
        setChannelSetting(serviceId, channelId, "bFECR", val);
    }

    /// <summary>
    /// Same result as `isLBNHB`. FECR bit 0 is LBNHB and bit 1 is S4N3, per channel.
    /// </summary>
    private bool getLBNHB(int serviceId, int channelId)
    {
        return isLBNHB(serviceId, channelId);
    }

    private void setLBNHB(int serviceId, int channelId, bool val)
    {
        int curr = getFECR(serviceId, channelId);
        curr &= ~0x1;
        curr |= (val == true) ? 0x1 : 0x0;
        setFECR(serviceId, channelId, curr);
    }

    private bool isLBNHB(int serviceId, int channelId)
    {
        int val = getFECR(serviceId, channelId);
        return isBitSet(val, 0);
    }

    private bool getS4N3(int serviceId, int channelId)
    {
        int val = getFECR(serviceId, channelId);
        return isBitSet(val, 1);
    }

    private void setS4N3(int serviceId, int channelId, bool val)
    {
        int curr = getFECR(serviceId, channelId);
        curr &= ~0x2;
        curr |= (val == true) ? (0x1 << 1) : 0x0;
        setFECR(serviceId, channelId, curr);
    }

    /// <summary>
    /// Channel and service bytes are parsed as hex text. The setters write "0x" plus at least two
    /// upper-case digits, so a value above 0xFF prints more digits rather than being masked.
    /// </summary>
    private int getChannelSetting(int serviceId, int channelId, String name)
    {
        string value = getEepromRfServiceChannelSettingByName(serviceId, channelId, name);
        return Convert.ToInt32(value, 16);
    }

    private void setChannelSetting(int serviceId, int channelId, String name, int val)
    {
        string value = String.Format("0x{0:X02}", val);
        setEepromRfServiceChannelSettingByName(serviceId, channelId, name, value);
    }

    private int getServiceSetting(int serviceId, String name)
    {
        string value = getEepromRfServiceVariableSettingByName(serviceId, name);
        return Convert.ToInt32(value, 16);
    }

    private void setServiceSetting(int serviceId, String name, int val)
    {
        string value = String.Format("0x{0:X02}", val);
        setEepromRfServiceVariableSettingByName(serviceId, name, value);
    }

    /// <summary>
    /// `id` indexes `eeprom.rfService` directly, so an out-of-range id throws.
    /// </summary>
    public String getEepromRfServiceName(int id)
    {
        return eeprom.rfService[id].name;
    }

    public bool setEepromRfServiceName(int id, String value)
    {
        eeprom.rfService[id].name = value;
        return true;
    }

    /// <summary>
    /// Returns the lowest address among the own settings of the service's first variable, formatted
    /// with four hex digits; channel settings are not considered. This is the same search as
    /// `getRfServiceBaseAddress`, and it yields "0xFFFF" when no setting is lower.
    /// </summary>
    public String getEepromRfServiceAddress(int id)
    {
        int rfServiceBaseAddr = 0xFFFF;
        int currAddr;
        foreach (setting s in eeprom.rfService[id].variable[0].setting)
        {
            currAddr = Convert.ToUInt16(s.address, 16);
            if (currAddr < rfServiceBaseAddr)
            {
                rfServiceBaseAddr = currAddr;
            }
        }

        return String.Format("0x{0:X04}", rfServiceBaseAddr);
    }

    /// <summary>
    /// Shifts the whole service by the difference between the new base and the current base,
    /// applied to every own setting and channel setting of the first variable. Example: base 0x0100
    /// and new value "0x0180" move a setting at 0x0104 to 0x0184.
    /// </summary>
    public bool setEepromRfServiceAddress(int id, String value)
    {
        int rfServiceBaseAddr = getRfServiceBaseAddress(id);
        int newRfServiceBase = Convert.ToUInt16(value, 16);
        int newOffset = newRfServiceBase - rfServiceBaseAddr;
        int currAddr;
        foreach (setting s in eeprom.rfService[id].variable[0].setting)
        {            
            currAddr = Convert.ToUInt16(s.address, 16) + newOffset;
            s.address = String.Format("0x{0:X04}", currAddr);
        }

        int adjAddr;
        foreach (variableChannel c in eeprom.rfService[id].variable[0].channel)
        {
            foreach (setting s in c.setting)
            {
                adjAddr = Convert.ToUInt16(s.address, 16) + newOffset;
                s.address = String.Format("0x{0:X04}", adjAddr);
            }
        }

        return true;
    }

    private int getRfServiceBaseAddress(int id)
    {
        int rfServiceBaseAddr = 0xFFFF;
        int currAddr;
        foreach (setting s in eeprom.rfService[id].variable[0].setting)
        {
            currAddr = Convert.ToUInt16(s.address, 16);
            if (currAddr < rfServiceBaseAddr)
            {
                rfServiceBaseAddr = currAddr;
            }
        }

        return rfServiceBaseAddr;
    }

    /// <summary>
    /// Returns the distance from the lowest own-setting address to the highest address among own
    /// and channel settings. Example: lowest 0x0100 and highest 0x0130 give 0x30.
    /// </summary>
    public int getRfServiceSize(int id)
    {
        int baseAddr = getRfServiceBaseAddress(id);
        int highestAddr = baseAddr;
        int currAddr;

        // setting Distance is always 1, so DO NOT use its value.

        foreach (setting s in eeprom.rfService[id].variable[0].setting)
        {
            currAddr = Convert.ToUInt16(s.address, 16);
            highestAddr = currAddr > highestAddr ? currAddr : highestAddr;
        }

        foreach (variableChannel c in eeprom.rfService[id].variable[0].channel)
        {
            foreach (setting s in c.setting)
            {
                currAddr = Convert.ToUInt16(s.address, 16);
                highestAddr = currAddr > highestAddr ? currAddr : highestAddr;
            }
        }

        int retSize = highestAddr - baseAddr;

        return retSize;
    }

    /// <summary>
    /// Searches every variable of service `id` for the first setting with exactly this name and
    /// returns "" when none matches. The hex parsers above cannot read that empty result.
    /// </summary>
    public String getEepromRfServiceVariableSettingByName(int id, String name)
    {
        foreach (variable v in eeprom.rfService[id].variable)
        {
            foreach (setting s in v.setting)
            {
                if (s.name.Equals(name))
                {
                    return s.Value;
                }
            }
        }
        return ("");
    }

    public bool setEepromRfServiceVariableSettingByName(int id, String name, String value)
    {
        foreach (variable v in eeprom.rfService[id].variable)
        {
            foreach (setting s in v.setting)
            {
                if (s.name.Equals(name))
                {
                    s.Value = value;
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// A channel is matched by the name "channel" followed by the id, so `channelId` 2 looks for
    /// "channel2". Returns the first matching setting's value, or "".
    /// </summary>
    public String getEepromRfServiceChannelSettingByName(int serviceId, int channelId, String name)
    {
        foreach (variable v in eeprom.rfService[serviceId].variable)
        {
            foreach (variableChannel chan in v.channel)
            {
                if (chan.name.Equals(String.Format("channel{0}", channelId)))
                {
                    foreach (setting s in chan.setting)
                    {
                        if (s.name.Equals(name))
                        {
                            return s.Value;
                        }
                    }
                }
            }
        }
        return ("");
    }

    /// <summary>
    /// Keeps searching after a hit, writing `value` to every matching setting in every matching
    /// channel of every variable.
    /// </summary>
    public bool setEepromRfServiceChannelSettingByName(int serviceId, int channelId, String name, String value)
    {
        foreach (variable v in eeprom.rfService[serviceId].variable)
        {
            foreach (variableChannel chan in v.channel)
            {
                if (chan.name.Equals(String.Format("channel{0}", channelId)))
                {
                    foreach (setting s in chan.setting)
                    {
                        if (s.name.Equals(name))
                        {
                            s.Value = value;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Builds a new list on each call, empty for an unknown variable or a null settings array. The
    /// `*At` accessors below index into it, so an index at or past `Count` throws
    /// `ArgumentOutOfRangeException`.
    /// </summary>
    private List<setting> getEepromVariableSettings(String varName)
    {
        List<setting> retVal = new List<setting>();
        variable var = getEepromVariableByName(varName);
        if (var != null)
        {
            if (var.setting != null)
            {
                foreach (setting s in var.setting)
                {
                    retVal.Add(s);
                }
            }
        }
        return retVal;
    }

    public int getEepromVariableSettingCount(String varName)
    {
        return (getEepromVariableSettings(varName).Count);
    }

    public String getEepromVariableSettingNameAt(String varName, int index)
    {
        return (getEepromVariableSettings(varName)[index].name);
    }

    public String getEepromVariableSettingValueAt(String varName, int index)
    {
        return (getEepromVariableSettings(varName)[index].Value);
    }

    public String getEepromVariableSettingAddressAt(String varName, int index)
    {
        return (getEepromVariableSettings(varName)[index].address);
    }

    /// <summary>
    /// Replaces the settings array with an empty one rather than null, so later searches find
    /// nothing without a null check. The variable must exist.
    /// </summary>
    public bool clearEepromVariableSetting(String varName)
    {
        bool retVal = true;
        variable var = getEepromVariableByName(varName);
        setting[] settings = var.setting;
        Array.Resize(ref settings, 0);
        var.setting = settings;
        return retVal;
    }

    /// <summary>
    /// Appends a one-byte setting with type "uint8_t" and size "0x01". The address and value text
    /// are stored exactly as given, and the variable must exist.
    /// </summary>
    public bool addEepromVariableSetting(String varName, String name, String address, String value)
    {
        bool retVal = true;
        var newSetting = new setting();
        newSetting.name = name;
        newSetting.address = address;
        newSetting.type = "uint8_t";
        newSetting.size = "0x01";
        newSetting.Value = value;
        variable var = getEepromVariableByName(varName);
        setting[] settings = var.setting;
        Array.Resize(ref settings, settings.Length + 1);
        settings[settings.Length - 1] = newSetting;
        var.setting = settings;
        return retVal;
    }

    public String getProductPlatform()
    {
        return product.platform;
    }

    public String getProductName()
    {
        return product.name;
    }

    public String getProductVersion()
    {
        return product.version;
    }

    public double getXtoFrequencyInMHz()
    {
        // Parses with the en-US culture so '.' is the decimal separator on every machine. Every
        // frequency, deviation and rate conversion above depends on this value.
        double retValue = Convert.ToDouble(product.xto, new CultureInfo("en-US"));
        return retValue;
    }

    public void setXtoFrequency(double xto)
    {
        // Formats with the same culture so the value parses back unchanged.
        product.xto = xto.ToString(new CultureInfo("en-US"));
    }
}
