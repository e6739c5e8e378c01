using System;
using System.Collections.Generic;
using System.Linq;
using FeatureGenerics.Validator;
using FeatureGenerics.ViewModel;
using Utility;

namespace FeatureDali102
{
    public class Dali102ViewModelData : FeatureViewModel
    {
        public Dali102ViewModelData(string featureId, string readableName, int featureVersion = 1, int? featureIdExtension = null)
            : base(featureId, readableName, featureVersion, featureIdExtension)
        {
            // This feature has no enable switch, so enable state is turned off for it.
            HasEnabled = false;

            // The parameter dictionary must exist before the restrictions are set, because
            // SetParameterRestrictions reads its entries by key.
            InitializeParameterDictionary();

            // Normalizing and validating are handed to Dali102ModelValidator; these delegates are
            // set for both new and cloned models.
            CorrectModelDelegate = Dali102ModelValidator.NormalizeParameters;
            ValidateModelDelegate = Dali102ModelValidator.ValidateParameters;

            // Ranges and defaults are set only here, so only a newly built model gets them; the
            // clone constructor copies values from its source instead.
            SetParameterRestrictions();
        }

        // Clone Model constructor
        private Dali102ViewModelData(Dali102ViewModelData model)
            : base(model.FeatureId, model.ReadableName, model.FeatureVersion, model.FeatureIdExtension)
        {
            // A fresh dictionary is built first so the copy fills this instance's own Parameter
            // objects rather than the source's.
            InitializeParameterDictionary();
            // The base copy is called directly, skipping this class's Copy override, so no type
            // check is made and no change event is raised while cloning.
            base.Copy(model);

            CorrectModelDelegate = Dali102ModelValidator.NormalizeParameters;
            ValidateModelDelegate = Dali102ModelValidator.ValidateParameters;
        }

        /// <summary>
        /// A parameter of type byte that specifies the power on level to be used when the control gear is switched off and on again.
        /// </summary> 
        public Parameter<byte> PowerOnLevel => (Parameter<byte>)Parameters[FeatureSet.Dali102.PowerOnLevel];

        /// <summary>
        /// A parameter of type byte that specifies the system failure level to be used if the control gear's supply is removed unexpectedly.
        /// </summary> 
        public Parameter<byte> SystemFailureLevel => (Parameter<byte>)Parameters[FeatureSet.Dali102.SystemFailureLevel];

        /// <summary>
        /// A parameter of type byte that specifies the minimum level of lighting provided by the control gear.
        /// </summary> 
        public Parameter<byte> MinLevel => (Parameter<byte>)Parameters[FeatureSet.Dali102.MinLevel];

        /// <summary>
        /// A parameter of type byte that specifies the maximum level of lighting that can be provided by the control gear, taking into account hardware limitations.
        /// </summary> 
        public Parameter<byte> MaxLevel => (Parameter<byte>)Parameters[FeatureSet.Dali102.MaxLevel];

        /// <summary>
        /// A parameter of type byte that specifies the FadeRate.
        /// </summary> 
        public Parameter<byte> FadeRate => (Parameter<byte>)Parameters[FeatureSet.Dali102.FadeRate];

        /// <summary>
        /// A parameter of type byte that specifies the FadeTime.
        /// </summary> 
        public Parameter<byte> FadeTime => (Parameter<byte>)Parameters[FeatureSet.Dali102.FadeTime];

        /// <summary>
        /// A parameter of type byte that specifies the ExtendedFadeTimeBase.
        /// </summary>
        public Parameter<byte> ExtendedFadeTimeBase => (Parameter<byte>)Parameters[FeatureSet.Dali102.ExtendedFadeTimeBase];

        /// <summary>
        /// A parameter of type byte that specifies the ExtendedFadeTimeMultiplier.
        /// </summary>
        public Parameter<byte> ExtendedFadeTimeMultiplier => (Parameter<byte>)Parameters[FeatureSet.Dali102.ExtendedFadeTimeMultiplier];

        /// <summary>
        /// A parameter of type byte that specifies the ShortAddress.
        /// </summary> 
        public Parameter<byte> ShortAddress => (Parameter<byte>)Parameters[FeatureSet.Dali102.ShortAddress];

        /// <summary>
        /// A parameter of type byte that specifies the OperatingMode.
        /// </summary> 
        public Parameter<byte> OperatingMode => (Parameter<byte>)Parameters[FeatureSet.Dali102.OperatingMode];

        /// <summary>
        /// A flag that specifies the membership in Group0.
        /// </summary> 
        public bool GearGroup0
        {
            // Reads the group flag from the GearGroups bit field; see CheckBitInGearGroups for the
            // bit order.
            get { return CheckBitInGearGroups(0); }
            // Writes through GearGroups.Value, so the group flags have no storage of their own.
            set { ChangeGearGroupsValue(value, 0); }
        }

        /// <summary>
        /// A flag that specifies the membership in Group1.
        /// </summary> 
        public bool GearGroup1
        {
            get { return CheckBitInGearGroups(1); }
            set { ChangeGearGroupsValue(value, 1); }
        }

        /// <summary>
        /// A flag that specifies the membership in Group2.
        /// </summary> 
        public bool GearGroup2
        {
            get { return CheckBitInGearGroups(2); }
            set { ChangeGearGroupsValue(value, 2); }
        }

        /// <summary>
        /// A flag that specifies the membership in Group3.
        /// </summary> 
        public bool GearGroup3
        {
            get { return CheckBitInGearGroups(3); }
            set { ChangeGearGroupsValue(value, 3); }
        }

        /// <summary>
        /// A flag that specifies the membership in Group4.
        /// </summary> 
        public bool GearGroup4
        {
            get { return CheckBitInGearGroups(4); }
            set { ChangeGearGroupsValue(value, 4); }
        }

        /// <summary>
        /// A flag that specifies the membership in Group5.
        /// </summary> 
        public bool GearGroup5
        {
            get { return CheckBitInGearGroups(5); }
            set { ChangeGearGroupsValue(value, 5); }
        }

        /// <summary>
        /// A flag that specifies the membership in Group6.
        /// </summary> 
        public bool GearGroup6
        {
            get { return CheckBitInGearGroups(6); }
            set { ChangeGearGroupsValue(value, 6); }
        }

        /// <summary>
        /// A flag that specifies the membership in Group7.
        /// </summary> 
        public bool GearGroup7
        {
            get { return CheckBitInGearGroups(7); }
            set { ChangeGearGroupsValue(value, 7); }
        }

        /// <summary>
        /// A flag that specifies the membership in Group8.
        /// </summary> 
        public bool GearGroup8
        {
            get { return CheckBitInGearGroups(8); }
            set { ChangeGearGroupsValue(value, 8); }
        }

        /// <summary>
        /// A flag that specifies the membership in Group9.
        /// </summary> 
        public bool GearGroup9
        {
            get { return CheckBitInGearGroups(9); }
            set { ChangeGearGroupsValue(value, 9); }
        }

        /// <summary>
        /// A flag that specifies the membership in Group10.
        /// </summary> 
        public bool GearGroup10
        {
            get { return CheckBitInGearGroups(10); }
            set { ChangeGearGroupsValue(value, 10); }
        }

        /// <summary>
        /// A flag that specifies the membership in Group11.
        /// </summary> 
        public bool GearGroup11
        {
            get { return CheckBitInGearGroups(11); }
            set { ChangeGearGroupsValue(value, 11); }
        }

        /// <summary>
        /// A flag that specifies the membership in Group12.
        /// </summary> 
        public bool GearGroup12
        {
            get { return CheckBitInGearGroups(12); }
            set { ChangeGearGroupsValue(value, 12); }
        }

        /// <summary>
        /// A flag that specifies the membership in Group13.
        /// </summary> 
        public bool GearGroup13
        {
            get { return CheckBitInGearGroups(13); }
            set { ChangeGearGroupsValue(value, 13); }
        }

        /// <summary>
        /// A flag that specifies the membership in Group14.
        /// </summary> 
        public bool GearGroup14
        {
            get { return CheckBitInGearGroups(14); }
            set { ChangeGearGroupsValue(value, 14); }
        }

        /// <summary>
        /// A flag that specifies the membership in Group15.
        /// </summary> 
        public bool GearGroup15
        {
            get { return CheckBitInGearGroups(15); }
            set { ChangeGearGroupsValue(value, 15); }
        }

        /// <summary>
        /// The status of the GearGroups parameter.
        /// </summary> 
        public ParameterStatus GearGroupsStatus => GearGroups.Status;

        /// <summary>
        /// The status message of the GearGroups parameter.
        /// </summary> 
        public string GearGroupsStatusMessage => GearGroups.StatusMessage;

        /// <summary>
        /// A parameter of type byte that specifies the Scene0.
        /// </summary>
        public Parameter<byte> Scene0 => (Parameter<byte>)Parameters[FeatureSet.Dali102.Scene0];

        /// <summary>
        /// A parameter of type byte that specifies the Scene1.
        /// </summary>
        public Parameter<byte> Scene1 => (Parameter<byte>)Parameters[FeatureSet.Dali102.Scene1];

        /// <summary>
        /// A parameter of type byte that specifies the Scene2.
        /// </summary>
        public Parameter<byte> Scene2 => (Parameter<byte>)Parameters[FeatureSet.Dali102.Scene2];

        /// <summary>
        /// A parameter of type byte that specifies the Scene3.
        /// </summary>
        public Parameter<byte> Scene3 => (Parameter<byte>)Parameters[FeatureSet.Dali102.Scene3];

        /// <summary>
        /// A parameter of type byte that specifies the Scene4.
        /// </summary>
        public Parameter<byte> Scene4 => (Parameter<byte>)Parameters[FeatureSet.Dali102.Scene4];

        /// <summary>
        /// A parameter of type byte that specifies the Scene5.
        /// </summary>
        public Parameter<byte> Scene5 => (Parameter<byte>)Parameters[FeatureSet.Dali102.Scene5];

        /// <summary>
        /// A parameter of type byte that specifies the Scene6.
        /// </summary>
        public Parameter<byte> Scene6 => (Parameter<byte>)Parameters[FeatureSet.Dali102.Scene6];

        /// <summary>
        /// A parameter of type byte that specifies the Scene7.
        /// </summary>
        public Parameter<byte> Scene7 => (Parameter<byte>)Parameters[FeatureSet.Dali102.Scene7];

        /// <summary>
        /// A parameter of type byte that specifies the Scene8.
        /// </summary>
        public Parameter<byte> Scene8 => (Parameter<byte>)Parameters[FeatureSet.Dali102.Scene8];

        /// <summary>
        /// A parameter of type byte that specifies the Scene9.
        /// </summary>
        public Parameter<byte> Scene9 => (Parameter<byte>)Parameters[FeatureSet.Dali102.Scene9];

        /// <summary>
        /// A parameter of type byte that specifies the Scene10.
        /// </summary>
        public Parameter<byte> Scene10 => (Parameter<byte>)Parameters[FeatureSet.Dali102.Scene10];

        /// <summary>
        /// A parameter of type byte that specifies the Scene11.
        /// </summary>
        public Parameter<byte> Scene11 => (Parameter<byte>)Parameters[FeatureSet.Dali102.Scene11];

        /// <summary>
        /// A parameter of type byte that specifies the Scene12.
        /// </summary>
        public Parameter<byte> Scene12 => (Parameter<byte>)Parameters[FeatureSet.Dali102.Scene12];

        /// <summary>
        /// A parameter of type byte that specifies the Scene13.
        /// </summary>
        public Parameter<byte> Scene13 => (Parameter<byte>)Parameters[FeatureSet.Dali102.Scene13];

        /// <summary>
        /// A parameter of type byte that specifies the Scene14.
        /// </summary>
        public Parameter<byte> Scene14 => (Parameter<byte>)Parameters[FeatureSet.Dali102.Scene14];

        /// <summary>
        /// A parameter of type byte that specifies the Scene15.
        /// </summary>
        public Parameter<byte> Scene15 => (Parameter<byte>)Parameters[FeatureSet.Dali102.Scene15];

        /// <summary>
        /// A parameter of type ushort that specifies the GearGroups.
        /// </summary> 
        public Parameter<ushort> GearGroups => (Parameter<ushort>)Parameters[FeatureSet.Dali102.GearGroups];


        public ParameterStatus SceneParameterStatus()
        {
            // Any scene parameter in Failure makes the whole scene block report Failure; with no
            // failed scene the result is Success. Scenes are picked by a name containing "Scene",
            // so any other parameter whose name holds that text would be counted too.
            return Parameters.Where(keyValuePair => keyValuePair.Value.Name.Contains("Scene")).Any(keyValuePair => keyValuePair.Value.Status == ParameterStatus.Failure)
                ? ParameterStatus.Failure
                : ParameterStatus.Success;
        }

        public string SceneStatusMessage()
        {
            // Joins the messages of all failed scene parameters, each one preceded by a line
            // break, so a non-empty result always starts with a new line. With no failures it
            // returns an empty string.
            return Parameters
                .Where(keyValuePair => keyValuePair.Value.Name.Contains("Scene"))
                .Where(keyValuePair => keyValuePair.Value.Status == ParameterStatus.Failure)
                .Aggregate(string.Empty, (current, keyValuePair) => current + Environment.NewLine + keyValuePair.Value.StatusMessage);
        }

        /// <summary>
        /// Cloning goes through the private copy constructor, which copies parameter values but
        /// does not call SetParameterRestrictions.
        /// </summary>
        public override object Clone() => new Dali102ViewModelData(this);

        /// <summary>
        /// Copying from another feature type is refused with an ArgumentException. After a
        /// successful copy the change event is raised once.
        /// </summary>
        public override void Copy(FeatureViewModel model)
        {
            if (model is not Dali102ViewModelData)
            {
                throw new ArgumentException($"Couldn't copy view model of type {model.GetType()} to {GetType()}.");
            }

            base.Copy(model);
            InvokeViewModelChanged(false);
        }

        /// <summary>
        /// Checks if an other view model equals to this view model 
        /// and has the enable parameter set to false.
        /// </summary>
        /// <param name="other">Other view model to be checked.</param>
        /// <param name="compareEnable">Compare enable parameters.</param>
        /// <param name="compareConfiguration">Compare configuration parameters.</param>
        /// <returns>Whether the other view model equals to this one but has the enable parameter switched off or not.</returns>
        public override bool EqualsViewModelFromDevice(FeatureViewModel other, bool compareEnable, bool compareConfiguration)
        {
            // A model of any other type never counts as equal; it returns false instead of
            // throwing as Copy does.
            var otherdaliData = other as Dali102ViewModelData;
            if (otherdaliData == null)
            {
                return false;
            }

            return EqualsWithParams(otherdaliData, compareEnable, compareConfiguration);
        }

        /// <summary>
        /// Sealed because both constructors call it; this way a subclass cannot override a method
        /// that runs during base construction. Each key matches the name given to its Parameter.
        /// </summary>
        public sealed override void InitializeParameterDictionary()
        {
            Parameters = new Dictionary<string, Parameter>
            {
                { FeatureSet.Dali102.PowerOnLevel, new Parameter<byte>(FeatureSet.Dali102.PowerOnLevel, Strings.LocalizedText13) },
                { FeatureSet.Dali102.SystemFailureLevel, new Parameter<byte>(FeatureSet.Dali102.SystemFailureLevel, Strings.LocalizedText31) },
                { FeatureSet.Dali102.MinLevel, new Parameter<byte>(FeatureSet.Dali102.MinLevel, Strings.LocalizedText10) },
                { FeatureSet.Dali102.MaxLevel, new Parameter<byte>(FeatureSet.Dali102.MaxLevel, Strings.LocalizedText08) },
                { FeatureSet.Dali102.FadeRate, new Parameter<byte>(FeatureSet.Dali102.FadeRate, Strings.LocalizedText03) },
                { FeatureSet.Dali102.FadeTime, new Parameter<byte>(FeatureSet.Dali102.FadeTime, Strings.LocalizedText04) },
                { FeatureSet.Dali102.ExtendedFadeTimeBase, new Parameter<byte>(FeatureSet.Dali102.ExtendedFadeTimeBase, Strings.LocalizedText01) },
                { FeatureSet.Dali102.ExtendedFadeTimeMultiplier, new Parameter<byte>(FeatureSet.Dali102.ExtendedFadeTimeMultiplier, Strings.LocalizedText02) },
                { FeatureSet.Dali102.ShortAddress, new Parameter<byte>(FeatureSet.Dali102.ShortAddress, Strings.LocalizedText30) },
                { FeatureSet.Dali102.OperatingMode, new Parameter<byte>(FeatureSet.Dali102.OperatingMode, Strings.LocalizedText12) },
                { FeatureSet.Dali102.GearGroups, new Parameter<ushort>(FeatureSet.Dali102.GearGroups, Strings.LocalizedText05) },
                { FeatureSet.Dali102.Scene0, new Parameter<byte>(FeatureSet.Dali102.Scene0, Strings.LocalizedText14) },
                { FeatureSet.Dali102.Scene1,  new Parameter<byte>(FeatureSet.Dali102.Scene1, Strings.LocalizedText15) },
                { FeatureSet.Dali102.Scene2,  new Parameter<byte>(FeatureSet.Dali102.Scene2, Strings.LocalizedText22) },
                { FeatureSet.Dali102.Scene3,  new Parameter<byte>(FeatureSet.Dali102.Scene3, Strings.LocalizedText23) },
                { FeatureSet.Dali102.Scene4,  new Parameter<byte>(FeatureSet.Dali102.Scene4, Strings.LocalizedText24) },
                { FeatureSet.Dali102.Scene5,  new Parameter<byte>(FeatureSet.Dali102.Scene5, Strings.LocalizedText25) },
                { FeatureSet.Dali102.Scene6,  new Parameter<byte>(FeatureSet.Dali102.Scene6, Strings.LocalizedText26) },
                { FeatureSet.Dali102.Scene7,  new Parameter<byte>(FeatureSet.Dali102.Scene7, Strings.LocalizedText27) },
                { FeatureSet.Dali102.Scene8,  new Parameter<byte>(FeatureSet.Dali102.Scene8, Strings.LocalizedText28) },
                { FeatureSet.Dali102.Scene9,  new Parameter<byte>(FeatureSet.Dali102.Scene9, Strings.LocalizedText29) },
                { FeatureSet.Dali102.Scene10,  new Parameter<byte>(FeatureSet.Dali102.Scene10, Strings.LocalizedText16) },
                { FeatureSet.Dali102.Scene11, new Parameter<byte>(FeatureSet.Dali102.Scene11, Strings.LocalizedText17) },
                { FeatureSet.Dali102.Scene12,  new Parameter<byte>(FeatureSet.Dali102.Scene12, Strings.LocalizedText18) },
                { FeatureSet.Dali102.Scene13,  new Parameter<byte>(FeatureSet.Dali102.Scene13, Strings.LocalizedText19) },
                { FeatureSet.Dali102.Scene14,  new Parameter<byte>(FeatureSet.Dali102.Scene14, Strings.LocalizedText20) },
                { FeatureSet.Dali102.Scene15,  new Parameter<byte>(FeatureSet.Dali102.Scene15, Strings.LocalizedText21) }
            };
        }

        /// <summary>
        /// Sets parameters restrictions.
        /// </summary>
        private void SetParameterRestrictions()
        {
            // MinLevel must be at least 1; only the lower bound is set here, so its upper bound
            // stays as the Parameter default.
            MinLevel.Min = 1;
            MinLevel.Value = 1;

            PowerOnLevel.Max = 255;
            PowerOnLevel.Min = 0;
            // The power-on level allows the full byte range 0 to 255 but defaults to 254, not 255.
            PowerOnLevel.Value = 254;

            SystemFailureLevel.Max = 255;
            SystemFailureLevel.Min = 0;
            SystemFailureLevel.Value = 254;

            Scene0.Max = 255;
            Scene0.Min = 0;
            // Each scene defaults to 255, the top of its range.
            Scene0.Value = 255;

            Scene1.Max = 255;
            Scene1.Min = 0;
            Scene1.Value = 255;

            Scene2.Max = 255;
            Scene2.Min = 0;
            Scene2.Value = 255;

            Scene3.Max = 255;
            Scene3.Min = 0;
            Scene3.Value = 255;

            Scene4.Max = 255;
            Scene4.Min = 0;
            Scene4.Value = 255;

            Scene5.Max = 255;
            Scene5.Min = 0;
            Scene5.Value = 255;

            Scene6.Max = 255;
            Scene6.Min = 0;
            Scene6.Value = 255;

            Scene7.Max = 255;
            Scene7.Min = 0;
            Scene7.Value = 255;

            Scene8.Max = 255;
            Scene8.Min = 0;
            Scene8.Value = 255;

            Scene9.Max = 255;
            Scene9.Min = 0;
            Scene9.Value = 255;

            Scene10.Max = 255;
            Scene10.Min = 0;
            Scene10.Value = 255;

            Scene11.Max = 255;
            Scene11.Min = 0;
            Scene11.Value = 255;

            Scene12.Max = 255;
            Scene12.Min = 0;
            Scene12.Value = 255;

            Scene13.Max = 255;
            Scene13.Min = 0;
            Scene13.Value = 255;

            Scene14.Max = 255;
            Scene14.Min = 0;
            Scene14.Value = 255;

            Scene15.Max = 255;
            Scene15.Min = 0;
            Scene15.Value = 255;

            FadeTime.Max = 15;
            FadeTime.Min = 0;
            FadeTime.Value = 0;

            ExtendedFadeTimeBase.Max = 15;
            ExtendedFadeTimeBase.Min = 0;
            ExtendedFadeTimeBase.Value = 0;

            // The extended fade multiplier is limited to 0 to 4, a narrower range than its base of
            // 0 to 15.
            ExtendedFadeTimeMultiplier.Max = 4;
            ExtendedFadeTimeMultiplier.Min = 0;
            ExtendedFadeTimeMultiplier.Value = 0;

            OperatingMode.Max = 255;
            OperatingMode.Min = 0;
            // The default operating mode comes from the validator so both places use one value.
            OperatingMode.Value = Dali102ModelValidator.OperatingModeDefaultValue;

            // FadeRate starts at 1, unlike FadeTime, so 0 is not a valid fade rate; the default is
            // 7.
            FadeRate.Max = 15;
            FadeRate.Min = 1;
            FadeRate.Value = 7;

            ShortAddress.Max = 255;
            ShortAddress.Min = 0;
            // The short address defaults to 255, the top of its byte range.
            ShortAddress.Value = 255;

            // All sixteen group bits may be set, so the whole ushort range is allowed; the default
            // 0 means the gear is in no group.
            GearGroups.Max = 65535;
            GearGroups.Min = 0;
            GearGroups.Value = 0;

            // MaxLevel gets an upper bound of 254, one less than the other level parameters, and a
            // default at that bound. It is set after all other restrictions, and its lower bound
            // is left as the Parameter default.
            MaxLevel.Max = 254;
            MaxLevel.Value = 254;
        }

        /// <summary>
        /// Checks whether the bit of the given group is set in the gear groups.
        /// </summary>
        private bool CheckBitInGearGroups(int groupNumber)
        {
            // Group 0 maps to the most significant bit and group 15 to the least, so the bit order
            // is reversed from the group number. Example: group 0 gives mask 2^15 = 32768
            // (0x8000), group 15 gives mask 1. The setter in ChangeGearGroupsValue must use the
            // same mapping or a flag written through one property reads back under another.
            var mask = 1 << (15 - groupNumber);
            return (GearGroups.Value & mask) > 0;
        }

        /// <summary>
        /// Sets or clears the bit of the given group in the gear groups.
        /// </summary>
        private void ChangeGearGroupsValue(bool valueToSet, int groupNumber)
        {
            if (valueToSet)
            {
                // Same reversed mapping as CheckBitInGearGroups: group 3 sets bit 12, so a value
                // of 0 becomes 4096 (0x1000).
                var mask = 1 << (15 - groupNumber);
                GearGroups.Value = (ushort)(GearGroups.Value | mask);
            }
            else
            {
                // The complement clears only the one group bit; the cast back to ushort drops the
                // high bits the int complement sets, so other groups stay as they were. Example:
                // 0x9000 with group 0 cleared becomes 0x1000.
                var mask = ~(1 << (15 - groupNumber));
                GearGroups.Value = (ushort)(GearGroups.Value & mask);
            }
        }
    }
}
