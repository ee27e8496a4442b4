using System;
using System.IO;
using Xunit;

/// <summary>
/// The start: the embedded default configuration is written out, loaded and describes a real set-up.
/// </summary>
public class ConfigurationTests
{
    [Fact]
    public void StartWritesAndLoadsTheDefaultConfiguration()
    {
        File.Delete("ATA5702V20_Default.xml");
        ATA5702 config = new ATA5702();
        ConfigurationTool.Version.Version version = new ConfigurationTool.Version.Version();

        Assert.True(File.Exists("ATA5702V20_Default.xml"));
        Assert.Equal("ATA5702V20_Default.xml", config.xmlFile);
        Assert.Equal("Customer Configuration", config.getProductName());
        Assert.Equal(24.305, config.getXtoFrequencyInMHz());
        // The load puts this build's revision in place of the file's.
        Assert.Equal(version.getRevisionNumber(), config.gui.revision[0].Value);
        Assert.Equal(version.getRevisionDate(), config.gui.revision[0].date);
    }

    [Theory]
    [InlineData(0, 0, 868.30)]
    [InlineData(0, 1, 868.95)]
    [InlineData(0, 2, 869.85)]
    [InlineData(1, 0, 433.92)]
    [InlineData(1, 1, 434.42)]
    [InlineData(1, 2, 433.42)]
    public void DefaultChannelsLieOnTheirFrequencies(int serviceId, int channelId, double frequencyInMhz)
    {
        ATA5702 config = new ATA5702();
        // One FFREQ step is xto / 2^17 in the high band and half that in the low band.
        double step = config.getXtoFrequencyInMHz() / Math.Pow(2, serviceId == 0 ? 17 : 18);

        Assert.InRange(config.getFrequencyInMhz(serviceId, channelId), frequencyInMhz - step, frequencyInMhz + step);
    }

    [Fact]
    public void DefaultEepromHasNoDuplicateAddresses()
    {
        ATA5702_AddressDictionary dict = new ATA5702_AddressDictionary(new ATA5702().eeprom);

        Assert.False(dict.hasDuplicates());
    }

    [Fact]
    public void SavedConfigurationLoadsToTheSameValues()
    {
        using TempFiles files = new TempFiles();
        string first = files.path(".xml");
        string second = files.path(".xml");

        new ATA5702().save(first);
        new ATA5702(first).save(second);

        Assert.Equal(File.ReadAllText(first), File.ReadAllText(second));
        Assert.Contains("<setting name=\"bIF\" address=\"0x0206\" type=\"uint16_t\" size=\"0x02\">0x4D 0x05</setting>", File.ReadAllText(first));
    }
}
