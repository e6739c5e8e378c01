/*
 * Fits a view model's minimum and maximum level ranges to a device's properties: the public
 * overload checks the model and its type, then the private overload reads the DALI 102 properties
 * and ties the two ranges to each other.
 */
using System;

using DeviceLayerInterface;
using DeviceLayerInterface.FeatureProperties;

using FeatureDali102;

using FeatureGenerics;
using FeatureGenerics.ViewModel;

internal static class DaliViewModelInitializer
{
    internal static void ApplyDaliProperties(IDeviceProperties properties, FeatureViewModel model)
    {
        // A null model raises ArgumentException rather than ArgumentNullException, with a message
        // taken from the shared validator strings.
        if (model == null)
        {
            throw new ArgumentException(FeatureGenericStrings.Validator_ViewModelIsNull);
        }

        var concreteModel = model as Dali102ViewModelData;
        if (concreteModel == null)
        {
            throw new InvalidCastException(
                string.Format(FeatureGenericStrings.Validator_ViewModelTypeIncorrect, model.FeatureId));
        }

        ApplyDaliProperties(properties as IPropertiesDali102, concreteModel);
    }

    private static void ApplyDaliProperties(IPropertiesDali102 properties, Dali102ViewModelData model)
    {
        // Properties that are null, or not IPropertiesDali102, arrive here as null, and the model
        // is left untouched.
        if (properties == null)
        {
            return;
        }

        if (properties.MinimumDimLevel != null)
        {
            // The lower bound is the arc power of the device's minimum dim level, and Value takes
            // that same arc power, so the model stays within its limits.
            model.MinLevel.Min = (byte)Utility.Dali.LightLevelToArcPower(properties.MinimumDimLevel.Value);
            model.MinLevel.Max = model.MaxLevel.Value;
            model.MinLevel.Value = model.MinLevel.Min;

            // This runs after MinLevel.Value is reset, so MaxLevel cannot go below the new
            // minimum.
            model.MaxLevel.Min = model.MinLevel.Value;
        }
        else
        {
            // Without a device minimum, only the cross-limits are linked, using the values the
            // model already holds.
            model.MinLevel.Max = model.MaxLevel.Value;
            model.MaxLevel.Min = model.MinLevel.Value;
        }
    }
}
