// Stand-in for the host tool's DeviceLayerInterface library: the properties of a device that the
// host hands to the plug-in.
namespace DeviceLayerInterface
{
    public interface IDeviceProperties { }
}

namespace DeviceLayerInterface.FeatureProperties
{
    public interface IPropertiesDali102 : IDeviceProperties
    {
        /// <summary>The gear's physical minimum light level in percent, if known.</summary>
        double? MinimumDimLevel { get; }
    }

    public class PropertiesDali102 : IPropertiesDali102
    {
        public double? MinimumDimLevel { get; set; }
    }
}
