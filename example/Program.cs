// Does the host tool's part: loads the plug-in and runs each of its jobs against the stand-in gear.
using System;
using System.Collections.Generic;
using System.Linq;
using CommLayer;
using DeviceLayerInterface.FeatureProperties;
using FeatureDali102;
using FeatureGenerics.ViewModel;
using FeatureGenerics.Scripts;
using NetworkLayout;

// GearSimulator serves as the communication manager: the script's memory bank reads, writes, lock
// commands and resets all act on its in-memory banks.
var plugin = new FeatureDali102.FeatureDali102();
var gear = new GearSimulator();

Console.WriteLine("1. Plug-in " + plugin.FeatureId);
// Only FeatureScript.TheScriptId yields a script. The tests expect null for any other id, so the
// second check prints False.
FeatureScript script = plugin.GetScript(FeatureScript.TheScriptId, gear);
Console.WriteLine($"   script for {FeatureScript.TheScriptId}: {script != null}; for another id: {plugin.GetScript("Other", gear) != null}");
var viewModel = (Dali102ViewModel)plugin.GetViewModel(1);
var handler = plugin.GetDataHandler(viewModel);
Console.WriteLine($"   view model {viewModel.FeatureId} '{viewModel.ReadableName}', data handler {handler != null}");

// The 28 bytes from address 4 on: levels, fades, address, mode, groups 0, 2 and 15, scenes 10 to 160.
var node = new NetworkNode(5);
// Byte 10 is the group mask's high byte. 0xA0 and 0x01 form 0xA001, which sets bits 15, 13 and 0.
// Group n sits at bit 15 - n, so these are groups 0, 2 and 15.
byte[] block = { 200, 180, 130, 250, 7, 3, 2, 1, 5, 0, 0xA0, 0x01, 10, 20, 30, 40, 50, 60, 70, 80, 90, 100, 110, 120, 130, 140, 150, 160 };
foreach (ushort bank in script.UsedMemoryBanks())
{
    // The four zero bytes shift the block to addresses 4 to 31, where the script's read takes it
    // from.
    gear.SetUpBank(node.ShortAddress, bank, new byte[4].Concat(block).ToArray());
    Console.WriteLine($"2. Gear at short address {node.ShortAddress}, bank 0x{bank:X4}: {string.Join(" ", block)}");
}

// Per the tests, 3 % sets MinLevel's value and lower limit, and MaxLevel's lower limit, to 125.
// The read below then replaces MinLevel's value with the gear's 130.
plugin.InitializeViewModel(new PropertiesDali102 { MinimumDimLevel = 3 }, viewModel);
Console.WriteLine($"3. Minimum dim level 3 %: MinLevel {viewModel.MinLevel.Value} in {viewModel.MinLevel.Min}..{viewModel.MinLevel.Max}, MaxLevel from {viewModel.MaxLevel.Min}");

// RequestValues only queues the read, and nothing reaches the gear until RunQueue. UpdateViewModel
// must come after the run, since it takes the last row of each table.
script.RequestValues(node);
script.RunQueue();
handler.UpdateViewModel(script);
Console.WriteLine("4. Read:");
PrintParameters(viewModel);
bool[] groups =
{
    viewModel.GearGroup0, viewModel.GearGroup1, viewModel.GearGroup2, viewModel.GearGroup3, viewModel.GearGroup4, viewModel.GearGroup5, viewModel.GearGroup6, viewModel.GearGroup7,
    viewModel.GearGroup8, viewModel.GearGroup9, viewModel.GearGroup10, viewModel.GearGroup11, viewModel.GearGroup12, viewModel.GearGroup13, viewModel.GearGroup14, viewModel.GearGroup15
};
Console.WriteLine("   groups 0 to 15: " + string.Join(" ", groups.Select(member => member ? "1" : "0")));
Console.WriteLine($"   scene status {viewModel.SceneParameterStatus()}");

// Group 3 is bit 12, so GearGroups goes from 0xA001 to 0xB001.
viewModel.GearGroup3 = true;
viewModel.Scene4.Value = 99;
// MinLevel 252 now lies above the gear's MaxLevel of 250. The tests show that validation marks
// both crossed levels Invalid and that correction raises MaxLevel to MinLevel.
viewModel.MinLevel.Value = 252;
Console.WriteLine($"5. Edit: GearGroup3 on (GearGroups 0x{viewModel.GearGroups.Value:X4}), Scene4 99, MinLevel 252 above MaxLevel {viewModel.MaxLevel.Value}");
viewModel.ValidateModelDelegate(viewModel);
foreach (var parameter in new Parameter[] { viewModel.MinLevel, viewModel.MaxLevel })
{
    Console.WriteLine($"   validated {parameter.Name}: {parameter.Status} '{parameter.StatusMessage}'");
}
viewModel.CorrectModelDelegate(viewModel);
Console.WriteLine($"   corrected: MinLevel {viewModel.MinLevel.Value}, MaxLevel {viewModel.MaxLevel.Value}");

// This also only queues. Per the tests, the run unlocks the bank, writes the 28 bytes from address
// 4 and locks the bank again.
handler.WriteValues(script, node);
script.RunQueue();
// The clone starts equal to the edited model, and the second read appends rows that the clone's
// handler takes. With compareConfiguration set, all parameter values are compared, so the result
// is True only if the gear returned every written value.
var readBack = (FeatureViewModel)viewModel.Clone();
script.RequestValues(node);
script.RunQueue();
plugin.GetDataHandler(readBack).UpdateViewModel(script);
Console.WriteLine($"6. Written and read back into a clone: equal to the edited model {viewModel.EqualsViewModelFromDevice(readBack, false, true)}");

// The tables empty at once, so this prints 0. The run then resets the gear, which restores the
// bytes given to SetUpBank, and reads them back.
handler.ResetValues(script, node);
Console.WriteLine($"7. Reset queued: rows in the tables {script.FeatureData.Values.Sum(table => table.Rows.Count)}");
script.RunQueue();
handler.UpdateViewModel(script);
Console.WriteLine("   after the queue ran, the gear holds again:");
PrintParameters(viewModel);

Console.WriteLine("8. Option lists:");
PrintOptions("DefaultConfigurations", Dali102ViewModelDefaults.DefaultConfigurations);
PrintOptions("FadeRateConfigurations", Dali102ViewModelDefaults.FadeRateConfigurations);
PrintOptions("ExtendedFadeTimeMultiplierConfigurations", Dali102ViewModelDefaults.ExtendedFadeTimeMultiplierConfigurations);

// This uses a new script and model because the first script's tables still hold rows from earlier
// reads, and UpdateViewModel would take those as the result. With no bank at address 9, the
// simulator returns null, no callback runs, the tables stay empty and every parameter ends as
// Failure. The message then holds one line per scene.
var silentScript = plugin.GetScript(FeatureScript.TheScriptId, gear);
var silentModel = (Dali102ViewModel)plugin.GetViewModel(1);
silentScript.RequestValues(new NetworkNode(9));
silentScript.RunQueue();
plugin.GetDataHandler(silentModel).UpdateViewModel(silentScript);
Console.WriteLine($"Read of short address 9, where no gear answers: scene status {silentModel.SceneParameterStatus()}, message:{silentModel.SceneStatusMessage()}");

static void PrintParameters(FeatureViewModel model)
{
    foreach (var parameter in model.Parameters.Values)
    {
        // Each parameter is either a Parameter<byte> or, as GearGroups is, a Parameter<ushort>.
        // Any other type would make the cast throw.
        string value = parameter is Parameter<byte> level ? level.Value.ToString() : $"0x{((Parameter<ushort>)parameter).Value:X4}";
        Console.WriteLine($"   {parameter.Name} = {value} ({parameter.Status})");
    }
}

static void PrintOptions(string name, Dictionary<int, string> options)
{
    Console.WriteLine($"   {name}, {options.Count} entries: {string.Join(", ", options.Select(option => option.Key + "=" + option.Value))}");
}
