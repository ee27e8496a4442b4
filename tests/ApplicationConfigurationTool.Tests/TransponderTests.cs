/*
 * Reads transponder registers by "variable.setting" names and checks that each is one hex byte and
 * that eepTPSync holds four space-separated bytes. It also checks that unmatched names read empty
 * or write nothing.
 */
using System;
using Xunit;

/// <summary>
/// The Transponder tab: the registers of g_sCustomerEEPromSection that its data class reads and
/// writes by name.
/// </summary>
public class TransponderTests
{
    [Fact]
    public void RegistersParseAsHexBytesAndWriteBack()
    {
        ATA5702 config = new ATA5702();
        string[] names =
        {
            "eepTpConfig", "eepTPCR1", "eepTPCR2", "eepWDTCR", "eepTPCR5", "eepDampAdjust", "eepCalLen", "eepResLen",
            "eepVMCR", "eepTPresponseDelay", "eepTCalcDelay", "eepTPDCR1", "eepTPDCR2", "eepTPDCR3", "eepTPDCR4",
            "eepTPDCR5", "eepPHCSTL4", "eepPHCRPL4", "eepPHCSTL8", "eepPHCRPL8", "eepTPpreaLen", "eepTPsyncLen",
            "eepTPECMR", "eepSysClocking", "eepFlashPtr_l", "eepFlashPtr_h", "eepDevIdVarAdr_l", "eepDevIdVarAdr_h"
        };
        foreach (string name in names)
        {
            // Base 16 accepts the "0x" prefix. A multi-byte value with spaces in it would throw
            // here.
            Assert.InRange(Convert.ToUInt16(config.getEepromVariableSettingByName("g_sCustomerEEPromSection." + name), 16), 0, 0xFF);
        }
        string[] sync = config.getEepromVariableSettingByName("g_sCustomerEEPromSection.eepTPSync").Trim().Split(' ');
        Assert.Equal(4, sync.Length);

        Assert.True(config.setEepromVariableSettingByName("g_sCustomerEEPromSection.eepTPCR1", "0xA4"));
        Assert.Equal("0xA4", config.getEepromVariableSettingByName("g_sCustomerEEPromSection.eepTPCR1"));
    }

    [Fact]
    public void UnmatchedNamesReadEmptyAndWriteNothing()
    {
        ATA5702 config = new ATA5702();

        Assert.Equal("", config.getEepromVariableSettingByName("g_sCustomerEEPromSection.eepMissing"));
        Assert.False(config.setEepromVariableSettingByName("g_sMissing.eepTPCR1", "0x00"));
        // A name with no dot has no setting part. The lookup then throws instead of returning "".
        Assert.Throws<IndexOutOfRangeException>(() => config.getEepromVariableSettingByName("g_sCustomerEEPromSection"));
    }
}
