using System.Data;
using FeatureGenerics;
using FeatureGenerics.DataHandler;
using FeatureGenerics.Scripts;
using FeatureGenerics.ViewModel;
using NetworkLayout;

namespace FeatureDali102
{
    /// <summary>
    /// Moves the values between the view model and the tables of a <see cref="Dali102Script"/>.
    /// </summary>
    internal class Dali102DataHandler : FeatureDataHandlerBase
    {
        public Dali102DataHandler(FeatureViewModel viewModel) : base(viewModel) { }

        /// <summary>
        /// Each parameter takes the last row of its table, since reads append rows; an empty table
        /// marks the parameter as not read.
        /// </summary>
        public override void UpdateViewModel(FeatureScript script)
        {
            foreach (var entry in ViewModel.Parameters)
            {
                DataTable table = script.FeatureData[entry.Key];
                Parameter parameter = entry.Value;
                if (table.Rows.Count == 0)
                {
                    parameter.Status = ParameterStatus.Failure;
                    parameter.StatusMessage = string.Format(FeatureGenericStrings.DataHandler_ValueNotRead, parameter.DisplayName);
                    continue;
                }

                object value = table.Rows[table.Rows.Count - 1][0];
                if (parameter is Parameter<ushort> wordParameter)
                {
                    wordParameter.Value = (ushort)value;
                }
                else
                {
                    ((Parameter<byte>)parameter).Value = (byte)value;
                }
                parameter.Status = ParameterStatus.Success;
                parameter.StatusMessage = string.Empty;
            }
        }

        /// <summary>
        /// Sends the values in the byte layout that the reply parser reads: the group mask high
        /// byte first at 10 and 11, scenes 0 to 15 at 12 to 27.
        /// </summary>
        public override void WriteValues(FeatureScript script, NetworkNode node)
        {
            var model = (Dali102ViewModelData)ViewModel;
            byte[] values =
            {
                model.PowerOnLevel.Value,
                model.SystemFailureLevel.Value,
                model.MinLevel.Value,
                model.MaxLevel.Value,
                model.FadeRate.Value,
                model.FadeTime.Value,
                model.ExtendedFadeTimeBase.Value,
                model.ExtendedFadeTimeMultiplier.Value,
                model.ShortAddress.Value,
                model.OperatingMode.Value,
                (byte)(model.GearGroups.Value >> 8),
                (byte)model.GearGroups.Value,
                model.Scene0.Value,
                model.Scene1.Value,
                model.Scene2.Value,
                model.Scene3.Value,
                model.Scene4.Value,
                model.Scene5.Value,
                model.Scene6.Value,
                model.Scene7.Value,
                model.Scene8.Value,
                model.Scene9.Value,
                model.Scene10.Value,
                model.Scene11.Value,
                model.Scene12.Value,
                model.Scene13.Value,
                model.Scene14.Value,
                model.Scene15.Value
            };
            ((Dali102Script)script).SendValues(values, node);
        }

        public override void ResetValues(FeatureScript script, NetworkNode node)
        {
            ((Dali102Script)script).ResetFeatureData(node);
        }
    }
}
