/*
 * Reads and writes a 28-byte block of memory bank 0x5F00 on a network node, starting at address 4,
 * and turns the bytes it reads into rows of the base class's feature tables. A read request asks
 * for the block and passes the reply to OnReadDaliConfiguration, which parses it. A values command
 * writes a buffer to the same start address between an unlock and a lock of the bank. A reset
 * sends the reset command and then asks for a fresh read, so the tables are filled again from the
 * node.
 */
using CommLayer;
using CommLayerInterface;
using DeviceLayerInterface;
using NetworkLayout;
using System;
using System.Collections.Generic;

internal class Dali102Feature : Dali102Script
{
    private const ushort FEATURE_MB = 0x5F00;
    private const byte FIRST_ADDRESS = 4;
    /// <summary>
    /// Matches the highest index the parser reads, Data[27]; a smaller count would make
    /// OnReadDaliConfiguration index past the end of the reply.
    /// </summary>
    private const byte NUMBER_OF_BYTES = 28;

    public Dali102Feature(ICommunicationManager commManager) : base(commManager) { }

    public override List<ushort> UsedMemoryBanks()
    {
        return new List<ushort> { FEATURE_MB };
    }

    protected override void OnReadValueRequest(NetworkNode node)
    {
        ReadMemoryBank(FEATURE_MB, FIRST_ADDRESS, NUMBER_OF_BYTES, OnReadDaliConfiguration, node);
    }

    protected override void OnValuesCommand(byte[] values, NetworkNode node)
    {
        // The bank is unlocked only for this one write and locked again right after it, and the
        // three calls are issued in this order.
        UnlockMemoryBank(FEATURE_MB, node);
        WriteMemoryBank(FEATURE_MB, FIRST_ADDRESS, values, node);
        LockMemoryBank(FEATURE_MB, node);
    }

    /// <summary>
    /// Sends the node the reset command, then reads the bank again, so the reset brings the data
    /// back into the tables.
    /// </summary>
    protected override void PerformUpdate_ResetData(NetworkNode node)
    {
        ResetNode(node);
        OnReadValueRequest(node);
    }

    private void OnReadDaliConfiguration(CommunicationMessage message)
    {
        // Bytes 10 and 11 hold the group mask high byte first. On little-endian hosts they are
        // reversed so that ToUInt16 reads them big-endian: for example, 0x01 then 0x02 gives
        // 0x0102 = 258 on any host.
        byte[] byteGroups = new byte[2];
        byteGroups[0] = message.Data[10];
        byteGroups[1] = message.Data[11];
        if (BitConverter.IsLittleEndian) Array.Reverse(byteGroups);
        UInt16 dimmingGroups = BitConverter.ToUInt16(byteGroups, 0);

        // Each line appends one row to its table, so every later read, such as the one after a
        // reset, adds rows rather than replacing them.
        FeatureData[Utility.FeatureSet.Dali102.PowerOnLevel].Rows.Add(message.Data[0]);
        FeatureData[Utility.FeatureSet.Dali102.SystemFailureLevel].Rows.Add(message.Data[1]);
        FeatureData[Utility.FeatureSet.Dali102.MinLevel].Rows.Add(message.Data[2]);
        FeatureData[Utility.FeatureSet.Dali102.MaxLevel].Rows.Add(message.Data[3]);
        FeatureData[Utility.FeatureSet.Dali102.FadeRate].Rows.Add(message.Data[4]);
        FeatureData[Utility.FeatureSet.Dali102.FadeTime].Rows.Add(message.Data[5]);
        FeatureData[Utility.FeatureSet.Dali102.ExtendedFadeTimeBase].Rows.Add(message.Data[6]);
        FeatureData[Utility.FeatureSet.Dali102.ExtendedFadeTimeMultiplier].Rows.Add(message.Data[7]);
        FeatureData[Utility.FeatureSet.Dali102.ShortAddress].Rows.Add(message.Data[8]);
        FeatureData[Utility.FeatureSet.Dali102.OperatingMode].Rows.Add(message.Data[9]);
        FeatureData[Utility.FeatureSet.Dali102.GearGroups].Rows.Add(dimmingGroups);
        // Bytes 12 to 27 are the sixteen scene values in order, Scene0 through Scene15.
        FeatureData[Utility.FeatureSet.Dali102.Scene0].Rows.Add(message.Data[12]);
        FeatureData[Utility.FeatureSet.Dali102.Scene1].Rows.Add(message.Data[13]);
        FeatureData[Utility.FeatureSet.Dali102.Scene2].Rows.Add(message.Data[14]);
        FeatureData[Utility.FeatureSet.Dali102.Scene3].Rows.Add(message.Data[15]);
        FeatureData[Utility.FeatureSet.Dali102.Scene4].Rows.Add(message.Data[16]);
        FeatureData[Utility.FeatureSet.Dali102.Scene5].Rows.Add(message.Data[17]);
        FeatureData[Utility.FeatureSet.Dali102.Scene6].Rows.Add(message.Data[18]);
        FeatureData[Utility.FeatureSet.Dali102.Scene7].Rows.Add(message.Data[19]);
        FeatureData[Utility.FeatureSet.Dali102.Scene8].Rows.Add(message.Data[20]);
        FeatureData[Utility.FeatureSet.Dali102.Scene9].Rows.Add(message.Data[21]);
        FeatureData[Utility.FeatureSet.Dali102.Scene10].Rows.Add(message.Data[22]);
        FeatureData[Utility.FeatureSet.Dali102.Scene11].Rows.Add(message.Data[23]);
        FeatureData[Utility.FeatureSet.Dali102.Scene12].Rows.Add(message.Data[24]);
        FeatureData[Utility.FeatureSet.Dali102.Scene13].Rows.Add(message.Data[25]);
        FeatureData[Utility.FeatureSet.Dali102.Scene14].Rows.Add(message.Data[26]);
        FeatureData[Utility.FeatureSet.Dali102.Scene15].Rows.Add(message.Data[27]);
    }
}
