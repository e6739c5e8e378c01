/*
 * Defines an abstract feature script that holds the local copy of a lighting unit's settings and
 * queues the reads and writes of those settings to a node. The constructor builds one
 * single-column DataTable for each setting and registers it in FeatureData. ResetFeatureData
 * empties every one of those tables and then queues the subclass's reset routine. SendValues
 * queues the subclass's write routine. Both queue under the same FeatureSet.Dali102.Values key,
 * with a status that marks a receive or a send. Subclasses supply the two abstract methods that do
 * the actual communication.
 */
using System;
using System.Data;
using CommLayer;
using FeatureGenerics.Scripts;
using NetworkLayout;
using Utility;
using Utility.Extensions;
using Utility.Types;
using CommLayerInterface;
using CommLayerInterface.Messages;
using CommLayerInterface.Helpers;

/// <summary>
/// Subclasses must implement PerformUpdate_ResetData and OnValuesCommand. Callers reach those
/// methods only through ResetFeatureData and SendValues, which hand them to QueueAction instead of
/// calling them directly. The base constructor gets the communication manager and null as its
/// second argument.
/// </summary>
internal abstract class Dali102Script : FeatureScript
{
    /// <summary>
    /// Constructor for <see cref="Dali102Script"/>
    /// </summary>
    /// <param name="commManager">Instance of <see cref="ICommunicationManager"/>, which is used to send/receive the feature data.</param>
    protected Dali102Script(ICommunicationManager commManager)
        : base(commManager, null)
    {
        // Every setting follows the same three-step pattern. The table name, its only column name
        // and the FeatureData key are all the same FeatureSet.Dali102 constant. The lookups in
        // ResetFeatureData rely on that key, so a setting added here also needs a matching Clear
        // there.
        DataTable powerOnLevel = new DataTable(FeatureSet.Dali102.PowerOnLevel);
        // The column is typed byte, so each stored value for this setting must fit 0 to 255.
        powerOnLevel.Columns.Add(FeatureSet.Dali102.PowerOnLevel, typeof(byte));
        FeatureData.Add(FeatureSet.Dali102.PowerOnLevel, powerOnLevel);

        // Same layout as the power-on table: one byte column named after the key.
        DataTable systemFailureLevel = new DataTable(FeatureSet.Dali102.SystemFailureLevel);
        systemFailureLevel.Columns.Add(FeatureSet.Dali102.SystemFailureLevel, typeof(byte));
        FeatureData.Add(FeatureSet.Dali102.SystemFailureLevel, systemFailureLevel);

        DataTable minLevel = new DataTable(FeatureSet.Dali102.MinLevel);
        minLevel.Columns.Add(FeatureSet.Dali102.MinLevel, typeof(byte));
        FeatureData.Add(FeatureSet.Dali102.MinLevel, minLevel);

        DataTable maxLevel = new DataTable(FeatureSet.Dali102.MaxLevel);
        maxLevel.Columns.Add(FeatureSet.Dali102.MaxLevel, typeof(byte));
        FeatureData.Add(FeatureSet.Dali102.MaxLevel, maxLevel);

        DataTable fadeRate = new DataTable(FeatureSet.Dali102.FadeRate);
        fadeRate.Columns.Add(FeatureSet.Dali102.FadeRate, typeof(byte));
        FeatureData.Add(FeatureSet.Dali102.FadeRate, fadeRate);

        DataTable fadeTime = new DataTable(FeatureSet.Dali102.FadeTime);
        fadeTime.Columns.Add(FeatureSet.Dali102.FadeTime, typeof(byte));
        FeatureData.Add(FeatureSet.Dali102.FadeTime, fadeTime);

        DataTable extendedFadeTimeBase = new DataTable(FeatureSet.Dali102.ExtendedFadeTimeBase);
        extendedFadeTimeBase.Columns.Add(FeatureSet.Dali102.ExtendedFadeTimeBase, typeof(byte));
        FeatureData.Add(FeatureSet.Dali102.ExtendedFadeTimeBase, extendedFadeTimeBase);

        DataTable extendedFadeTimeMultiplier = new DataTable(FeatureSet.Dali102.ExtendedFadeTimeMultiplier);
        extendedFadeTimeMultiplier.Columns.Add(FeatureSet.Dali102.ExtendedFadeTimeMultiplier, typeof(byte));
        FeatureData.Add(FeatureSet.Dali102.ExtendedFadeTimeMultiplier, extendedFadeTimeMultiplier);

        // The short address table uses the same one-column byte layout as the others.
        DataTable shortAddress = new DataTable(FeatureSet.Dali102.ShortAddress);
        shortAddress.Columns.Add(FeatureSet.Dali102.ShortAddress, typeof(byte));
        FeatureData.Add(FeatureSet.Dali102.ShortAddress, shortAddress);

        // The operating mode is stored as a single byte, like the level and fade settings.
        DataTable operatingMode = new DataTable(FeatureSet.Dali102.OperatingMode);
        operatingMode.Columns.Add(FeatureSet.Dali102.OperatingMode, typeof(byte));
        FeatureData.Add(FeatureSet.Dali102.OperatingMode, operatingMode);

        // Gear groups is the only setting stored as UInt16 rather than byte, so it holds a 16-bit
        // value.
        DataTable gearGroups = new DataTable(FeatureSet.Dali102.GearGroups);
        gearGroups.Columns.Add(FeatureSet.Dali102.GearGroups, typeof(UInt16));
        FeatureData.Add(FeatureSet.Dali102.GearGroups, gearGroups);

        // Scenes 0 through 15 give sixteen tables with identical byte layouts. Together with the
        // eleven earlier settings, the constructor registers 27 tables.
        DataTable scene0 = new DataTable(FeatureSet.Dali102.Scene0);
        scene0.Columns.Add(FeatureSet.Dali102.Scene0, typeof(byte));
        FeatureData.Add(FeatureSet.Dali102.Scene0, scene0);

        DataTable scene1 = new DataTable(FeatureSet.Dali102.Scene1);
        scene1.Columns.Add(FeatureSet.Dali102.Scene1, typeof(byte));
        FeatureData.Add(FeatureSet.Dali102.Scene1, scene1);

        DataTable scene2 = new DataTable(FeatureSet.Dali102.Scene2);
        scene2.Columns.Add(FeatureSet.Dali102.Scene2, typeof(byte));
        FeatureData.Add(FeatureSet.Dali102.Scene2, scene2);

        DataTable scene3 = new DataTable(FeatureSet.Dali102.Scene3);
        scene3.Columns.Add(FeatureSet.Dali102.Scene3, typeof(byte));
        FeatureData.Add(FeatureSet.Dali102.Scene3, scene3);

        DataTable scene4 = new DataTable(FeatureSet.Dali102.Scene4);
        scene4.Columns.Add(FeatureSet.Dali102.Scene4, typeof(byte));
        FeatureData.Add(FeatureSet.Dali102.Scene4, scene4);

        DataTable scene5 = new DataTable(FeatureSet.Dali102.Scene5);
        scene5.Columns.Add(FeatureSet.Dali102.Scene5, typeof(byte));
        FeatureData.Add(FeatureSet.Dali102.Scene5, scene5);

        DataTable scene6 = new DataTable(FeatureSet.Dali102.Scene6);
        scene6.Columns.Add(FeatureSet.Dali102.Scene6, typeof(byte));
        FeatureData.Add(FeatureSet.Dali102.Scene6, scene6);

        DataTable scene7 = new DataTable(FeatureSet.Dali102.Scene7);
        scene7.Columns.Add(FeatureSet.Dali102.Scene7, typeof(byte));
        FeatureData.Add(FeatureSet.Dali102.Scene7, scene7);

        DataTable scene8 = new DataTable(FeatureSet.Dali102.Scene8);
        scene8.Columns.Add(FeatureSet.Dali102.Scene8, typeof(byte));
        FeatureData.Add(FeatureSet.Dali102.Scene8, scene8);

        DataTable scene9 = new DataTable(FeatureSet.Dali102.Scene9);
        scene9.Columns.Add(FeatureSet.Dali102.Scene9, typeof(byte));
        FeatureData.Add(FeatureSet.Dali102.Scene9, scene9);

        DataTable scene10 = new DataTable(FeatureSet.Dali102.Scene10);
        scene10.Columns.Add(FeatureSet.Dali102.Scene10, typeof(byte));
        FeatureData.Add(FeatureSet.Dali102.Scene10, scene10);

        DataTable scene11 = new DataTable(FeatureSet.Dali102.Scene11);
        scene11.Columns.Add(FeatureSet.Dali102.Scene11, typeof(byte));
        FeatureData.Add(FeatureSet.Dali102.Scene11, scene11);

        DataTable scene12 = new DataTable(FeatureSet.Dali102.Scene12);
        scene12.Columns.Add(FeatureSet.Dali102.Scene12, typeof(byte));
        FeatureData.Add(FeatureSet.Dali102.Scene12, scene12);

        DataTable scene13 = new DataTable(FeatureSet.Dali102.Scene13);
        scene13.Columns.Add(FeatureSet.Dali102.Scene13, typeof(byte));
        FeatureData.Add(FeatureSet.Dali102.Scene13, scene13);

        DataTable scene14 = new DataTable(FeatureSet.Dali102.Scene14);
        scene14.Columns.Add(FeatureSet.Dali102.Scene14, typeof(byte));
        FeatureData.Add(FeatureSet.Dali102.Scene14, scene14);

        DataTable scene15 = new DataTable(FeatureSet.Dali102.Scene15);
        scene15.Columns.Add(FeatureSet.Dali102.Scene15, typeof(byte));
        FeatureData.Add(FeatureSet.Dali102.Scene15, scene15);
    }

    /// <summary>
    /// Clear all the available <see cref="FeatureData"/> for the current feature and queue the reset of the node.
    /// </summary>
    internal void ResetFeatureData(NetworkNode node)
    {
        // Clear removes only the rows. The columns and the FeatureData registrations stay, so the
        // tables can be refilled later without being rebuilt. All 27 tables built in the
        // constructor are cleared, in a different order from their creation; the order has no
        // effect because each table is independent.
        FeatureData[FeatureSet.Dali102.ShortAddress].Clear();
        FeatureData[FeatureSet.Dali102.OperatingMode].Clear();
        FeatureData[FeatureSet.Dali102.ExtendedFadeTimeMultiplier].Clear();
        FeatureData[FeatureSet.Dali102.ExtendedFadeTimeBase].Clear();
        FeatureData[FeatureSet.Dali102.FadeTime].Clear();
        FeatureData[FeatureSet.Dali102.FadeRate].Clear();
        FeatureData[FeatureSet.Dali102.MinLevel].Clear();
        FeatureData[FeatureSet.Dali102.MaxLevel].Clear();
        FeatureData[FeatureSet.Dali102.PowerOnLevel].Clear();
        FeatureData[FeatureSet.Dali102.SystemFailureLevel].Clear();
        FeatureData[FeatureSet.Dali102.GearGroups].Clear();
        // The sixteen scene tables are emptied just like the settings above.
        FeatureData[FeatureSet.Dali102.Scene0].Clear();
        FeatureData[FeatureSet.Dali102.Scene1].Clear();
        FeatureData[FeatureSet.Dali102.Scene2].Clear();
        FeatureData[FeatureSet.Dali102.Scene3].Clear();
        FeatureData[FeatureSet.Dali102.Scene4].Clear();
        FeatureData[FeatureSet.Dali102.Scene5].Clear();
        FeatureData[FeatureSet.Dali102.Scene6].Clear();
        FeatureData[FeatureSet.Dali102.Scene7].Clear();
        FeatureData[FeatureSet.Dali102.Scene8].Clear();
        FeatureData[FeatureSet.Dali102.Scene9].Clear();
        FeatureData[FeatureSet.Dali102.Scene10].Clear();
        FeatureData[FeatureSet.Dali102.Scene11].Clear();
        FeatureData[FeatureSet.Dali102.Scene12].Clear();
        FeatureData[FeatureSet.Dali102.Scene13].Clear();
        FeatureData[FeatureSet.Dali102.Scene14].Clear();
        FeatureData[FeatureSet.Dali102.Scene15].Clear();

        // The reset is queued only after the local tables are empty, so data that arrives
        // afterwards is not mixed with stale rows. The lambda captures node, so the queued call
        // targets the node passed here. The ReceivingMessage status marks this as an inbound
        // operation, and Values is the shared queue key rather than one of the table keys.
        QueueAction(() => PerformUpdate_ResetData(node), FeatureSet.Dali102.Values, ReadWriteStatus.ReceivingMessage, node);
    }

    /// <summary>
    /// Update the feature values.
    /// </summary>
    /// <param name="values"><see cref="byte[]"/> Array of values which is to update.</param>
    /// <param name="node"><see cref="NetworkNode"/> object for which the values are to be updated.</param>
    internal void SendValues(byte[] values, NetworkNode node)
    {
        // The lambda captures the array reference, not a copy. If the action runs later, any
        // changes the caller makes to values in the meantime are what OnValuesCommand receives.
        // Unlike the reset path, no local table is touched here; the tables change only through
        // whatever the subclass does.
        QueueAction(() => OnValuesCommand(values, node), FeatureSet.Dali102.Values, ReadWriteStatus.SendingMessage, node);
    }

    /// <summary>
    /// Reset the feature data of the node.
    /// </summary>
    /// <param name="node">The network node for which the values which is to be updated.</param>
    protected abstract void PerformUpdate_ResetData(NetworkNode node);

    /// <summary>
    /// Perform the update over communication manager to update the device values.
    /// </summary>
    /// <param name="values"><see cref="byte[]"/> values which is to be sent.</param>
    /// <param name="node"><see cref="NetworkNode"/> object for which the values which is to update.</param>
    protected abstract void OnValuesCommand(byte[] values, NetworkNode node);
}
