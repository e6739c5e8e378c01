// Stand-in for the host tool's FeatureGenerics data handler base: what the host calls to move
// values between a feature's view model and its script.
using FeatureGenerics.Scripts;
using FeatureGenerics.ViewModel;
using NetworkLayout;

namespace FeatureGenerics.DataHandler
{
    public abstract class FeatureDataHandlerBase
    {
        protected FeatureDataHandlerBase(FeatureViewModel viewModel)
        {
            ViewModel = viewModel;
        }

        public FeatureViewModel ViewModel { get; }

        /// <summary>Updates the view model from the script's read tables.</summary>
        public abstract void UpdateViewModel(FeatureScript script);

        /// <summary>Writes the view model's values to the node through the script.</summary>
        public abstract void WriteValues(FeatureScript script, NetworkNode node);

        /// <summary>Resets the node through the script.</summary>
        public abstract void ResetValues(FeatureScript script, NetworkNode node);
    }
}
