// Stand-in for the host tool's CommLayer and CommLayerInterface libraries: the bus as the scripts
// see it. GearSimulator is the gear behind it.
using CommLayerInterface;
using NetworkLayout;

namespace CommLayer
{
    public interface ICommunicationManager
    {
        /// <summary>Reads count bytes of a memory bank from address on; null when no gear answers.</summary>
        CommunicationMessage ReadMemoryBank(NetworkNode node, ushort bank, byte address, byte count);

        void WriteMemoryBank(NetworkNode node, ushort bank, byte address, byte[] values);

        void UnlockMemoryBank(NetworkNode node, ushort bank);

        void LockMemoryBank(NetworkNode node, ushort bank);

        /// <summary>Sends the node DALI's reset command.</summary>
        void Reset(NetworkNode node);
    }
}

namespace CommLayerInterface
{
    public class CommunicationMessage
    {
        public CommunicationMessage(byte[] data)
        {
            Data = data;
        }

        /// <summary>The reply's bytes.</summary>
        public byte[] Data { get; }
    }
}
