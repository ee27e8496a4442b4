/*
 * Drives the file operations the way the menu does. load and save on ATA5702 also point xmlFile at
 * the path they used. The HCT, CSV and Intel HEX exports each read a saved XML file and write one
 * output file. Every export returns false when its input file cannot be read.
 */
using System;
using System.IO;
using System.Linq;
using ConfigurationTool.Export;
using Xunit;

/// <summary>
/// The File menu: open, save, save as and the three exports, called as UCMenuPanel calls them.
/// </summary>
public class MenuTests
{
    [Fact]
    public void OpenReplacesTheValuesAndAMissingFileKeepsThem()
    {
        using TempFiles files = new TempFiles();
        string other = files.path(".xml");
        ATA5702 edited = new ATA5702();
        edited.product.name = "Opened";
        edited.save(other);
        ATA5702 config = new ATA5702();

        Assert.True(config.load(other));
        Assert.Equal("Opened", config.getProductName());
        Assert.Equal(other, config.xmlFile);

        // files.path only makes up a fresh name and never creates the file. The load therefore
        // fails and leaves both the values and xmlFile as they were.
        Assert.False(config.load(files.path(".xml")));
        Assert.Equal("Opened", config.getProductName());
        Assert.Equal(other, config.xmlFile);
    }

    [Fact]
    public void SaveAsWritesTheChangeToTheNewFile()
    {
        using TempFiles files = new TempFiles();
        string path = files.path(".xml");
        ATA5702 config = new ATA5702();
        config.setEepromVariableSettingByName("g_bKeyId.eepKeyId", "0x7E");

        // Saving under a new path switches xmlFile to that path, so a later plain save goes there.
        Assert.True(config.save(path));

        Assert.Equal(path, config.xmlFile);
        Assert.Equal("0x7E", new ATA5702(path).getEepromVariableSettingByName("g_bKeyId.eepKeyId"));
    }

    [Fact]
    public void HctExportListsEveryByteOfTheImage()
    {
        using TempFiles files = new TempFiles();
        string output = files.path(".hct");
        ATA5702 config = new ATA5702();

        Assert.True(new HctExport(config.xmlFile, output).doHctExport());

        string[] lines = File.ReadAllLines(output);
        // There is one line per byte from 0x0000 to 0x097F, which is 2432 = 0x980 lines. A line's
        // index is its address.
        Assert.Equal(2432, lines.Length);
        Assert.Equal("@0000\t00\t// eepComKeyAddr1_l", lines[0x0000]);
        Assert.Equal("@0101\t01\t// eepKey[1]", lines[0x0101]);
        // A byte no setting names shows FF and carries no comment.
        Assert.Equal("@0070\tFF", lines[0x0070]);
        Assert.Equal("@097F\tFF", lines[0x097F]);
    }

    [Fact]
    public void CsvExportListsTheNamedBytesInDocumentOrder()
    {
        using TempFiles files = new TempFiles();
        string csv = files.path(".csv");
        string hct = files.path(".hct");
        ATA5702 config = new ATA5702();

        Assert.True(new CsvExport(config.xmlFile, csv).doCsvExport());
        new HctExport(config.xmlFile, hct).doHctExport();

        string[] lines = File.ReadAllLines(csv);
        Assert.Equal("Address;Value;Comment", lines[0]);
        // A header line comes first, then one line per named byte. A multi-byte setting gives one
        // line per byte with an index, lowest address first. The last line is bFECR at 0x026A.
        Assert.Equal("0x0000;0x00;eepComKeyAddr1_l", lines[1]);
        // eepTPSync is the first multi-byte setting: its bytes follow each other with an index.
        int sync = Array.IndexOf(lines, "0x0026;0xAA;eepTPSync[0]");
        Assert.Equal("0x0027;0x55;eepTPSync[1]", lines[sync + 1]);
        Assert.Equal("0x026A;0x03;bFECR", lines[lines.Length - 1]);
        // No two settings share an address, so each named byte is one line in both exports.
        Assert.Equal(File.ReadAllLines(hct).Count(l => l.Contains("//")), lines.Length - 1);
    }

    [Fact]
    public void HexExportWritesChecksummedRecords()
    {
        using TempFiles files = new TempFiles();
        string output = files.path(".hex");
        ATA5702 config = new ATA5702();

        Assert.True(new HexExport(config.xmlFile, output).doHexExport());

        string[] lines = File.ReadAllLines(output);
        // 136 data records of 16 bytes cover 0x880 bytes, and the end-of-file record follows them.
        Assert.Equal(137, lines.Length);
        for (int i = 0; i < 136; i++)
        {
            Assert.StartsWith(string.Format(":10{0:X04}00", i * 16), lines[i]);
            // 43 characters: ':' plus 2 for the count, 4 for the address, 2 for the type, 32 for
            // the data and 2 for the checksum.
            Assert.Equal(43, lines[i].Length);
            // The bytes of a record, checksum included, add up to 0.
            int sum = 0;
            // Starting at 1 skips the ':'. Each pair of characters is one byte.
            for (int j = 1; j < lines[i].Length; j += 2)
            {
                sum += Convert.ToInt32(lines[i].Substring(j, 2), 16);
            }
            Assert.Equal(0, sum & 0xFF);
        }
        // The record at 0x0100 holds 00..0F. Its bytes sum to 0x10+0x01+0x00+0x00+0x78 = 0x89, and
        // 0x100-0x89 gives checksum 0x77.
        Assert.Equal(":10010000000102030405060708090A0B0C0D0E0F77", lines[0x10]);
        Assert.Equal(":00000001FF", lines[136]);
    }

    [Fact]
    public void ExportsFailWhenTheInputFileIsMissing()
    {
        using TempFiles files = new TempFiles();
        string input = files.path(".xml");
        string output = files.path(".out");

        // The input was never created, so each export returns false and no output file appears.
        Assert.False(new HctExport(input, output).doHctExport());
        Assert.False(new CsvExport(input, output).doCsvExport());
        Assert.False(new HexExport(input, output).doHexExport());
        Assert.False(File.Exists(output));
    }
}
