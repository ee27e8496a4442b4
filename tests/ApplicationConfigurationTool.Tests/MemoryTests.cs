/*
 * Runs the row calls MemoryList makes on ATA5702: count, then name, value and address read by
 * index, then a clear followed by one add per row. A written list is then followed through save,
 * reload and the exports. A setting added on a used address is checked to show up as a duplicate.
 */
using System;
using System.IO;
using ConfigurationTool.Export;
using Xunit;

/// <summary>
/// The Application and Customer grids: the calls MemoryList makes on ATA5702, in its order.
/// </summary>
public class MemoryTests
{
    [Fact]
    public void VariableSettingsReadBackAsRows()
    {
        ATA5702 config = new ATA5702();

        // The default g_sCustomer has three settings; index 2 is bCustomer2 at 0x0052 holding
        // 0x33. An unknown variable counts 0, so LoadList would produce no rows.
        Assert.Equal(3, config.getEepromVariableSettingCount("g_sCustomer"));
        Assert.Equal("bCustomer2", config.getEepromVariableSettingNameAt("g_sCustomer", 2));
        Assert.Equal("0x33", config.getEepromVariableSettingValueAt("g_sCustomer", 2));
        Assert.Equal("0x0052", config.getEepromVariableSettingAddressAt("g_sCustomer", 2));
        Assert.Equal(0, config.getEepromVariableSettingCount("g_sMissing"));
    }

    [Fact]
    public void WrittenListReplacesTheSettingsInFileAndExports()
    {
        using TempFiles files = new TempFiles();
        string path = files.path(".xml");
        string csv = files.path(".csv");
        ATA5702 config = new ATA5702();

        // This is SaveList's order: clear, then add in grid order. The added one-byte settings are
        // saved as uint8_t with size 0x01, and the old bApp0 is gone from the file.
        config.clearEepromVariableSetting("g_sFlashApp");
        config.addEepromVariableSetting("g_sFlashApp", "bNew0", "0x0070", "0x5A");
        config.addEepromVariableSetting("g_sFlashApp", "bNew1", "0x0071", "0x5B");
        config.save(path);

        ATA5702 saved = new ATA5702(path);
        Assert.Equal(2, saved.getEepromVariableSettingCount("g_sFlashApp"));
        Assert.Equal("bNew1", saved.getEepromVariableSettingNameAt("g_sFlashApp", 1));
        Assert.Contains("<setting name=\"bNew0\" address=\"0x0070\" type=\"uint8_t\" size=\"0x01\">0x5A</setting>", File.ReadAllText(path));
        Assert.DoesNotContain("bApp0", File.ReadAllText(path));

        // Each CSV line is address;value;name, so bNew1 becomes "0x0071;0x5B;bNew1".
        Assert.True(new CsvExport(path, csv).doCsvExport());
        Assert.Contains("0x0071;0x5B;bNew1", File.ReadAllLines(csv));
    }

    [Fact]
    public void SettingAddedAtAUsedAddressIsADuplicate()
    {
        ATA5702 config = new ATA5702();

        // 0x0060 is already used by g_sFlashApp.bApp0. The message writes the address as four hex
        // digits without "0x" and lists both names.
        config.addEepromVariableSetting("g_sCustomer", "bCustomer3", "0x0060", "0x00");

        ATA5702_AddressDictionary dict = new ATA5702_AddressDictionary(config.eeprom);
        Assert.Equal(1, dict.getNumberOfDuplicates());
        Assert.Equal("Address 0060 used in g_sCustomer.bCustomer3, g_sFlashApp.bApp0", dict.getDuplicateMsg(0));
    }

    [Fact]
    public void ClearingAMissingVariableThrows()
    {
        ATA5702 config = new ATA5702();

        // MemoryList.SaveList turns this into false.
        Assert.Throws<NullReferenceException>(() => config.clearEepromVariableSetting("g_sMissing"));
    }

    [Fact]
    public void BytesOutsideTheImageAreLeftOutOfTheHexExport()
    {
        using TempFiles files = new TempFiles();
        string path = files.path(".xml");
        string hct = files.path(".hct");
        string hex = files.path(".hex");
        ATA5702 config = new ATA5702();
        // 0x0900 lies past the hex image, which ends at 0x087F (136 records of 16 bytes), but
        // inside the HCT listing, which runs to 0x097F.
        config.addEepromVariableSetting("g_sFlashApp", "bHigh", "0x0900", "0x5A");
        config.save(path);

        Assert.True(new HexExport(path, hex).doHexExport());
        Assert.True(new HctExport(path, hct).doHctExport());

        // The hex file keeps its 136 data records plus the end record, just as without the added
        // byte.
        Assert.Equal(137, File.ReadAllLines(hex).Length);
        Assert.Equal("@0900\t5A\t// bHigh", File.ReadAllLines(hct)[0x0900]);
    }
}
