/*
 * Covers the key calls on ATA5702. Key bytes are read by index as "0x"-prefixed two-digit hex and
 * written from one space-separated string. Key and key id addresses are moved, and an address
 * dictionary built afresh from the changed eeprom then reports names per byte and any duplicates.
 * Each test starts from a fresh default configuration.
 */
using System.Linq;
using Xunit;

/// <summary>
/// The Keys tab: the calls UCKeysCommonKeyData and UCKeysKeyIdAddressData make on ATA5702.
/// </summary>
public class KeysTests
{
    [Fact]
    public void CommonKeyBytesReadAndWriteInOrder()
    {
        ATA5702 config = new ATA5702();
        for (int i = 0; i < 16; i++)
        {
            // The default g_sCommonKey2 key counts upward, so index 0 reads "0x40" and index 15
            // reads "0x4F".
            Assert.Equal(string.Format("0x{0:X02}", 0x40 + i), config.getEepromKeyValue("Common.g_sCommonKey2.eepKey", i));
        }

        // Written as saveCommonKey joins the grid rows, with a trailing space.
        string key = string.Concat(Enumerable.Range(0, 16).Select(i => string.Format("0x{0:X02} ", 0xF0 - i)));
        // The string runs "0xF0 0xEF ... 0xE1 ". Writing the sub key leaves eepKey of the same key
        // untouched, as the check below shows.
        config.setEepromKey("Common.g_sCommonKey1.eepSubKey", key);

        Assert.Equal("0xF0", config.getEepromKeyValue("Common.g_sCommonKey1.eepSubKey", 0));
        Assert.Equal("0xE1", config.getEepromKeyValue("Common.g_sCommonKey1.eepSubKey", 15));
        Assert.Equal("0x00", config.getEepromKeyValue("Common.g_sCommonKey1.eepKey", 0));
    }

    [Fact]
    public void CommonKeyAddressMovesKeyAndSubKey()
    {
        ATA5702 config = new ATA5702();

        // The sub key goes 16 bytes after the key, so both 16-byte blocks sit back to back from
        // 0x0400 to 0x041F. Each byte is named with its index.
        config.setEepromKeyAddress("Common.g_sCommonKey1.eepKey", 0x0400);
        config.setEepromKeyAddress("Common.g_sCommonKey1.eepSubKey", 0x0400 + 16);

        ATA5702_AddressDictionary dict = new ATA5702_AddressDictionary(config.eeprom);
        Assert.Equal("g_sCommonKey1.eepKey[0]", dict.getName(0x0400));
        Assert.Equal("g_sCommonKey1.eepKey[15]", dict.getName(0x040F));
        Assert.Equal("g_sCommonKey1.eepSubKey[0]", dict.getName(0x0410));
        Assert.Equal("g_sCommonKey1.eepSubKey[15]", dict.getName(0x041F));
        // After the move nothing is left at 0x0100.
        Assert.False(dict.containsKey(0x0100));
        Assert.False(dict.hasDuplicates());
    }

    [Fact]
    public void KeyIdMovesWithItsPointerAndAUsedAddressIsADuplicate()
    {
        ATA5702 config = new ATA5702();

        // The two pointer bytes are set to 0x70 and 0x00 before eepKeyId itself is moved to
        // 0x0070.
        config.setEepromVariableSettingByName("g_sCustomerEEPromSection.eepKeyIdSelVarAdr_l", "0x70");
        config.setEepromVariableSettingByName("g_sCustomerEEPromSection.eepKeyIdSelVarAdr_h", "0x00");
        Assert.True(config.setEepromVariableSettingAddressByName("g_bKeyId.eepKeyId", 0x0070));

        ATA5702_AddressDictionary dict = new ATA5702_AddressDictionary(config.eeprom);
        Assert.True(dict.containsName(0x0070, new[] { "g_bKeyId.eepKeyId" }));
        // The key id's old address 0x0030 is free after the move.
        Assert.False(dict.containsKey(0x0030));

        // 0x0051 already holds g_sCustomer.bCustomer1. getName therefore joins both names with ",
        // ", one duplicate is counted, and containsName fails once another name shares the
        // address.
        config.setEepromVariableSettingAddressByName("g_bKeyId.eepKeyId", 0x0051);
        dict = new ATA5702_AddressDictionary(config.eeprom);
        Assert.Equal("g_bKeyId.eepKeyId, g_sCustomer.bCustomer1", dict.getName(0x0051));
        Assert.False(dict.containsName(0x0051, new[] { "g_bKeyId.eepKeyId" }));
        Assert.Equal(1, dict.getNumberOfDuplicates());
    }

    [Fact]
    public void UnknownKeyNamesFindNothing()
    {
        ATA5702 config = new ATA5702();

        // Unknown names give "" for a value, null for a key and false for an address move. A key
        // needs both its prefix and its setting name to match.
        Assert.Equal("", config.getEepromKeyValue("Common.g_sCommonKey3.eepKey"));
        Assert.Null(config.getEepromKey("Common.g_sCommonKey1.eepMissing"));
        Assert.Null(config.getEepromKey("Other.g_sCommonKey1.eepKey"));
        Assert.False(config.setEepromVariableSettingAddressByName("g_bKeyId.eepMissing", 0x0070));
    }
}
