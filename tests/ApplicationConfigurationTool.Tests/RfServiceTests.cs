/*
 * Checks the RF service calls on ATA5702. Frequency and deviation are set and read back within one
 * register step, bit rate is converted through TXDR and GACDIV, and power is mapped to a PACR
 * table entry. A service is moved as one block. Each bit field setter on TMCR2, TMSSC and
 * bTxSetPath touches only its own bits. Service 0 is read from 0x0200 and service 1 from 0x0240 in
 * the default file.
 */
using System;
using System.Linq;
using Xunit;

/// <summary>
/// The RF Service tab: the calls its data classes make on ATA5702.
/// </summary>
public class RfServiceTests
{
    [Theory]
    [InlineData(868.3, false, "0x00")]
    [InlineData(433.92, true, "0x03")]
    [InlineData(315.0, true, "0x01")]
    public void FrequencyRoundTripsInEachBand(double frequencyInMhz, bool lowBand, string fecr)
    {
        ATA5702 config = new ATA5702();
        // With the default 24.305 MHz crystal a step is about 185 Hz in the high band (divided by
        // 2^17) and about 93 Hz in the low band (divided by 2^18).
        double step = config.getXtoFrequencyInMHz() / Math.Pow(2, lowBand ? 18 : 17);

        config.setFrequencyInMhz(0, 0, frequencyInMhz);

        // bFECR follows the band: 868.3 MHz gives 0x00, 433.92 MHz gives 0x03 and 315 MHz gives
        // 0x01.
        Assert.Equal(fecr, config.getEepromRfServiceChannelSettingByName(0, 0, "bFECR"));
        Assert.InRange(config.getFrequencyInMhz(0, 0), frequencyInMhz - step, frequencyInMhz + step);
    }

    [Fact]
    public void FrequencyWithAStepAboveFemsMKeepsFemsInItsNibbles()
    {
        ATA5702 config = new ATA5702();
        // A 26 MHz crystal puts 310 MHz at the ratio the comment below traces. The step becomes
        // 26/2^18 MHz, about 99 Hz.
        config.setXtoFrequency(26.0);
        double step = 26.0 / Math.Pow(2, 18);

        // 310 / 26 = 11.92 in the low band: FEMS_M is 5 and the quarter step of the remainder is 7.
        config.setFrequencyInMhz(0, 0, 310.0);

        Assert.Equal("0x52", config.getEepromRfServiceChannelSettingByName(0, 0, "bFEMS"));
        Assert.InRange(config.getFrequencyInMhz(0, 0), 310.0 - step, 310.0 + step);
    }

    [Fact]
    public void ServiceAddressMovesEverySetting()
    {
        ATA5702 config = new ATA5702();
        int size = config.getRfServiceSize(1);
        int[] before = addresses(config, 1);

        // Every setting of service 1, in its own list and in each channel, shifts by 0x0400-0x0240
        // = 0x01C0. The size stays the same and service 0 stays at 0x0200.
        Assert.True(config.setEepromRfServiceAddress(1, "0x0400"));

        Assert.Equal("0x0400", config.getEepromRfServiceAddress(1));
        Assert.Equal(size, config.getRfServiceSize(1));
        Assert.Equal(before.Select(a => a + 0x0400 - 0x0240), addresses(config, 1));
        Assert.Equal("0x0200", config.getEepromRfServiceAddress(0));
    }

    [Theory]
    [InlineData(false, 40.0)]
    [InlineData(true, 20.0)]
    public void BitRateRoundTripsWithManchesterAndNrz(bool nrz, double symbolRateInKbps)
    {
        ATA5702 config = new ATA5702();
        double xtoInHz = config.getXtoFrequencyInMHz() * 1e6;
        // With NRZ the symbol rate equals the 20 kbps bit rate, while Manchester doubles it to 40.
        // With Manchester, TXDR = 24.305e6/160e3 ≈ 151.9 → 152 and GACDIV = 24.305e6/480e3 - 1 ≈
        // 49.6 → 50. With NRZ, TXDR ≈ 303.8 → 304.
        config.setTMNRZE(0, nrz);

        config.setBitRateInKbps(0, 20.0);

        Assert.Equal(20.0, config.getBitRateInKbps(0));
        Assert.Equal((int)Math.Round(xtoInHz / (4 * symbolRateInKbps * 1e3)), config.getTXDR(0));
        Assert.Equal((int)Math.Round(xtoInHz / (symbolRateInKbps * 1e3 * 12) - 1), config.getGACDIV(0));
    }

    [Fact]
    public void DeviationRoundTrips()
    {
        ATA5702 config = new ATA5702();
        // A deviation step is 24.305e3/2^18 kHz, about 0.093 kHz.
        double stepInKHz = config.getXtoFrequencyInMHz() * 1e3 / Math.Pow(2, 18);

        config.setTxDeviationInKHz(0, 50.0);

        Assert.InRange(config.getTxDeviationInKHz(0), 50.0 - stepInKHz, 50.0 + stepInKHz);
    }

    [Fact]
    public void TransmitPowerMapsToTheNearestTableEntry()
    {
        ATA5702 config = new ATA5702();

        // Service 0 is in the high band, service 1 in the low band.
        Assert.Equal(0, config.getPacr(0, -20.0));
        Assert.Equal(63, config.getPacr(0, 20.0));
        Assert.Equal(-12.9, config.getPower(0, 0));
        Assert.Equal(14.65, config.getPower(0, 63));
        Assert.Equal(24, config.getPacr(0, 0.3));
        Assert.Equal(25, config.getPacr(0, 0.6));
        Assert.Equal(22, config.getPacr(1, 0.2));
        Assert.Equal(0.0, config.getPower(1, 22));
        Assert.Equal(63, config.getPacr(1, 14.7));
        Assert.Equal(-11.8, config.getPower(1, 0));
    }

    [Fact]
    public void BitFieldsOfTmcr2ChangeOnlyTheirOwnBits()
    {
        ATA5702 config = new ATA5702();
        Action<bool>[] setters =
        {
            v => config.setTMCRCE(0, v), v => config.setTMCRCSE(0, v ? 3 : 0), v => config.setTMNRZE(0, v),
            v => config.setTMPOL(0, v), v => config.setTMSSE(0, v), v => config.setTMLSB(0, v)
        };
        // These are the bits each setter owns, in setter order. TMCRCSE spans bits 1 and 2, which
        // is why it is given 3. Each setter is checked from all zeros and from all ones, and bit 7
        // is never touched.
        int[] masks = { 0x01, 0x06, 0x08, 0x10, 0x20, 0x40 };

        for (int i = 0; i < setters.Length; i++)
        {
            config.setTMCR2(0, 0x00);
            setters[i](true);
            Assert.Equal(masks[i], config.getTMCR2(0));
            config.setTMCR2(0, 0xFF);
            setters[i](false);
            Assert.Equal(0xFF & ~masks[i], config.getTMCR2(0));
        }
        // 0x56 is 0101 0110: bits 1 and 2 give TMCRCSE 3, bit 4 sets TMPOL and bit 6 sets TMLSB,
        // while bits 0, 3 and 5 are clear.
        config.setTMCR2(0, 0x56);
        Assert.True(config.getTMLSB(0) && config.getTMPOL(0) && !config.getTMSSE(0) && !config.getTMNRZE(0) && !config.getTMCRCE(0));
        Assert.Equal(3, config.getTMCRCSE(0));
    }

    [Fact]
    public void StopSequenceAndTxSetPathFieldsChangeOnlyTheirOwnBits()
    {
        ATA5702 config = new ATA5702();

        config.setTMSSC(0, 0x00);
        config.setTMSSP(0, 0xA);
        // TMSSL takes three bits: a larger value must not reach TMSSH in bit 7.
        config.setTMSSL(0, 0xD);
        // TMSSP fills the low nibble with 0xA. 0xD keeps only its low three bits, 5, in bits 4 to
        // 6, so the result is 0x50+0x0A = 0x5A.
        Assert.Equal(0x5A, config.getTMSSC(0));
        config.setTMSSH(0, true);
        config.setTMSSL(0, 0);
        // TMSSH owns bit 7 only. Setting it and clearing TMSSL leaves 0x80+0x0A.
        Assert.Equal(0x8A, config.getTMSSC(0));

        // Starting from two zero bytes makes each expected byte the sum of the fields written. The
        // second check shows that clearing one flag and setting two others leaves fill levels 5
        // and 3 in place.
        config.setEepromRfServiceVariableSettingByName(0, "bTxSetPath", "0x00 0x00");
        config.setGAUSS(0, true);
        config.setStartTxDataFillLevel(0, 0x05);
        config.setTxModulation(0, true);
        config.setStartPreambleFillLevel(0, 0x03);
        Assert.Equal("0x85 0x83", config.getEepromRfServiceVariableSettingByName(0, "bTxSetPath"));
        config.setPREE(0, true);
        config.setAskShaping(0, true);
        config.setGAUSS(0, false);
        Assert.Equal("0x45 0xC3", config.getEepromRfServiceVariableSettingByName(0, "bTxSetPath"));
    }

    private static int[] addresses(ATA5702 config, int serviceId)
    {
        // Addresses of the service's first variable come first, followed by each channel's
        // settings, in document order. Before and after can then be compared position by position.
        EepromConfigAta5702.variable v = config.eeprom.rfService[serviceId].variable[0];
        return v.setting.Concat(v.channel.SelectMany(c => c.setting)).Select(s => Convert.ToInt32(s.address, 16)).ToArray();
    }
}
