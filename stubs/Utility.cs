// Stand-in for the host tool's Utility library: the feature's names, the DALI dimming curve,
// the privileges and read/write types, and the plug-in interface the host loads.
using System;
using CommLayer;
using DeviceLayerInterface;
using FeatureGenerics.DataHandler;
using FeatureGenerics.Interfaces;
using FeatureGenerics.Scripts;
using FeatureGenerics.ViewModel;
using NetworkLayout;

namespace Utility
{
    public static class FeatureSet
    {
        /// <summary>
        /// Keys of the DALI 102 script's tables and names of the view model's parameters. Only the
        /// scene names contain "Scene".
        /// </summary>
        public static class Dali102
        {
            public const string FeatureId = "Dali102";
            public const string ShortName = "DALI 102";
            public const string Main = "Dali102Main";
            public const string Values = "Dali102Values";
            public const string PowerOnLevel = "PowerOnLevel";
            public const string SystemFailureLevel = "SystemFailureLevel";
            public const string MinLevel = "MinLevel";
            public const string MaxLevel = "MaxLevel";
            public const string FadeRate = "FadeRate";
            public const string FadeTime = "FadeTime";
            public const string ExtendedFadeTimeBase = "ExtendedFadeTimeBase";
            public const string ExtendedFadeTimeMultiplier = "ExtendedFadeTimeMultiplier";
            public const string ShortAddress = "ShortAddress";
            public const string OperatingMode = "OperatingMode";
            public const string GearGroups = "GearGroups";
            public const string Scene0 = "Scene0";
            public const string Scene1 = "Scene1";
            public const string Scene2 = "Scene2";
            public const string Scene3 = "Scene3";
            public const string Scene4 = "Scene4";
            public const string Scene5 = "Scene5";
            public const string Scene6 = "Scene6";
            public const string Scene7 = "Scene7";
            public const string Scene8 = "Scene8";
            public const string Scene9 = "Scene9";
            public const string Scene10 = "Scene10";
            public const string Scene11 = "Scene11";
            public const string Scene12 = "Scene12";
            public const string Scene13 = "Scene13";
            public const string Scene14 = "Scene14";
            public const string Scene15 = "Scene15";
        }
    }

    public static class Dali
    {
        /// <summary>
        /// DALI's logarithmic dimming curve: arc power 1 gives 0.1 % and 254 gives 100 %, so
        /// n = 1 + 253 * (log10(percent) + 1) / 3.
        /// </summary>
        public static double LightLevelToArcPower(double percent)
        {
            return 1 + 253 * (Math.Log10(percent) + 1) / 3;
        }
    }

    /// <summary>The user's rights, handed to GetDataHandler by the host.</summary>
    public class PrivilegesData { }
}

namespace Utility.Types
{
    public enum ReadWriteStatus { SendingMessage, ReceivingMessage }
}

namespace Utility.Interfaces.Plugins
{
    /// <summary>What the host asks of a feature plug-in it loads.</summary>
    public interface IFeaturePlugin
    {
        string FeatureId { get; }

        FeatureScript GetScript(string scriptId, ICommunicationManager commManager, object specialParametersObject = null);

        FeatureViewModel GetViewModel(int featureVersion, string featureId = null, string readableName = null, object specialParametersObject = null);

        void InitializeViewModel(IDeviceProperties properties, FeatureViewModel viewModel, NetworkNode readNode = null);

        FeatureDataHandlerBase GetDataHandler(FeatureViewModel viewModel, IFeatures featureSet = null, PrivilegesData privilegesData = null);
    }
}
