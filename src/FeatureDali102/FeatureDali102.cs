/*
 * Plugs the DALI 102 feature into the host's plugin interface: it reports the feature id, hands
 * out the feature script, view model and data handler, and forwards view model initialisation to
 * DaliViewModelInitializer. The class keeps no fields, so each factory call builds its object
 * anew.
 */
namespace FeatureDali102
{
    using CommLayer;

    using FeatureGenerics.DataHandler;
    using FeatureGenerics.Forms;
    using FeatureGenerics.Interfaces;
    using FeatureGenerics.Scripts;
    using FeatureGenerics.ViewModel;

    using NetworkLayout;
    using NetworkLayout.Protocol;

    using Utility;
    using Utility.Interfaces.Plugins;

    /// <summary>
    /// This class implements the feature plugin interface for this feature.
    /// </summary>
    public class FeatureDali102 : IFeaturePlugin
    {
        public string FeatureId => FeatureSet.Dali102.FeatureId;


        /// <summary>
        /// Gets the configurable script.
        /// </summary>
        /// <param name="scriptId">The id of the script.</param>
        /// <param name="commManager">Communication layer object.</param>
        /// <param name="specialParametersObject">Optional special parameters.</param>
        /// <returns>
        /// The <see cref="FeatureScript"/>.
        /// </returns>
        public FeatureScript GetScript(string scriptId, ICommunicationManager commManager, object specialParametersObject = null)
        {
            switch (scriptId)
            {
                // Only this one script id is recognised; any other id, including null, falls
                // through to return null, so callers must check the result.
                case FeatureScript.TheScriptId:
                    return new Dali102Feature(commManager);
            }
            return null;
        }

        public FeatureViewModel GetViewModel(int featureVersion, string featureId = null, string readableName = null, object specialParametersObject = null)
        {
            // The id and short name always come from FeatureSet.Dali102, whatever featureId and
            // readableName are passed; only featureVersion is forwarded.
            return new Dali102ViewModel(FeatureSet.Dali102.FeatureId, FeatureSet.Dali102.ShortName, featureVersion, null);
        }

        public void InitializeViewModel(DeviceLayerInterface.IDeviceProperties properties, FeatureViewModel viewModel, NetworkNode readNode = null)
        {
            // This throws if viewModel is null or is not a Dali102ViewModelData; properties of
            // another type are silently skipped.
            DaliViewModelInitializer.ApplyDaliProperties(properties, viewModel);
        }

        public FeatureDataHandlerBase GetDataHandler(FeatureViewModel viewModel, IFeatures featureSet = null, PrivilegesData privilegesData = null)
        {
            return new Dali102DataHandler(viewModel);
        }

    }
}
