using FeatureGenerics;
using FeatureGenerics.Scripts.Heartbeat;
using FeatureGenerics.ViewModel;
using System;

namespace FeatureDali102
{
    /// <summary>
    /// Provides methods to validate the properties of the <see cref="Dali102ViewModelData"/> classes.
    /// </summary>
    public static class Dali102ModelValidator
    {
        /// <summary>
        /// The operating mode of a new model: 0, the mode that ValidateParameters lets through.
        /// </summary>
        internal const byte OperatingModeDefaultValue = 0;

        /// <summary>
        /// Validates the properties and marks the invalid ones.
        /// </summary>
        /// <param name="viewModel">The view model to validate.</param>
        internal static void ValidateParameters(FeatureViewModel viewModel)
        {
            // A cast rather than a type check, so a null view model and one of another feature
            // type both end up in the same ArgumentException below.
            Dali102ViewModelData model = viewModel as Dali102ViewModelData;

            if (model == null)
            {
                throw new ArgumentException(string.Format(FeatureGenericStrings.Validator_IncorrectModelProvided, Utility.FeatureSet.Dali102.Main));
            }

            // A model that is not valid as a whole is left untouched, so no parameter is marked
            // and earlier statuses stay as they are.
            if (model.IsValid)
            {
                // The value at cw(30) is let through even though it lies above the cw(29) limit;
                // NormalizeParameters applies the same exception.
                if (model.ShortAddress.Value > ConstantProvider.cw(29) && model.ShortAddress.Value != ConstantProvider.cw(30))
                {
                    model.ShortAddress.Status = ParameterStatus.Invalid;
                    model.ShortAddress.StatusMessage = Strings.LocalizedText07;
                }

                // Zero is accepted as a mode of its own; any other value below cw(31) is marked
                // invalid.
                if (model.OperatingMode.Value < ConstantProvider.cw(31) && model.OperatingMode.Value != 0)
                {
                    model.OperatingMode.Status = ParameterStatus.Invalid;
                    model.OperatingMode.StatusMessage = Strings.LocalizedText06;
                }

                // Both limits are marked, since either one could be the value the user meant to
                // change.
                if (model.MinLevel.Value > model.MaxLevel.Value)
                {
                    model.MinLevel.Status = ParameterStatus.Invalid;
                    model.MaxLevel.Status = ParameterStatus.Invalid;
                    model.MinLevel.StatusMessage = Strings.LocalizedText11;
                    model.MaxLevel.StatusMessage = Strings.LocalizedText09;
                }
            }
        }

        /// <summary>
        /// Brings invalid properties to valid values.
        /// </summary>
        /// <param name="viewModel">The view model to correct.</param>
        internal static void NormalizeParameters(FeatureViewModel viewModel)
        {
            Dali102ViewModelData model = viewModel as Dali102ViewModelData;

            if (model == null)
            {
                throw new ArgumentException(string.Format(FeatureGenericStrings.Validator_IncorrectModelProvided, Utility.FeatureSet.Dali102.Main));
            }

            if (model.IsValid)
            {
                // Same condition as in ValidateParameters, so every address marked there is
                // clipped here and the cw(30) value is kept.
                if (model.ShortAddress.Value > ConstantProvider.cw(29) && model.ShortAddress.Value != ConstantProvider.cw(30))
                {
                    // Clipping value to maximum.
                    model.ShortAddress.Value = (byte)ConstantProvider.cw(29);

                    // Corrected value, remove status
                    model.ShortAddress.Status = ParameterStatus.None;
                    model.ShortAddress.StatusMessage = string.Empty;
                }

                if (model.OperatingMode.Value < ConstantProvider.cw(31) && model.OperatingMode.Value != 0)
                {
                    model.OperatingMode.Value = (byte)ConstantProvider.cw(31);

                    // Corrected value, remove status
                    model.OperatingMode.Status = ParameterStatus.None;
                    model.OperatingMode.StatusMessage = string.Empty;
                }

                // The maximum is raised first, so when the two cross, the minimum wins and the
                // maximum is moved up to meet it.
                if (model.MinLevel.Value > model.MaxLevel.Value)
                {
                    // Raising max value to minimum.
                    model.MaxLevel.Value = model.MinLevel.Value;
                    // Clip may pull the raised maximum back below the minimum; the check after
                    // this one handles that case.
                    model.MaxLevel.Clip();
                }
                // Reached only if Clip lowered the maximum again, or if the levels were already in
                // order, in which case nothing changes.
                if (model.MaxLevel.Value < model.MinLevel.Value)
                {
                    // Lowering min value to maximum.
                    model.MinLevel.Value = model.MaxLevel.Value;
                    model.MinLevel.Clip();
                }
            }
        }
    }
}
