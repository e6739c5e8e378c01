/*
 * Tests the DALI 102 plug-in end to end against GearSimulator, with no host. xUnit builds a new
 * instance for each test, so each one starts from a fresh plug-in, a gear whose bank 0x5F00 holds
 * Block at addresses 4 to 31, a script, a view model and its data handler, all wired in the
 * constructor. Read follows the host's order: queue the request, run the queue, then update the
 * view model from the last table rows. The write and reset tests check the tables or the gear both
 * before and after RunQueue, to tell what is only queued from what happens at once. GearBlock
 * reads the gear's bytes directly, bypassing the script.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommLayer;
using DeviceLayerInterface;
using DeviceLayerInterface.FeatureProperties;
using FeatureDali102;
using FeatureGenerics.DataHandler;
using FeatureGenerics.Scripts;
using FeatureGenerics.ViewModel;
using NetworkLayout;
using Xunit;

public class PluginJobsTests
{
    /// <summary>
    /// The first test expects this to be the only bank that the script lists in UsedMemoryBanks.
    /// </summary>
    private const ushort Bank = 0x5F00;

    // Levels, fades, address 5, mode 0, groups 0 and 15 (0x80, 0x01), scenes 10 to 160.
    private static readonly byte[] Block = { 200, 180, 130, 250, 7, 3, 2, 1, 5, 0, 0x80, 0x01, 10, 20, 30, 40, 50, 60, 70, 80, 90, 100, 110, 120, 130, 140, 150, 160 };

    private readonly FeatureDali102.FeatureDali102 plugin = new FeatureDali102.FeatureDali102();
    private readonly GearSimulator gear = new GearSimulator();
    private readonly NetworkNode node = new NetworkNode(5);
    private readonly FeatureScript script;
    private readonly Dali102ViewModel model;
    private readonly FeatureDataHandlerBase handler;

    /// <summary>
    /// The four leading zero bytes put Block at addresses 4 to 31. This is the range that GearBlock
    /// reads, and the read test shows the script takes its values from there too.
    /// </summary>
    public PluginJobsTests()
    {
        gear.SetUpBank(node.ShortAddress, Bank, new byte[4].Concat(Block).ToArray());
        script = plugin.GetScript(FeatureScript.TheScriptId, gear);
        model = (Dali102ViewModel)plugin.GetViewModel(1);
        handler = plugin.GetDataHandler(model);
    }

    /// <summary>
    /// The order is needed. Before RunQueue the tables hold no row from this request, so
    /// UpdateViewModel would take an older row or mark the parameters as not read.
    /// </summary>
    private void Read(NetworkNode readNode)
    {
        script.RequestValues(readNode);
        script.RunQueue();
        handler.UpdateViewModel(script);
    }

    /// <summary>
    /// This goes to the simulator directly, not through the script. The simulator's reads ignore
    /// the lock flag, so this works while the bank is locked.
    /// </summary>
    private byte[] GearBlock() => gear.ReadMemoryBank(node, Bank, 4, 28).Data;

    [Fact]
    public void PluginGivesTheDali102ScriptOnlyForTheScriptIdAndItsOwnViewModel()
    {
        Assert.Equal(new List<ushort> { Bank }, script.UsedMemoryBanks());
        Assert.Null(plugin.GetScript("another script", gear));
        Assert.Equal(plugin.FeatureId, model.FeatureId);
    }

    [Fact]
    public void ReadPutsTheGearsBytesInTheViewModelAndTakesTheLastOfRepeatedReads()
    {
        Read(node);
        Assert.Equal(new byte[] { 200, 180, 130, 250, 7, 3, 2, 1, 5, 0 }, new[] { model.PowerOnLevel, model.SystemFailureLevel, model.MinLevel, model.MaxLevel, model.FadeRate, model.FadeTime, model.ExtendedFadeTimeBase, model.ExtendedFadeTimeMultiplier, model.ShortAddress, model.OperatingMode }.Select(parameter => parameter.Value));
        Assert.Equal(0x8001, model.GearGroups.Value);
        Assert.Equal(10, model.Scene0.Value);
        Assert.Equal(160, model.Scene15.Value);
        Assert.Equal(ParameterStatus.Success, model.PowerOnLevel.Status);

        // Sets the bank up again with every byte raised by one. The second read appends a row
        // instead of replacing one, so the model must take the last row: Scene15 becomes 161, and
        // 0x81, 0x02 become GearGroups 0x8102.
        gear.SetUpBank(node.ShortAddress, Bank, new byte[4].Concat(Block.Select(value => (byte)(value + 1))).ToArray());
        Read(node);
        Assert.Equal(2, script.FeatureData[Utility.FeatureSet.Dali102.Scene15].Rows.Count);
        Assert.Equal(161, model.Scene15.Value);
        Assert.Equal(0x8102, model.GearGroups.Value);
    }

    [Fact]
    public void WriteUnlocksTheBankForTheValuesInTheReplyLayoutAndLocksItAgain()
    {
        Read(node);
        model.PowerOnLevel.Value = 33;
        model.GearGroups.Value = 0x1234;
        model.Scene15.Value = 77;
        handler.WriteValues(script, node);
        // WriteValues only queues the write, so the gear still holds Block until the queue runs.
        Assert.Equal(Block, GearBlock());

        script.RunQueue();
        byte[] written = GearBlock();
        // GearSimulator drops writes to a locked bank, so the changed bytes prove that the run
        // unlocked the bank first. The mask 0x1234 lands high byte first at offsets 10 and 11, and
        // Scene15 lands at the last offset, 27.
        Assert.Equal(33, written[0]);
        Assert.Equal(new byte[] { 0x12, 0x34 }, written[10..12]);
        Assert.Equal(77, written[27]);
        Assert.Equal(Block[1..10], written[1..10]);
        Assert.True(gear.IsLocked(node.ShortAddress, Bank));
    }

    [Fact]
    public void ResetEmptiesTheTablesAtOnceAndRefillsThemWithWhatTheGearHoldsAfterItsReset()
    {
        Read(node);
        model.Scene3.Value = 1;
        handler.WriteValues(script, node);
        script.RunQueue();

        // The tables empty at once, before any queued action runs. The run then resets the gear,
        // which copies back the SetUpBank contents, and reads one row per table. This is why
        // Scene3 returns to Block[15], which is 40.
        handler.ResetValues(script, node);
        Assert.All(script.FeatureData.Values, table => Assert.Empty(table.Rows));

        script.RunQueue();
        Assert.All(script.FeatureData.Values, table => Assert.Single(table.Rows));
        handler.UpdateViewModel(script);
        Assert.Equal(40, model.Scene3.Value);
        Assert.Equal(Block, GearBlock());
    }

    [Fact]
    public void ValidateMarksAndNormalizeCorrectsAddressModeAndCrossedLevels()
    {
        // cw returns its argument, so this sets address 31 and mode 30. Correction moves them to
        // 29 and 31, and the crossed levels 200 and 100 end as 200 and 200, with MaxLevel raised.
        model.ShortAddress.Value = (byte)(ConstantProvider.cw(29) + 2);
        model.OperatingMode.Value = (byte)(ConstantProvider.cw(31) - 1);
        model.MinLevel.Value = 200;
        model.MaxLevel.Value = 100;

        model.ValidateModelDelegate(model);
        Assert.All(new Parameter[] { model.ShortAddress, model.OperatingMode, model.MinLevel, model.MaxLevel }, parameter => Assert.Equal(ParameterStatus.Invalid, parameter.Status));
        Assert.NotEmpty(model.ShortAddress.StatusMessage);

        model.CorrectModelDelegate(model);
        Assert.Equal(ConstantProvider.cw(29), model.ShortAddress.Value);
        Assert.Equal(ConstantProvider.cw(31), model.OperatingMode.Value);
        Assert.Equal(ParameterStatus.None, model.ShortAddress.Status);
        Assert.Equal((200, 200), (model.MinLevel.Value, model.MaxLevel.Value));
    }

    [Fact]
    public void ValidateLetsTheExceptedValuesThroughAndLeavesAnInvalidModelAndRefusesOtherModels()
    {
        // Address 30 and mode 0 pass validation, and correction leaves them as they are, with
        // every status None.
        model.ShortAddress.Value = (byte)ConstantProvider.cw(30);
        model.OperatingMode.Value = 0;
        model.ValidateModelDelegate(model);
        model.CorrectModelDelegate(model);
        Assert.Equal((ConstantProvider.cw(30), 0), (model.ShortAddress.Value, model.OperatingMode.Value));
        Assert.All(model.Parameters.Values, parameter => Assert.Equal(ParameterStatus.None, parameter.Status));

        // With FadeRate 0, validation leaves MinLevel at None even though the levels cross. The
        // model stays invalid and unmarked.
        model.FadeRate.Value = 0;
        model.MinLevel.Value = 200;
        model.MaxLevel.Value = 100;
        model.ValidateModelDelegate(model);
        Assert.Equal(ParameterStatus.None, model.MinLevel.Status);

        // A view model of another type, or null, makes either delegate throw ArgumentException.
        Assert.Throws<ArgumentException>(() => model.ValidateModelDelegate(new OtherViewModel()));
        Assert.Throws<ArgumentException>(() => model.CorrectModelDelegate(null));
    }

    [Fact]
    public void DevicePropertiesSetTheMinimumLevelFromTheDimLevelAndRefuseForeignModels()
    {
        // Properties that are not IPropertiesDali102 leave MinLevel's lower limit and value at 1
        // and MaxLevel's lower limit at 0. A dim level of 3 % sets all three to 125.
        plugin.InitializeViewModel(new OtherProperties(), model);
        Assert.Equal((1, 1, 0), (model.MinLevel.Min, model.MinLevel.Value, model.MaxLevel.Min));

        plugin.InitializeViewModel(new PropertiesDali102 { MinimumDimLevel = 3 }, model);
        Assert.Equal((125, 125, 125), (model.MinLevel.Min, model.MinLevel.Value, model.MaxLevel.Min));
        Assert.True(model.IsValid);

        Assert.Throws<ArgumentException>(() => plugin.InitializeViewModel(new PropertiesDali102(), null));
        // A null model gives ArgumentException, but a model of the wrong type fails on a cast
        // instead.
        Assert.Throws<InvalidCastException>(() => plugin.InitializeViewModel(new PropertiesDali102(), new OtherViewModel()));
    }

    [Fact]
    public void GroupFlagsChangeOnlyTheirOwnBitAndNotifyThePresentation()
    {
        var changed = new List<string>();
        model.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
        bool modelChanged = false;
        model.ViewModelChanged += (sender, e) => modelChanged = true;
        // Group n sits at bit 15 - n. Setting group 0 on 0x0001 gives 0x8001, group 3 adds 0x1000
        // for 0x9001, and clearing group 0 leaves 0x1001, so no other bit changes.
        model.GearGroups.Value = 0x0001;

        model.GearGroup0 = true;
        Assert.Equal(0x8001, model.GearGroups.Value);
        model.GearGroup3 = true;
        Assert.Equal(0x9001, model.GearGroups.Value);
        Assert.True(model.GearGroup3 && !model.GearGroup12);
        model.GearGroup0 = false;
        Assert.Equal(0x1001, model.GearGroups.Value);

        // Each change goes through GearGroups. The model's handler then raises ViewModelChanged
        // and a PropertyChanged for every GearGroupN and for the group status.
        Assert.True(modelChanged);
        Assert.Contains("GearGroup15", changed);
        Assert.Contains(nameof(model.GearGroupsStatus), changed);
    }

    [Fact]
    public void SceneStatusFailsWithTheMessagesOfUnreadScenesOnly()
    {
        // No bank exists at short address 9, so each table stays empty and each scene gets its own
        // "not read" line: 16 lines in all.
        Read(new NetworkNode(9));
        Assert.Equal(ParameterStatus.Failure, model.SceneParameterStatus());
        Assert.Equal(16, model.SceneStatusMessage().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries).Length);
        Assert.Contains(model.Scene15.DisplayName, model.SceneStatusMessage());

        Read(node);
        // A failed non-scene parameter leaves the scene status at Success, so only the scene
        // parameters count.
        model.MinLevel.Status = ParameterStatus.Failure;
        Assert.Equal(ParameterStatus.Success, model.SceneParameterStatus());
        Assert.Equal(string.Empty, model.SceneStatusMessage());
    }

    [Fact]
    public void CloneEqualsItsSourceAndCopyAndCompareRefuseOtherModels()
    {
        Read(node);
        var clone = (FeatureViewModel)model.Clone();
        Assert.True(model.EqualsViewModelFromDevice(clone, false, true));

        Assert.Throws<ArgumentException>(() => model.Copy(new OtherViewModel()));
        Assert.False(model.EqualsViewModelFromDevice(new OtherViewModel(), false, true));
        // The assertion after this edit shows that the clone keeps its own values: changing Scene9
        // in the source makes the two unequal.
        model.Scene9.Value = 1;
        Assert.False(model.EqualsViewModelFromDevice(clone, false, true));
    }

    [Fact]
    public void OptionListsHoldTheirEntries()
    {
        Assert.Equal(16, Dali102ViewModelDefaults.DefaultConfigurations.Count);
        Assert.Equal(15, Dali102ViewModelDefaults.FadeRateConfigurations.Count);
        Assert.Equal(5, Dali102ViewModelDefaults.ExtendedFadeTimeMultiplierConfigurations.Count);
    }

    /// <summary>
    /// Implements only IDeviceProperties, so the plug-in sees no dim level here.
    /// </summary>
    private class OtherProperties : IDeviceProperties { }

    /// <summary>
    /// Has an empty parameter dictionary, and its comparison always answers false. The tests use it
    /// as the model of a foreign type.
    /// </summary>
    private class OtherViewModel : FeatureViewModel
    {
        public OtherViewModel() : base("Other", "Other", 1, null) => InitializeParameterDictionary();

        public override object Clone() => new OtherViewModel();

        public override bool EqualsViewModelFromDevice(FeatureViewModel other, bool compareEnable, bool compareConfiguration) => false;

        public override void InitializeParameterDictionary() => Parameters = new Dictionary<string, Parameter>();
    }
}
