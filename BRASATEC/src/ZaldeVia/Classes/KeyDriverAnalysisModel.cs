/*
 * Holds the settings for a key driver analysis, either single or stacked, chiefly a map from each
 * dependent variable to its list of independent variables, plus missing-value, filter, weight,
 * segment, bootstrap and reporting options. Settings round-trip through a flat string dictionary,
 * where a version entry decides how the variable map is read back. Clone and UpdateFromClone let a
 * copy be edited and written back, and equality compares every setting along with Id, Name and
 * AnalysisType. AnalysisType picks the settings window, the summary rows and the analyzer. The
 * settings windows write their edits back into this same instance.
 */
using BRASATEC.Analysis.KeyDriver;
using BRASATEC.Analysis.Mathematics;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.LighthouseStudio.Core;
using BRASATEC.LighthouseStudio.Core.ViewModels;
using BRASATEC.LighthouseStudio.Core.WPF.Views;
using BRASATEC.Shared.Serialization.Dictionary;
using BRASATEC.Shared.SpecializedCollections;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Interfaces;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Carries no analysis logic of its own; the analyzer, the settings view models and the summary
    /// all read their values from the public properties of this instance.
    /// </summary>
    class KeyDriverAnalysisModel : IAnalysisModel, IKeyDriverAnalysisSettings, ISupportErrorQueries, ISupportSettingsUI
    {
        /// <summary>
        /// Passed on to clones, analyzers and settings view models so they all work against the
        /// same project; the summary also uses it to count filtered respondents.
        /// </summary>
        readonly ILighthouseProject _lighthouseProject;

        /// <summary>
        /// Filters, WeightVariable and SegmentVariables are left null here, so every reader of them
        /// must allow for null until a load or a settings window assigns them.
        /// </summary>
        public KeyDriverAnalysisModel (ILighthouseProject lighthouseProject)
        {
            _lighthouseProject = lighthouseProject;

            AnalysisType = AnalysisType.KeyDriverAnalysis;
            DependentToIndependentVariables = new ValueListDictionary<string, string> ();
            DependentVariableReportLabel = string.Empty;
            IndependentVariableReportLabelsList = string.Empty;
            HasMissingValue = false;
            MissingValue = string.Empty;

            RunIndividualModelsInStack = true;

            IncludeDataTabInReport = false;

            UseBootstrapSampling = false;
            // Bootstrap defaults are 300 samples, seed 1 and a 95 percent interval, and they apply
            // only while UseBootstrapSampling is true.
            BootstrapSampleCount = 300;
            BootstrapRandomSeed = 1;
            BootstrapConfidenceInterval = ConfidenceIntervalPercentage.NinetyFive;

            // This default of true is not what the loader uses when the key is absent; there
            // ReportCorrelations falls back to false.
            ReportCorrelations = true;
            ReportEigens = false;

            // Each construction makes a fresh identity, so Clone must overwrite it to keep the
            // copy equal to its source.
            Id = Guid.NewGuid ().ToString ();
        }

        #region Analysis Settings

        #region General

        /// <summary>
        /// Each key is a dependent variable and its value is the list of independent variables
        /// modelled against it; the single analysis summary shows only the first entry.
        /// </summary>
        public ValueListDictionary<string, string> DependentToIndependentVariables { get; set; }

        public string DependentVariableReportLabel { get; set; }

        /// <summary>
        /// Held as one string rather than a collection, and shown in the summary only when it is
        /// not blank.
        /// </summary>
        public string IndependentVariableReportLabelsList { get; set; }

        public bool HasMissingValue { get; set; }

        public string MissingValue { get; set; }

        /// <summary>
        /// Two null arrays count as equal in Equals, while a null array and an empty one do not.
        /// </summary>
        public string[] Filters { get; set; }

        public string WeightVariable { get; set; }

        public string[] SegmentVariables { get; set; }

        public bool RunIndividualModelsInStack { get; set; }

        #endregion

        #region Report

        public bool IncludeDataTabInReport { get; set; }

        #endregion

        #endregion

        /// <summary>
        /// The variable map is cloned, while the Filters and SegmentVariables arrays are assigned
        /// directly, so the copy and the source refer to the same arrays until one of them is
        /// reassigned.
        /// </summary>
        public KeyDriverAnalysisModel Clone ()
        {
            return new KeyDriverAnalysisModel (_lighthouseProject)
            {
                Id = Id,
                Name = Name,
                AnalysisType = AnalysisType,
                OrderIndex = OrderIndex,
                LastRun = LastRun,
                DependentToIndependentVariables = DependentToIndependentVariables.Clone (),
                DependentVariableReportLabel = DependentVariableReportLabel,
                IndependentVariableReportLabelsList = IndependentVariableReportLabelsList,
                HasMissingValue = HasMissingValue,
                MissingValue = MissingValue,
                Filters = Filters,
                WeightVariable = WeightVariable,
                SegmentVariables = SegmentVariables,
                RunIndividualModelsInStack = RunIndividualModelsInStack,
                IncludeDataTabInReport = IncludeDataTabInReport,
                UseBootstrapSampling = UseBootstrapSampling,
                BootstrapSampleCount = BootstrapSampleCount,
                BootstrapRandomSeed = BootstrapRandomSeed,
                BootstrapConfidenceInterval = BootstrapConfidenceInterval,
                ReportCorrelations = ReportCorrelations,
                ReportEigens = ReportEigens
            };
        }

        /// <summary>
        /// Both interface forms route to the typed Clone so every caller gets the same copy.
        /// </summary>
        IAnalysisModel ICloneable<IAnalysisModel>.Clone ()
        {
            return Clone ();
        }

        Object ICloneable.Clone ()
        {
            return Clone ();
        }

        /// <summary>
        /// Id is not copied, so this instance keeps its identity while taking every other setting
        /// from the edited copy; a clone of any other model type is ignored and nothing changes.
        /// </summary>
        public void UpdateFromClone (IAnalysisModel clone, bool UpdateForClone = true)
        {
            if (clone is KeyDriverAnalysisModel cloneModel)
            {
                Name = cloneModel.Name;
                AnalysisType = cloneModel.AnalysisType;
                OrderIndex = cloneModel.OrderIndex;
                LastRun = cloneModel.LastRun;
                DependentToIndependentVariables = cloneModel.DependentToIndependentVariables.Clone ();
                DependentVariableReportLabel = cloneModel.DependentVariableReportLabel;
                IndependentVariableReportLabelsList = cloneModel.IndependentVariableReportLabelsList;
                HasMissingValue = cloneModel.HasMissingValue;
                MissingValue = cloneModel.MissingValue;
                Filters = cloneModel.Filters.Copy ();
                WeightVariable = cloneModel.WeightVariable;
                SegmentVariables = cloneModel.SegmentVariables.Copy ();
                RunIndividualModelsInStack = cloneModel.RunIndividualModelsInStack;
                IncludeDataTabInReport = cloneModel.IncludeDataTabInReport;
                UseBootstrapSampling = cloneModel.UseBootstrapSampling;
                BootstrapSampleCount = cloneModel.BootstrapSampleCount;
                BootstrapRandomSeed = cloneModel.BootstrapRandomSeed;
                BootstrapConfidenceInterval = cloneModel.BootstrapConfidenceInterval;
                ReportCorrelations = cloneModel.ReportCorrelations;
                ReportEigens = cloneModel.ReportEigens;
            }
        }

        #region IEquatable

        /// <summary>
        /// Gives false for null or any other model type. Arrays match when they are the same
        /// reference or both non-null with equal elements in the same order. OrderIndex and LastRun
        /// are left out, so two models that differ only in those still compare equal.
        /// </summary>
        bool IEquatable<IAnalysisModel>.Equals (IAnalysisModel other)
        {
            var keyDriverOther = other as KeyDriverAnalysisModel;

            return keyDriverOther != null
                && DependentToIndependentVariables.Equals (keyDriverOther.DependentToIndependentVariables)
                && DependentVariableReportLabel == keyDriverOther.DependentVariableReportLabel
                && IndependentVariableReportLabelsList == keyDriverOther.IndependentVariableReportLabelsList
                && HasMissingValue == keyDriverOther.HasMissingValue
                && MissingValue == keyDriverOther.MissingValue
                && (Filters == keyDriverOther.Filters || (Filters != null && keyDriverOther.Filters != null && Filters.SequenceEqual (keyDriverOther.Filters)))
                && WeightVariable == keyDriverOther.WeightVariable
                && (SegmentVariables == keyDriverOther.SegmentVariables || (SegmentVariables != null && keyDriverOther.SegmentVariables != null && SegmentVariables.SequenceEqual (keyDriverOther.SegmentVariables)))
                && RunIndividualModelsInStack == keyDriverOther.RunIndividualModelsInStack
                && IncludeDataTabInReport == keyDriverOther.IncludeDataTabInReport

                && Id == keyDriverOther.Id
                && Name == keyDriverOther.Name
                && AnalysisType == keyDriverOther.AnalysisType

                && UseBootstrapSampling == keyDriverOther.UseBootstrapSampling
                && BootstrapSampleCount == keyDriverOther.BootstrapSampleCount
                && BootstrapRandomSeed == keyDriverOther.BootstrapRandomSeed
                && BootstrapConfidenceInterval == keyDriverOther.BootstrapConfidenceInterval
                && ReportCorrelations == keyDriverOther.ReportCorrelations
                && ReportEigens == keyDriverOther.ReportEigens;
        }

        #endregion

        #region ISerializeSettings

        /// <summary>
        /// Writes version 2 of the layout. The variable map becomes a count plus numbered key
        /// pairs, and every other setting gets one key. Id, Name, OrderIndex and LastRun are not
        /// written here.
        /// </summary>
        public IDictionary<string, string> ToSettingsDictionary (string key, params object[] dependencies)
        {
            var dictionary = new Dictionary<string, string>
            {
                [SerializationSettingHelpers.CreateKey (key, "Version")] = "2"
            };

            // Save all the dependent variables and their associated independent variables
            dictionary[SerializationSettingHelpers.CreateKey (key, "DependentVariableCount")] = SerializationSettingHelpers.Serialize (DependentToIndependentVariables.Count);
            // Numbering starts at 1 because the loader loops from 1 to the stored count. For
            // example, A→[x, y] and B→[z] produce a count of 2, then DependentVariable 1 = A with
            // IndependentVariables 1 = [x, y], and DependentVariable 2 = B with
            // IndependentVariables 2 = [z].
            int index = 1;
            foreach (var dependentIndependentPair in DependentToIndependentVariables)
            {
                dictionary[SerializationSettingHelpers.CreateKey (key, "DependentVariable", index.ToString ())] = SerializationSettingHelpers.Serialize (dependentIndependentPair.Key);
                dictionary[SerializationSettingHelpers.CreateKey (key, "IndependentVariables", index.ToString ())] = SerializationSettingHelpers.Serialize (dependentIndependentPair.Value);
                index++;
            }

            dictionary[SerializationSettingHelpers.CreateKey (key, "DependentVariableReportLabel")] = SerializationSettingHelpers.Serialize (DependentVariableReportLabel);
            dictionary[SerializationSettingHelpers.CreateKey (key, "IndependentVariableReportLabelsList")] = SerializationSettingHelpers.Serialize (IndependentVariableReportLabelsList);
            dictionary[SerializationSettingHelpers.CreateKey (key, "HasMissingValue")] = SerializationSettingHelpers.Serialize (HasMissingValue);
            dictionary[SerializationSettingHelpers.CreateKey (key, "MissingValue")] = SerializationSettingHelpers.Serialize (MissingValue);
            dictionary[SerializationSettingHelpers.CreateKey (key, "Filters")] = SerializationSettingHelpers.Serialize (Filters);
            dictionary[SerializationSettingHelpers.CreateKey (key, "WeightVariable")] = SerializationSettingHelpers.Serialize (WeightVariable);
            dictionary[SerializationSettingHelpers.CreateKey (key, "SegmentVariables")] = SerializationSettingHelpers.Serialize (SegmentVariables);
            dictionary[SerializationSettingHelpers.CreateKey (key, "RunIndividualModelsInStack")] = SerializationSettingHelpers.Serialize (RunIndividualModelsInStack);

            dictionary[SerializationSettingHelpers.CreateKey (key, "IncludeDataTabInReport")] = SerializationSettingHelpers.Serialize (IncludeDataTabInReport);

            dictionary[SerializationSettingHelpers.CreateKey (key, "UseBootstrapSampling")] = SerializationSettingHelpers.Serialize (UseBootstrapSampling);
            dictionary[SerializationSettingHelpers.CreateKey (key, "BootstrapSampleCount")] = SerializationSettingHelpers.Serialize (BootstrapSampleCount);
            dictionary[SerializationSettingHelpers.CreateKey (key, "BootstrapRandomSeed")] = SerializationSettingHelpers.Serialize (BootstrapRandomSeed);
            dictionary[SerializationSettingHelpers.CreateKey (key, "BootstrapConfidenceInterval")] = SerializationSettingHelpers.Serialize (BootstrapConfidenceInterval);
            dictionary[SerializationSettingHelpers.CreateKey (key, "ReportCorrelations")] = SerializationSettingHelpers.Serialize (ReportCorrelations);
            dictionary[SerializationSettingHelpers.CreateKey (key, "ReportEigens")] = SerializationSettingHelpers.Serialize (ReportEigens);

            return dictionary;
        }

        /// <summary>
        /// Reads back what ToSettingsDictionary writes and also accepts the older version 1 layout.
        /// Only the variable map depends on the version; the remaining settings are read the same
        /// way for both versions.
        /// </summary>
        public void LoadFromSettingsDictionary (string key, IDictionary<string, string> settings, params object[] dependencies)
        {
            string version = SerializationSettingHelpers.GetString (settings, SerializationSettingHelpers.CreateKey (key, "Version"));

            // Version 1 kept one flat list of dependents and one of independents, so every
            // dependent variable is given the same independent variables.
            if (version == "1")
            {
                var dependentVariables = SerializationSettingHelpers.GetStringCollection (settings, SerializationSettingHelpers.CreateKey (key, "DependentVariables")).ToArray ();
                var independentVariables = SerializationSettingHelpers.GetStringCollection (settings, SerializationSettingHelpers.CreateKey (key, "IndependentVariables")).ToArray ();

                DependentToIndependentVariables = new ValueListDictionary<string, string> ();
                foreach (var dependentVariable in dependentVariables)
                {
                    // Each dependent variable gets its own new list, so later editing the
                    // independents of one variable does not change the others.
                    DependentToIndependentVariables[dependentVariable] = new List<string> (independentVariables);
                }
            }
            else if (version == "2")
            {
                DependentToIndependentVariables = new ValueListDictionary<string, string> ();

                int dependentVariableCount = SerializationSettingHelpers.GetInt32 (settings, SerializationSettingHelpers.CreateKey (key, "DependentVariableCount"));
                // Reads exactly the count written on save, using the same 1-based index that
                // ToSettingsDictionary uses for its numbered keys.
                for (int i = 1; i <= dependentVariableCount; i++)
                {
                    string dependentVariable = SerializationSettingHelpers.GetString (settings, SerializationSettingHelpers.CreateKey (key, "DependentVariable", i.ToString ()));
                    var independentVariables = SerializationSettingHelpers.GetStringCollection (settings, SerializationSettingHelpers.CreateKey (key, "IndependentVariables", i.ToString ())).ToList ();

                    DependentToIndependentVariables[dependentVariable] = independentVariables;
                }
            }
            else
            {
                // The throw happens before any property is assigned, so a settings dictionary with
                // an unknown version leaves this model unchanged.
                throw new Exception ("Invalid settings version");
            }

            // Only some reads pass an explicit fallback: the two labels default to empty, the
            // confidence interval to 95 percent, and the two report flags to false.
            DependentVariableReportLabel = SerializationSettingHelpers.GetString (settings, SerializationSettingHelpers.CreateKey (key, "DependentVariableReportLabel"), string.Empty);
            IndependentVariableReportLabelsList = SerializationSettingHelpers.GetString (settings, SerializationSettingHelpers.CreateKey (key, "IndependentVariableReportLabelsList"), string.Empty);
            HasMissingValue = SerializationSettingHelpers.GetBoolean (settings, SerializationSettingHelpers.CreateKey (key, "HasMissingValue"));
            MissingValue = SerializationSettingHelpers.GetString (settings, SerializationSettingHelpers.CreateKey (key, "MissingValue"));
            Filters = SerializationSettingHelpers.GetStringCollection (settings, SerializationSettingHelpers.CreateKey (key, "Filters")).ToArray ();
            WeightVariable = SerializationSettingHelpers.GetString (settings, SerializationSettingHelpers.CreateKey (key, "WeightVariable"));
            SegmentVariables = SerializationSettingHelpers.GetStringCollection (settings, SerializationSettingHelpers.CreateKey (key, "SegmentVariables")).ToArray ();
            RunIndividualModelsInStack = SerializationSettingHelpers.GetBoolean (settings, SerializationSettingHelpers.CreateKey (key, "RunIndividualModelsInStack"));

            IncludeDataTabInReport = SerializationSettingHelpers.GetBoolean (settings, SerializationSettingHelpers.CreateKey (key, "IncludeDataTabInReport"));

            UseBootstrapSampling = SerializationSettingHelpers.GetBoolean (settings, SerializationSettingHelpers.CreateKey (key, "UseBootstrapSampling"));
            BootstrapSampleCount = SerializationSettingHelpers.GetInt32 (settings, SerializationSettingHelpers.CreateKey (key, "BootstrapSampleCount"));
            BootstrapRandomSeed = SerializationSettingHelpers.GetInt32 (settings, SerializationSettingHelpers.CreateKey (key, "BootstrapRandomSeed"));
            BootstrapConfidenceInterval = SerializationSettingHelpers.Get<ConfidenceIntervalPercentage> (settings, SerializationSettingHelpers.CreateKey (key, "BootstrapConfidenceInterval"), ConfidenceIntervalPercentage.NinetyFive);
            // A dictionary without this key loads false, even though a newly constructed model
            // starts with true.
            ReportCorrelations = SerializationSettingHelpers.GetBoolean (settings, SerializationSettingHelpers.CreateKey (key, "ReportCorrelations"), false);
            ReportEigens = SerializationSettingHelpers.GetBoolean (settings, SerializationSettingHelpers.CreateKey (key, "ReportEigens"), false);
        }

        #endregion

        #region ISupportErrorQueries

        /// <summary>
        /// Runs as an iterator, so no check happens until the results are enumerated. An empty map
        /// yields one failure; after that, each pair with a null or empty independent list yields
        /// one failure that names its dependent variable.
        /// </summary>
        public IEnumerable<ErrorQueryResult> QueryErrors (IDictionary<string, object> unused = null)
        {
            if (DependentToIndependentVariables == null || DependentToIndependentVariables.Count == 0)
            {
                yield return new ErrorQueryResult (ErrorQueryResultType.ValidationFailure, $"No dependent variables have been specified.");
            }

            foreach (var pair in DependentToIndependentVariables)
            {
                if (pair.Value == null || pair.Value.Count == 0)
                {
                    yield return new ErrorQueryResult (ErrorQueryResultType.ValidationFailure, $"No independent variables have been specified for '{pair.Key}'.");
                }
            }
        }

        #endregion

        #region ISupportSettingsUI

        /// <summary>
        /// Compared in Equals, copied by Clone and kept by UpdateFromClone, but not written by
        /// ToSettingsDictionary.
        /// </summary>
        public string Id { get; set; }

        public string Name { get; set; }

        public AnalysisType AnalysisType { get; set; }

        /// <summary>
        /// Not part of equality, so reordering analyses does not by itself make two models unequal.
        /// </summary>
        public int OrderIndex { get; set; }

        public DateTime? LastRun { get; set; }

        /// <summary>
        /// Builds label/text rows for display in insertion order. The rows depend on AnalysisType:
        /// a single analysis shows one dependent variable, a stacked one shows one row per variable
        /// set, and any other type shows no variable rows. The respondent records are loaded again
        /// on every call.
        /// </summary>
        public IDictionary<string, string> GetSettingsSummary ()
        {
            // Counts respondents who pass Filters by loading records through the project. Any
            // exception has its message traced and becomes a text result, so a bad filter does not
            // stop the rest of the summary from being built.
            string GetRespondentCountMatchingFilter ()
            {
                try
                {
                    RespondentRecordList respondents = new RespondentRecordList (_lighthouseProject);
                    respondents.Load (RespondentNumberingMethod.Internal, "sys_RespNum", Filters, null, null);
                    return respondents.Count.ToString ();
                }
                catch (Exception ex)
                {
                    // N.B. typically this would be a 'bad' formula or variable
                    Trace.WriteLine (ex.Message);
                    return "N/A (Filter errors)";
                }
            }

            var settingsDictionary = new Dictionary<string, string> ();

            if (AnalysisType == AnalysisType.KeyDriverAnalysis)
            {
                // On an empty map this returns the default pair, whose key and value are null, so
                // the rows below show "Not selected" and "None selected".
                var first = DependentToIndependentVariables.FirstOrDefault ();
                settingsDictionary["Dependent variable"] = string.IsNullOrEmpty (first.Key) ? "Not selected" : first.Key;
                // The null-conditional gives a nullable bool, and comparing it with true treats a
                // null list the same as an empty one.
                settingsDictionary["Independent variables"] = first.Value?.Any () == true ? string.Join (", ", first.Value) : "None selected";
            }
            else if (AnalysisType == AnalysisType.StackedKeyDriverAnalysis)
            {
                int index = 1;
                foreach (var kdpair in DependentToIndependentVariables)
                {
                    var dep = string.IsNullOrEmpty (kdpair.Key) ? "Not selected" : kdpair.Key;
                    var ind = kdpair.Value?.Any () == true ? string.Join (", ", kdpair.Value) : "None selected";
                    // For example, the second pair Sat→[Price, Speed] gives the row "Variable Set
                    // 2" = "DV: Sat (Price, Speed)".
                    settingsDictionary[string.Format ("Variable Set {0}", index)] = "DV: " + dep + " (" + ind + ")";
                    index++;
                }
            }

            if (!string.IsNullOrWhiteSpace (DependentVariableReportLabel))
            {
                settingsDictionary["Dependent variable label"] = DependentVariableReportLabel;
            }

            if (!string.IsNullOrWhiteSpace (IndependentVariableReportLabelsList))
            {
                settingsDictionary["Independent variable labels list"] = IndependentVariableReportLabelsList;
            }

            if (HasMissingValue)
            {
                // Shown only when the missing-value option is on; a blank or whitespace value is
                // displayed as "(blank)" so the row never looks empty.
                settingsDictionary["Missing value"] = string.IsNullOrWhiteSpace (MissingValue) ? "(blank)" : MissingValue;
            }

            settingsDictionary["Filtered respondent count"] = GetRespondentCountMatchingFilter ();

            if (!string.IsNullOrEmpty (WeightVariable))
            {
                settingsDictionary["Weighting variable"] = WeightVariable;
            }

            if (SegmentVariables?.Any () == true)
            {
                settingsDictionary["Segment variables"] = string.Join (", ", SegmentVariables);
            }

            if (AnalysisType == AnalysisType.StackedKeyDriverAnalysis)
            {
                // The invariant culture keeps the text as "True" or "False" whatever the user's
                // locale.
                settingsDictionary["Run individual models in stack"] = RunIndividualModelsInStack.ToString (CultureInfo.InvariantCulture);
            }

            settingsDictionary["Using bootstrap sampling"] = UseBootstrapSampling.ToString (CultureInfo.InvariantCulture);
            // The sample count, seed and interval rows appear only while bootstrap sampling is on.
            if (UseBootstrapSampling)
            {
                settingsDictionary["Bootstrap sample count"] = BootstrapSampleCount.ToString ();
                settingsDictionary["Bootstrap randoms seed"] = BootstrapRandomSeed.ToString ();
                settingsDictionary["Bootstrap confidence interval"] = BootstrapConfidenceInterval.ToDescription ();
            }

            settingsDictionary["Report correlations"] = ReportCorrelations.ToString (CultureInfo.InvariantCulture);
            settingsDictionary["Report eigenvalues"] = ReportEigens.ToString (CultureInfo.InvariantCulture);

            return settingsDictionary;
        }

        /// <summary>
        /// Both supported types build the same analyzer class with this model as its settings, so
        /// the single/stacked difference is carried by AnalysisType itself; any other type throws
        /// NotSupportedException.
        /// </summary>
        public IAnalyzer CreateAnalyzer ()
        {
            switch (AnalysisType)
            {
                case AnalysisType.KeyDriverAnalysis:
                    return new KeyDriverAnalyzer (_lighthouseProject, this);
                case AnalysisType.StackedKeyDriverAnalysis:
                    return new KeyDriverAnalyzer (_lighthouseProject, this);
                default:
                    throw new NotSupportedException ();
            }
        }

        public int MaxDegreeOfParallelism => -1;

        public bool UseBootstrapSampling { get; set; }

        public int BootstrapSampleCount { get; set; }

        public int BootstrapRandomSeed { get; set; }

        public ConfidenceIntervalPercentage BootstrapConfidenceInterval { get; set; }

        public bool ReportCorrelations { get; set; }

        public bool ReportEigens { get; set; }

        /// <summary>
        /// Returns DeleteResults only when the dialog is accepted, its view model is dirty, and
        /// either no report exists yet or the user confirms the warning. In every other case it
        /// returns NothingChanged and this model is not touched, because SaveToAnalysisModel is
        /// never called.
        /// </summary>
        public AnalysisSettingsSaveAction ShowSettingsWindow (bool alreadyHasReport)
        {
            AnalysisSettingsSaveAction ShowKeyDriverAnalysisSettingsWindow ()
            {
                // The view model is built from this instance and holds the edits until
                // SaveToAnalysisModel copies them back.
                var viewModel = new KeyDriverAnalysisWindowViewModel (this, _lighthouseProject);
                var window = new KeyDriverAnalysisSettingsWindow () { DataContext = viewModel };

                bool? dialogResult = LighthouseApplicationSingleton.Instance.DialogService.Show (window, true);
                if (dialogResult == true)
                {
                    if (viewModel.IsDirty)
                    {
                        const string callout = "Some settings have changed, and the existing results will be removed. Continue?";

                        // Short-circuit evaluation means the warning prompt is shown only when
                        // results already exist; with no report the change is accepted without
                        // asking.
                        var result = !alreadyHasReport || LighthouseApplicationSingleton.Instance.DialogService.Present (callout, "Settings Changed", UserInteractionOption.YesNo, UserInteractionIcon.Warning) == UserInteractionResult.Yes;
                        if (result == true)
                        {
                            viewModel.SaveToAnalysisModel (this);
                            return AnalysisSettingsSaveAction.DeleteResults;
                        }
                    }
                }

                return AnalysisSettingsSaveAction.NothingChanged;
            }

            // Follows the same accept, dirty-check and confirm flow, using the stacked view model
            // and window instead.
            AnalysisSettingsSaveAction ShowStackedKeyDriverAnalysisSettingsWindow ()
            {
                var viewModel = new StackedKeyDriverAnalysisWindowViewModel (this, _lighthouseProject);
                var window = new StackedKeyDriverAnalysisSettingsWindow () { DataContext = viewModel };

                bool? dialogResult = LighthouseApplicationSingleton.Instance.DialogService.Show (window, true);
                if (dialogResult == true)
                {
                    if (viewModel.IsDirty)
                    {
                        const string callout = "Some settings have changed, and the existing results will be removed. Continue?";

                        var result = !alreadyHasReport || LighthouseApplicationSingleton.Instance.DialogService.Present (callout, "Settings Changed", UserInteractionOption.YesNo, UserInteractionIcon.Warning) == UserInteractionResult.Yes;
                        if (result == true)
                        {
                            viewModel.SaveToAnalysisModel (this);
                            return AnalysisSettingsSaveAction.DeleteResults;
                        }
                    }
                }

                return AnalysisSettingsSaveAction.NothingChanged;
            }

            // Any type other than KeyDriverAnalysis, including values CreateAnalyzer would reject,
            // opens the stacked settings window.
            switch (this.AnalysisType)
            {
                case AnalysisType.KeyDriverAnalysis: return ShowKeyDriverAnalysisSettingsWindow ();
                default: return ShowStackedKeyDriverAnalysisSettingsWindow ();
            }
        }

        #endregion
    }
}
