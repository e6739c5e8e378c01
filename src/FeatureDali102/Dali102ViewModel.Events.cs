using System.ComponentModel;

namespace FeatureDali102
{
    /// <summary>
    /// Passes the parameters' changes on to the view model's listeners.
    /// </summary>
    public sealed partial class Dali102ViewModel
    {
        private void SubscribeEvents()
        {
            foreach (var parameter in Parameters.Values)
            {
                parameter.PropertyChanged += OnParameterChanged;
            }
        }

        private void UnsubscribeEvents()
        {
            foreach (var parameter in Parameters.Values)
            {
                parameter.PropertyChanged -= OnParameterChanged;
            }
        }

        private void OnParameterChanged(object sender, PropertyChangedEventArgs e)
        {
            InvokeViewModelChanged(true);

            // The group flags and the group status have no storage of their own; they are read
            // from GearGroups, so they change with it.
            if (sender == GearGroups)
            {
                for (int group = 0; group < 16; group++)
                {
                    OnPropertyChanged("GearGroup" + group);
                }
                OnPropertyChanged(nameof(GearGroupsStatus));
                OnPropertyChanged(nameof(GearGroupsStatusMessage));
            }
        }
    }
}
