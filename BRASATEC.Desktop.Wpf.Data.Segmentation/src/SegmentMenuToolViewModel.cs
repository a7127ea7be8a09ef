namespace BRASATEC.Desktop.Wpf.Data.Segmentation
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using BRASATEC.Analysis.Segmentation;
    using BRASATEC.Data.Abstractions;
    using BRASATEC.Data.Demographics.Abstractions;
    using BRASATEC.Desktop.Wpf.Application;

    /// <summary>
    /// Backs the segment and weighting menus of a ribbon: the categorical demographic variables
    /// with their categories as segment choices, and "None" plus the numeric variables as
    /// weighting choices, of which exactly one is checked.
    /// </summary>
    public class SegmentMenuToolViewModel : ViewModelBase
    {
        public const string NoWeighting = "None";
        private const string SegmentationAnalysisMethodKey = "SegmentationAnalysisMethod";

        private readonly IDictionary<string, string> _settings;
        private SegmentationAnalysisMethod _segmentAnalysisMethod;
        private bool _updatingWeights;

        /// <summary>
        /// Nothing is segmented and no weight is used at first; the analysis method comes from
        /// segmentAnalysisMethod.
        /// </summary>
        public SegmentMenuToolViewModel(IDemographicProvider demographics, IDictionary<string, string> settings, Func<SegmentationAnalysisMethod> segmentAnalysisMethod)
            : this(settings, demographics, new string[] { }, new string[] { }, new[] { NoWeighting }, segmentAnalysisMethod)
        {
        }

        /// <summary>
        /// A category is checked when its variable is in segmentVariables and its label in
        /// segmentCategories; the first weighting choice named in weightVariables is checked, or
        /// "None". Without segmentAnalysisMethod the method is read from the settings.
        /// </summary>
        public SegmentMenuToolViewModel(IDictionary<string, string> settings, IDemographicProvider demographics, string[] segmentVariables, string[] segmentCategories, string[] weightVariables, Func<SegmentationAnalysisMethod> segmentAnalysisMethod = null, Func<DemographicVariable, bool> isCategorical = null)
        {
            this._settings = settings;
            isCategorical ??= v => v.VariableType == VariableType.Categorical;

            if (segmentAnalysisMethod != null)
            {
                this._segmentAnalysisMethod = segmentAnalysisMethod();
            }
            else if (settings != null && settings.TryGetValue(SegmentationAnalysisMethodKey, out var method))
            {
                Enum.TryParse(method, out this._segmentAnalysisMethod);
            }

            this.WeightOptions.Add(new CheckBoxOption(NoWeighting, false));
            foreach (var variable in demographics?.DemographicVariables ?? Enumerable.Empty<DemographicVariable>())
            {
                if (variable.VariableType == VariableType.Numeric)
                {
                    this.WeightOptions.Add(new CheckBoxOption(variable.Label, false));
                }
                else if (isCategorical(variable))
                {
                    var segment = new SegmentVariableViewModel(null, variable.Label, false);
                    foreach (var category in variable.Categories ?? new DemographicVariable.Category[] { })
                    {
                        segment.SubCategories.Add(new SegmentVariableViewModel(segment, category.Label, false));
                    }

                    // Categories are checked once all are in place, so the variable's state is
                    // worked out from the whole set.
                    if (segmentVariables.Contains(variable.Label))
                    {
                        foreach (var category in segment.SubCategories.Where(c => segmentCategories.Contains(c.Name)))
                        {
                            category.IsChecked = true;
                        }
                    }

                    this.SegmentOptions.Add(segment);
                }
            }

            var weight = this.WeightOptions.FirstOrDefault(o => weightVariables.Contains(o.Label)) ?? this.WeightOptions[0];
            weight.IsChecked = true;
            foreach (var option in this.WeightOptions)
            {
                option.PropertyChanged += this.WeightOption_PropertyChanged;
            }
        }

        public ObservableCollection<SegmentVariableViewModel> SegmentOptions { get; } = new ObservableCollection<SegmentVariableViewModel>();

        public ObservableCollection<CheckBoxOption> WeightOptions { get; } = new ObservableCollection<CheckBoxOption>();

        /// <summary>
        /// A change is kept in the settings, when there are any.
        /// </summary>
        public SegmentationAnalysisMethod SegmentAnalysisMethod
        {
            get => this._segmentAnalysisMethod;
            set
            {
                this._segmentAnalysisMethod = value;
                if (this._settings != null)
                {
                    this._settings[SegmentationAnalysisMethodKey] = value.ToString();
                }
                this.RaisePropertyChanged(nameof(this.SegmentAnalysisMethod));
            }
        }

        /// <summary>
        /// The weighting choices act as radio buttons: checking one clears the others, and the
        /// checked one can't be cleared on its own.
        /// </summary>
        private void WeightOption_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (this._updatingWeights || e.PropertyName != nameof(CheckBoxOption.IsChecked))
            {
                return;
            }

            this._updatingWeights = true;
            var option = (CheckBoxOption)sender;
            if (option.IsChecked)
            {
                foreach (var other in this.WeightOptions.Where(o => o != option))
                {
                    other.IsChecked = false;
                }
            }
            else if (!this.WeightOptions.Any(o => o.IsChecked))
            {
                option.IsChecked = true;
            }
            this._updatingWeights = false;
        }
    }
}
