using FeatureGenerics.ViewModel;

namespace FeatureDali102
{
    /// <summary>
    /// Class for handling the view model which will be exposed 
    /// to the presentation layer
    /// </summary>
    public sealed partial class Dali102ViewModel : Dali102ViewModelData
    {
        /// <summary>
        /// Constructor for the class
        /// </summary>
        /// <param name="featureId">ID of the feature to which this driver belongs</param>
        /// <param name="readableName">Readable name for the view model</param>
        public Dali102ViewModel(string featureId, string readableName,
                                int featureVersion = 1,
                                int? featureIdExtension = null) : base(featureId, readableName, featureVersion, featureIdExtension)
        {
            //Subscribes the events
            SubscribeEvents();
        }

        /// <summary>
        /// Implements the interface to copy a view model
        /// to the current one
        /// </summary>
        /// <param name="model">View model to be copied</param>
        public override void Copy(FeatureViewModel model)
        {
            // Events are unsubscribed during the base copy, so handlers are not triggered while
            // fields are overwritten. They are resubscribed afterwards, so handlers are never
            // attached twice.
            UnsubscribeEvents();
            base.Copy(model);
            SubscribeEvents();

            // A single change notification is raised once the copy is complete.
            InvokeViewModelChanged(false);
        }
    }
}
