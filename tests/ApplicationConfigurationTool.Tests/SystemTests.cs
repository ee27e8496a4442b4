/*
 * Checks the System tab calls. The crystal frequency is stored as text with a decimal point
 * whatever the current culture. Moving the SRC/FRC calibration settings onto used addresses shows
 * up as duplicates in the address dictionary.
 */
using System.Globalization;
using System.Linq;
using Xunit;

/// <summary>
/// The System tab: crystal frequency and the SRC/FRC calibration block.
/// </summary>
public class SystemTests
{
    [Fact]
    public void XtoFrequencyRoundTripsWithADecimalPointInAnyCulture()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        // de-DE writes decimals with a comma, so a culture-bound format would store "25,125". The
        // finally block restores the culture for later tests.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            ATA5702 config = new ATA5702();

            config.setXtoFrequency(25.125);

            Assert.Equal("25.125", config.product.xto);
            Assert.Equal(25.125, config.getXtoFrequencyInMHz());
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void CalibrationBlockMovedOntoUsedAddressesIsReportedAsDuplicate()
    {
        ATA5702 config = new ATA5702();
        int addr = 0x0050;

        // As UCSystemSrcFrcCalibrationData moves the block: offsets 0-1, 2, 3 and 4.
        config.setEepromVariableSettingAddressByName("g_sEepCalibSrcCalibrationConfig.wXtoCyclesPerMeasurement", addr);
        config.setEepromVariableSettingAddressByName("g_sEepCalibSrcCalibrationConfig.bGradient", addr + 2);
        config.setEepromVariableSettingAddressByName("g_sEepCalibFrcCalibrationConfig.bT3CORL", addr + 3);
        config.setEepromVariableSettingAddressByName("g_sEepCalibFrcCalibrationConfig.bT3CORH", addr + 4);

        ATA5702_AddressDictionary dict = new ATA5702_AddressDictionary(config.eeprom);
        // The two-byte wXtoCyclesPerMeasurement at 0x50..0x51 and bGradient at 0x52 land on
        // bCustomer0..2, giving three duplicates. bT3CORL and bT3CORH land on free bytes 0x53 and
        // 0x54, so each address has one name.
        string[] msgs = Enumerable.Range(0, dict.getNumberOfDuplicates()).Select(dict.getDuplicateMsg).ToArray();
        Assert.Equal(new[]
        {
            "Address 0050 used in g_sEepCalibSrcCalibrationConfig.wXtoCyclesPerMeasurement[0], g_sCustomer.bCustomer0",
            "Address 0051 used in g_sEepCalibSrcCalibrationConfig.wXtoCyclesPerMeasurement[1], g_sCustomer.bCustomer1",
            "Address 0052 used in g_sEepCalibSrcCalibrationConfig.bGradient, g_sCustomer.bCustomer2"
        }, msgs);
        Assert.Equal("g_sEepCalibFrcCalibrationConfig.bT3CORH", dict.getName(0x0054));
    }
}
