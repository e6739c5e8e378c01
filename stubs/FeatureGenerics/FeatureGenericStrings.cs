// Stand-in for the host tool's FeatureGenerics library: the texts the plug-in reads, and IFeatures.
namespace FeatureGenerics
{
    public static class FeatureGenericStrings
    {
        public const string Validator_ViewModelIsNull = "No view model was given.";
        public const string Validator_ViewModelTypeIncorrect = "The view model of feature {0} is not of the expected type.";
        public const string Validator_IncorrectModelProvided = "The view model given is not one of {0}.";
        public const string DataHandler_ValueNotRead = "{0} was not read from the device.";
    }
}

namespace FeatureGenerics.Interfaces
{
    /// <summary>The device's feature set, handed to GetDataHandler by the host.</summary>
    public interface IFeatures { }
}
