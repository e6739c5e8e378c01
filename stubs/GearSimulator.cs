// Stand-in for the DALI control gear on the bus: each node's memory banks held in memory.
using System;
using System.Collections.Generic;
using CommLayerInterface;
using NetworkLayout;

namespace CommLayer
{
    public class GearSimulator : ICommunicationManager
    {
        private class MemoryBank
        {
            public byte[] SetUp;
            public byte[] Data;
            public bool Unlocked;
        }

        private readonly Dictionary<(byte, ushort), MemoryBank> banks = new Dictionary<(byte, ushort), MemoryBank>();

        /// <summary>Gives the gear at shortAddress a locked bank holding contents; a reset brings it back.</summary>
        public void SetUpBank(byte shortAddress, ushort bank, byte[] contents)
        {
            banks[(shortAddress, bank)] = new MemoryBank { SetUp = (byte[])contents.Clone(), Data = (byte[])contents.Clone() };
        }

        public bool IsLocked(byte shortAddress, ushort bank) => !banks[(shortAddress, bank)].Unlocked;

        public CommunicationMessage ReadMemoryBank(NetworkNode node, ushort bank, byte address, byte count)
        {
            if (!banks.TryGetValue((node.ShortAddress, bank), out var memory) || address + count > memory.Data.Length)
            {
                return null;
            }

            return new CommunicationMessage(memory.Data.AsSpan(address, count).ToArray());
        }

        public void WriteMemoryBank(NetworkNode node, ushort bank, byte address, byte[] values)
        {
            if (banks.TryGetValue((node.ShortAddress, bank), out var memory) && memory.Unlocked)
            {
                values.CopyTo(memory.Data, address);
            }
        }

        public void UnlockMemoryBank(NetworkNode node, ushort bank) => SetUnlocked(node, bank, true);

        public void LockMemoryBank(NetworkNode node, ushort bank) => SetUnlocked(node, bank, false);

        public void Reset(NetworkNode node)
        {
            foreach (var entry in banks)
            {
                if (entry.Key.Item1 == node.ShortAddress)
                {
                    entry.Value.SetUp.CopyTo(entry.Value.Data, 0);
                }
            }
        }

        private void SetUnlocked(NetworkNode node, ushort bank, bool unlocked)
        {
            if (banks.TryGetValue((node.ShortAddress, bank), out var memory))
            {
                memory.Unlocked = unlocked;
            }
        }
    }
}
