// Stand-in for the host tool's NetworkLayout library: one gear on the DALI bus.
namespace NetworkLayout
{
    public class NetworkNode
    {
        public NetworkNode(byte shortAddress)
        {
            ShortAddress = shortAddress;
        }

        public byte ShortAddress { get; }
    }
}
