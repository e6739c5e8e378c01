// Stand-in for the host tool's FeatureGenerics view model base: parameters with limits and status,
// and the feature view model that the presentation layer binds to.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Numerics;

namespace FeatureGenerics.ViewModel
{
    public enum ParameterStatus { None, Success, Invalid, Failure }

    public abstract class Parameter : INotifyPropertyChanged
    {
        private ParameterStatus status;
        private string statusMessage = string.Empty;

        protected Parameter(string name, string displayName)
        {
            Name = name;
            DisplayName = displayName;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name { get; }

        public string DisplayName { get; }

        public ParameterStatus Status
        {
            get => status;
            set { status = value; OnPropertyChanged(nameof(Status)); }
        }

        public string StatusMessage
        {
            get => statusMessage;
            set { statusMessage = value; OnPropertyChanged(nameof(StatusMessage)); }
        }

        public abstract bool IsWithinLimits { get; }

        /// <summary>Takes the other parameter's value, limits and status.</summary>
        public abstract void CopyFrom(Parameter other);

        public abstract bool ValueEquals(Parameter other);

        protected void OnPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    public class Parameter<T> : Parameter where T : struct, INumber<T>, IMinMaxValue<T>
    {
        private T value;

        public Parameter(string name, string displayName) : base(name, displayName) { }

        public T Value
        {
            get => value;
            set
            {
                if (this.value == value) return;
                this.value = value;
                OnPropertyChanged(nameof(Value));
            }
        }

        public T Min { get; set; } = T.MinValue;

        public T Max { get; set; } = T.MaxValue;

        public override bool IsWithinLimits => Value >= Min && Value <= Max;

        /// <summary>Brings Value into Min..Max.</summary>
        public void Clip() => Value = T.Clamp(Value, Min, Max);

        public override void CopyFrom(Parameter other)
        {
            var source = (Parameter<T>)other;
            Min = source.Min;
            Max = source.Max;
            Value = source.Value;
            Status = source.Status;
            StatusMessage = source.StatusMessage;
        }

        public override bool ValueEquals(Parameter other) => other is Parameter<T> same && same.Value == Value;
    }

    public abstract class FeatureViewModel : INotifyPropertyChanged, ICloneable
    {
        protected FeatureViewModel(string featureId, string readableName, int featureVersion, int? featureIdExtension)
        {
            FeatureId = featureId;
            ReadableName = readableName;
            FeatureVersion = featureVersion;
            FeatureIdExtension = featureIdExtension;
        }

        /// <summary>Raised when the model changes; the flag tells whether one parameter was changed (false for a whole copy).</summary>
        public event EventHandler<bool> ViewModelChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        public string FeatureId { get; }

        public string ReadableName { get; }

        public int FeatureVersion { get; }

        public int? FeatureIdExtension { get; }

        public bool HasEnabled { get; protected set; }

        public Dictionary<string, Parameter> Parameters { get; protected set; }

        public Action<FeatureViewModel> CorrectModelDelegate { get; protected set; }

        public Action<FeatureViewModel> ValidateModelDelegate { get; protected set; }

        /// <summary>True while every parameter lies within its limits.</summary>
        public bool IsValid => Parameters.Values.All(parameter => parameter.IsWithinLimits);

        public abstract object Clone();

        /// <summary>Copies each parameter's value, limits and status from the given model.</summary>
        public virtual void Copy(FeatureViewModel model)
        {
            foreach (var entry in model.Parameters)
            {
                if (Parameters.TryGetValue(entry.Key, out var parameter))
                {
                    parameter.CopyFrom(entry.Value);
                }
            }
        }

        public abstract bool EqualsViewModelFromDevice(FeatureViewModel other, bool compareEnable, bool compareConfiguration);

        public abstract void InitializeParameterDictionary();

        /// <summary>Compares the parameters' values when compareConfiguration is set.</summary>
        protected bool EqualsWithParams(FeatureViewModel other, bool compareEnable, bool compareConfiguration)
        {
            return !compareConfiguration || Parameters.All(entry =>
                other.Parameters.TryGetValue(entry.Key, out var parameter) && entry.Value.ValueEquals(parameter));
        }

        protected void InvokeViewModelChanged(bool parameterChanged) => ViewModelChanged?.Invoke(this, parameterChanged);

        protected void OnPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
