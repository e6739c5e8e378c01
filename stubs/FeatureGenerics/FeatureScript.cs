// Stand-in for the host tool's FeatureGenerics script base: tables of read values, a queue of
// bus actions that the host runs, and the memory bank commands sent through the bus.
using System;
using System.Collections.Generic;
using System.Data;
using CommLayer;
using CommLayerInterface;
using NetworkLayout;
using Utility.Types;

namespace FeatureGenerics.Scripts
{
    public abstract class FeatureScript
    {
        public const string TheScriptId = "TheScript";

        private readonly ICommunicationManager commManager;
        private readonly Queue<Action> actions = new Queue<Action>();

        protected FeatureScript(ICommunicationManager commManager, object specialParameters)
        {
            this.commManager = commManager;
        }

        /// <summary>The values read, one table per key; each read appends a row.</summary>
        public Dictionary<string, DataTable> FeatureData { get; } = new Dictionary<string, DataTable>();

        public abstract List<ushort> UsedMemoryBanks();

        /// <summary>Queues a read of the node's values.</summary>
        public void RequestValues(NetworkNode node)
        {
            QueueAction(() => OnReadValueRequest(node), nameof(RequestValues), ReadWriteStatus.ReceivingMessage, node);
        }

        /// <summary>Runs the queued actions in the order they were queued.</summary>
        public void RunQueue()
        {
            while (actions.Count > 0)
            {
                actions.Dequeue()();
            }
        }

        protected abstract void OnReadValueRequest(NetworkNode node);

        /// <summary>Queues the action; it runs when the host runs the queue, not at once.</summary>
        protected void QueueAction(Action action, string key, ReadWriteStatus status, NetworkNode node)
        {
            actions.Enqueue(action);
        }

        /// <summary>Reads count bytes from address on; the callback gets the reply, and no reply gives no callback.</summary>
        protected void ReadMemoryBank(ushort bank, byte address, byte count, Action<CommunicationMessage> onReply, NetworkNode node)
        {
            CommunicationMessage reply = commManager.ReadMemoryBank(node, bank, address, count);
            if (reply != null)
            {
                onReply(reply);
            }
        }

        protected void WriteMemoryBank(ushort bank, byte address, byte[] values, NetworkNode node) => commManager.WriteMemoryBank(node, bank, address, values);

        protected void UnlockMemoryBank(ushort bank, NetworkNode node) => commManager.UnlockMemoryBank(node, bank);

        protected void LockMemoryBank(ushort bank, NetworkNode node) => commManager.LockMemoryBank(node, bank);

        /// <summary>Sends the node DALI's reset command.</summary>
        protected void ResetNode(NetworkNode node) => commManager.Reset(node);
    }
}
