/*
 * Holds the analysis settings of one MaxDiff exercise, identified by an exercise id, and supplies
 * them to the summary screens, the study file and change detection. Several members look up the
 * exercise, its set count or its list through listeners fetched from the event manager by name.
 * Values such as SetsIncluded and ResponsesToInclude therefore depend on _exerciseId being set
 * first. Summary methods turn the settings into label/value rows for each analysis type. Save and
 * the version-specific readers write and read the fields line by line in one fixed order. Clone,
 * Equals and IsDirty let an edited copy be compared with the settings of a stored run.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BRASATEC.Analysis.Build.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Data.XmlSerializers.Core;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Cbc.Logit.Project;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Licensing.Abstractions;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.LighthouseStudio.BinaryFormatter;
using BRASATEC.LighthouseStudio.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Models;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.ViewModels;
using DataManager = BRASATEC.ZaldeVia.Data.DataManager;
using ICloneable = BRASATEC.Extensions.Core.ICloneable<BRASATEC.ZaldeVia.Classes.MaxDiffExerciseAna>;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Implements the exercise analysis base for the MXD type, plus a typed Clone through the
    /// aliased ICloneable, which the untyped Clone forwards to.
    /// </summary>
    public class MaxDiffExerciseAna : ExerciseAnaBase, ICloneable
    {
        /// <summary>
        /// Format version that Save writes first; Load reads older numbers through the matching
        /// legacy reader, and only this value skips the conversion prompt.
        /// </summary>
        private const int CurrentVersion = 5;

        /// <summary>
        /// Backing id of the exercise these settings belong to; the manager lookups in
        /// SetsIncluded, ResponsesToInclude, IsConstructedList and GetAttributeModel all use it.
        /// </summary>
        private int _exerciseId;

        public override int ExerciseId
        {
            get { return _exerciseId; }
            set { _exerciseId = value; }
        }

        public override ExerciseType ExerciseType
        {
            get { return ExerciseType.MXD; }
        }

        public override string RespondentNumbering
        {
            // Combines RespNumbering and RespNumVar through the shared helper into a respondent
            // numbering column name.
            get { return RespondentNumberingHelpers.EnumToRespondentNumberingColumnName(RespNumbering, RespNumVar); }
        }

        /// <summary>
        /// Numbering choice, stored in the study file as its integer value.
        /// </summary>
        public ERespondentNumbering.Enum RespNumbering { get; set; }
        public string RespNumVar { get; set; }

        /// <summary>
        /// Filter expressions applied to respondents; RespondentCountMatchingFilter passes them to
        /// the data view, and the exercise summary joins them with commas.
        /// </summary>
        public List<string> RespFilter { get; set; }
        /// <summary>
        /// Name of the weighting variable; an empty string hides the weighting row in the
        /// summaries.
        /// </summary>
        public string WeightField { get; set; }
        /// <summary>
        /// Zero-based indices of excluded sets, expected in ascending order; an empty list means
        /// every set is included. This list, not SetsIncluded, is what Save writes and the exercise
        /// summary shows.
        /// </summary>
        private List<int> _setsNotIncluded;

        /// <summary>
        /// Exposes the complement of _setsNotIncluded over 0..numSets-1, where numSets comes from
        /// the MaxDiff manager for the current exercise id.
        /// </summary>
        public List<int> SetsIncluded
        {
            get
            {
                // The manager is fetched by listener name and cast, and the set count is read from
                // it on every get, so the result follows the exercise's current design.
                IMaxDiffManager iMaxDiffManager = (IMaxDiffManager)EventManager.GetListener("MaxDiffManager");
                var numSets = iMaxDiffManager.GetNumSetsById(_exerciseId);
                var retVal = new List<int>();

                // With no exclusions, every index from 0 to numSets-1 is returned; a set count of
                // 0 gives an empty list.
                if (_setsNotIncluded.Count == 0)
                {
                    for (int i = 0; i <= numSets - 1; i++)
                    {
                        retVal.Add(i);
                    }
                }
                else
                {
                    // Walks both sequences together, with j pointing at the next excluded index;
                    // this relies on _setsNotIncluded being sorted ascending.
                    var j = 0;
                    for (int i = 0; i <= numSets - 1; i++)
                    {
                        // Example: numSets 5 and exclusions [1, 3]. At i=1 there is a match and j
                        // moves to 1; at i=3 there is a match and j stays on the last slot. The
                        // result is [0, 2, 4].
                        if (_setsNotIncluded[j] == i)
                        {
                            // j never moves past the last exclusion, so every index after it
                            // compares unequal and is added.
                            if (j < _setsNotIncluded.Count - 1)
                            {
                                j += 1;
                            }
                        }
                        else
                        {
                            retVal.Add(i);
                        }
                    }
                }

                return retVal;
            }
            // Stores the complement of the given included list, so the getter and setter use the
            // same set count from the manager.
            set
            {
                IMaxDiffManager iMaxDiffManager = (IMaxDiffManager)EventManager.GetListener("MaxDiffManager");
                var numSets = iMaxDiffManager.GetNumSetsById(_exerciseId);
                _setsNotIncluded = new List<int>();

                // An empty included list means no set is used, so every index is recorded as
                // excluded; the getter then returns an empty list again, which keeps a get/set
                // round trip stable.
                if (value.Count == 0)
                {
                    for (int i = 0; i <= numSets - 1; i++)
                    {
                        _setsNotIncluded.Add(i);
                    }
                }
                else
                {
                    // Uses the same merge walk as the getter and expects value sorted ascending;
                    // for example, numSets 4 and value [0, 2] store the exclusions [1, 3].
                    var j = 0;
                    for (int i = 0; i <= numSets - 1; i++)
                    {
                        if (value[j] == i)
                        {
                            if (j < value.Count - 1)
                            {
                                j += 1;
                            }
                        }
                        else
                        {
                            _setsNotIncluded.Add(i);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Stored choice that Save writes and Clone copies; the public getter may report something
        /// else.
        /// </summary>
        private EMaxdiffResponses.Enum _responsesToInclude;
        public EMaxdiffResponses.Enum ResponsesToInclude
        {
            get
            {
                // UNDEFINED is returned only when the exercise exists with a response type that
                // the switch does not cover.
                var retVal = EMaxdiffResponses.Enum.UNDEFINED;
                var exercise = ((IMaxDiffManager)this.EventManager.GetListener("MaxDiffManager")).ExerciseById(_exerciseId);
                // If no exercise is found for the id, the stored value is returned unchanged.
                if (exercise == null)
                {
                    retVal = _responsesToInclude;
                }
                else
                {
                    // A best-only exercise forces BEST_ONLY whatever was stored, while a
                    // best-and-worst exercise returns the stored choice.
                    switch (exercise.MaxDiffResponseType)
                    {
                        case global::BRASATEC.Data.MaxDiff.Abstractions.MaxDiffIncludedResponses.BestOnly:
                            retVal = EMaxdiffResponses.Enum.BEST_ONLY;
                            break;
                        case global::BRASATEC.Data.MaxDiff.Abstractions.MaxDiffIncludedResponses.BestAndWorst:
                            retVal = _responsesToInclude;
                            break;
                    }
                }
                return retVal;
            }
            set { _responsesToInclude = value; }
        }

        /// <summary>
        /// Both anchored-scaling flags appear in GetAnchoredScalingSettingsSummary only when true.
        /// </summary>
        public bool UseIndirectInAnalysis { get; set; }
        public bool UseDirectLogicInAnalysis { get; set; }
        /// <summary>
        /// Direct scaling expressions, saved as a line list and compared in order.
        /// </summary>
        public List<string> DirectLogic { get; set; }
        /// <summary>
        /// Missing item treatment; summaries show its global reason only for constructed lists.
        /// </summary>
        public MaxDiffMissingItemSettings MissingItemSettings { get; set; }

        //"Settings" data
        public MaxDiffScoresSettings ScoresSettings { get; set; }
        /// <summary>
        /// HB settings created for the MAXDIFF_HB type; the constructor replaces two of their
        /// defaults, and the HB summary and file output check read from them.
        /// </summary>
        public CHbSettings HBSettings { get; set; }

        public bool ShowAdvanced { get; set; }

        /// <summary>
        /// Latent Class settings, which also hold the file output choices for that type.
        /// </summary>
        public CLClassSettings LatentClassSettings { get; set; }

        /// <summary>
        /// Logit settings are saved and compared as XML text rather than through their own Save or
        /// Equals.
        /// </summary>
        public LogitProjectSettings LogitSettings { get; set; }

        /// <summary>
        /// Saved and compared, but not listed in any summary row.
        /// </summary>
        public bool ShowCovarianceMatrix { get; set; }
        /// <summary>
        /// Only the Logit summary reads this flag, listing it as Yes when set.
        /// </summary>
        public bool RecreateOnTheFly { get; set; }

        /// <summary>
        /// Gives every member a usable default, so a new instance, or one loaded from an older
        /// layout that stops early, has no null lists or settings objects.
        /// </summary>
        public MaxDiffExerciseAna(IDialogService dialogService, ILicenseManager licenseManager, IEventManager eventManager, DataManager dataManager) : base(dialogService, licenseManager, eventManager, dataManager)
        {
            _exerciseId = 0;
            RespFilter = new List<string>();
            RespNumbering = ERespondentNumbering.Enum.INTERNAL;
            RespNumVar = "";
            ShowAdvanced = false;
            // Default stored choice; ResponsesToInclude can still report BEST_ONLY for a best-only
            // exercise.
            _responsesToInclude = EMaxdiffResponses.Enum.BEST_AND_WORST;
            _setsNotIncluded = new List<int>();

            MissingItemSettings = new MaxDiffMissingItemSettings();

            ScoresSettings = new MaxDiffScoresSettings();

            HBSettings = new CHbSettings(EAnalysisSettings.Enum.MAXDIFF_HB);
            // Burn-in is set to 20000 and the random seed to 1, keeping the Min and Max of the
            // existing settings, so the allowed ranges stay those of the MAXDIFF_HB defaults.
            HBSettings.NumBurnInIterations = new IntegerSetting(20000, HBSettings.NumBurnInIterations.Min, HBSettings.NumBurnInIterations.Max);
            HBSettings.RandomSeed = new IntegerSetting(1, HBSettings.RandomSeed.Min, HBSettings.RandomSeed.Max);

            LogitSettings = new LogitProjectSettings();

            LatentClassSettings = new CLClassSettings();

            UseDirectLogicInAnalysis = false;
            UseIndirectInAnalysis = false;
            DirectLogic = new List<string>();
            WeightField = "";

            ShowCovarianceMatrix = false;
            RecreateOnTheFly = false;

            // Output option collections start empty, which WritesAnyOutputFiles reads as no Counts
            // or Logit files requested.
            SelectedLogitFileWriteMiscOptions = new ObservableCollection<MiscFileOptions>();
            SelectedLogitFileWriteReportOptions = new ObservableCollection<ReportFileOptions>();
            SelectedLogitFileWriteUtilityOptions = new ObservableCollection<UtilityFileOptions>();

            SelectedCountsMiscFileOptions = new ObservableCollection<MiscFileOptions>();
            SelectedCountsReportFileOptions = new ObservableCollection<ReportFileOptions>();
            SelectedCountsUtilityFileOptions = new ObservableCollection<UtilityFileOptions>();
        }

        public override string RespondentCountMatchingFilter
        {
            get
            {
                string retVal;
                // Counts the respondents that pass RespFilter under the chosen numbering and
                // returns the count as text.
                var view = new RespondentsDataView(LicenseManager)
                {
                    Numbering = RespNumbering,
                    NumberingField = RespNumVar
                };
                // Any exception while applying the filter becomes a fixed message instead of
                // propagating, so summary screens still get a value.
                try
                {
                    view.SetView(RespFilter, DataManager, DialogService, SampleChecker.IsSampleMaxDiffStudy(LicenseManager, DialogService, DataManager, true));
                    retVal = view.Count.ToString();
                }
                catch
                {
                    retVal = "N/A (Filter errors)";
                }
                return retVal;
            }
        }

        /// <summary>
        /// Counts and Logit file output choices are kept on this class, while HB and Latent Class
        /// keep theirs inside their settings objects; WritesAnyOutputFiles reads each from the
        /// matching place.
        /// </summary>
        public ObservableCollection<ReportFileOptions> SelectedCountsReportFileOptions { get; set; }
        public ObservableCollection<UtilityFileOptions> SelectedCountsUtilityFileOptions { get; set; }
        public ObservableCollection<MiscFileOptions> SelectedCountsMiscFileOptions { get; set; }
        public ObservableCollection<ReportFileOptions> SelectedLogitFileWriteReportOptions { get; set; }
        public ObservableCollection<UtilityFileOptions> SelectedLogitFileWriteUtilityOptions { get; set; }
        public ObservableCollection<MiscFileOptions> SelectedLogitFileWriteMiscOptions { get; set; }

        /// <summary>
        /// Maps display names to the four analysis types this exercise offers. The type-specific
        /// summary, GeneratesUtilities and WritesAnyOutputFiles accept these four and throw for any
        /// other value.
        /// </summary>
        public override List<KeyValuePair<string, AnalysisSettingsEnum>> GetAnalysisOptions()
        {
            return new List<KeyValuePair<string, AnalysisSettingsEnum>>
            {
                new KeyValuePair<string, AnalysisSettingsEnum>("Counts", AnalysisSettingsEnum.MAXDIFF_COUNTS),
                new KeyValuePair<string, AnalysisSettingsEnum>("HB", AnalysisSettingsEnum.MAXDIFF_HB),
                new KeyValuePair<string, AnalysisSettingsEnum>("Logit", AnalysisSettingsEnum.MAXDIFF_LOGIT),
                new KeyValuePair<string, AnalysisSettingsEnum>("Latent Class", AnalysisSettingsEnum.MAXDIFF_LATENTCLASS)
            };
        }

        /// <summary>
        /// Builds the rows that describe the settings of one analysis type; the row order depends
        /// on the case taken.
        /// </summary>
        public override ObservableCollection<BasicSettingViewModel> GetTypeSpecificSettingsSummary(AnalysisSettingsEnum selectedAnalysisType)
        {
            var retVal = new ObservableCollection<BasicSettingViewModel>();
            // The weighting row is prepared for every type except HB; for Counts it is the only
            // row that can be returned.
            if (selectedAnalysisType != AnalysisSettingsEnum.MAXDIFF_HB && !String.IsNullOrEmpty(WeightField))
            {
                retVal.Add(new BasicSettingViewModel { Label = "Respondent weighting", Value = WeightField });
            }

            switch (selectedAnalysisType)
            {
                case AnalysisSettingsEnum.MAXDIFF_HB:
                    {
                        // HB starts from the scores settings summary in place of the collection
                        // built above.
                        retVal = this.ScoresSettings.GetAnalysisSettingsSummary();

                        // The custom prior covariance row appears only when the setting differs
                        // from its default.
                        if (this.HBSettings.UseCustomPriorCovarianceMatrix.Value != this.HBSettings.UseCustomPriorCovarianceMatrix.Default)
                        {
                            retVal.Add(new BasicSettingViewModel
                            {
                                Label = "Use custom prior covariance matrix",
                                Value = HBSettings.UseCustomPriorCovarianceMatrix.Value.ToString()
                            });
                        }

                        // BestOnly and BestAndWorst get their own labels, and any other value
                        // shows as Worst only; Logit and Latent Class repeat the same mapping.
                        CbcBestWorstBuildOptions hbResps = HBSettings.BestWorstTaskType;
                        retVal.Add(new BasicSettingViewModel
                        {
                            Label = "Responses to include",
                            Value = hbResps == CbcBestWorstBuildOptions.BestOnly ? "Best only" : (hbResps == CbcBestWorstBuildOptions.BestAndWorst ? "Best and Worst" : "Worst only")
                        });

                        foreach (var line in GetAnchoredScalingSettingsSummary())
                        {
                            retVal.Add(line);
                        }

                        // The missing item row is added only when the exercise's list is of the
                        // constructed type.
                        if (IsConstructedList())
                        {
                            retVal.Add(GetMissingItemSettingsSettingsSummary());
                        }
                    }
                    break;
                case AnalysisSettingsEnum.MAXDIFF_LOGIT:
                    {
                        // Logit row order: weighting, constraint count, responses to include, the
                        // solver rows from retVal2, then anchored scaling and missing items.
                        if (this.ScoresSettings.Constraints.Count > 0)
                        {
                            retVal.Add(new BasicSettingViewModel { Label = "Number of Constraints", Value = ScoresSettings.Constraints.Count.ToString() });
                        }

                        // Leave as a separate var just to make it easier to concatenate, if needed, later
                        var retVal2 = new ObservableCollection<BasicSettingViewModel>();
                        // Step size and convergence limit are listed only when they differ from
                        // their defaults, while maximum iterations is listed every time.
                        if (this.LogitSettings.StepValue != LogitSettings.StepValueDefaults.Value)
                        {
                            retVal2.Add(new BasicSettingViewModel { Label = "Step size", Value = LogitSettings.StepValue.ToString() });
                        }

                        retVal2.Add(new BasicSettingViewModel { Label = "Maximum iterations", Value = LogitSettings.MaxIterations.ToString() });
                        if (this.LogitSettings.ConvergenceLimit != LogitSettings.ConvergenceLimitDefaults.Value)
                        {
                            retVal2.Add(new BasicSettingViewModel { Label = "Convergence limit", Value = LogitSettings.ConvergenceLimit.ToString() });
                        }
                        CbcBestWorstBuildOptions resps = LogitSettings.BestWorstTaskType;
                        // This row goes into retVal directly, so it comes before the solver rows
                        // appended from retVal2 below.
                        retVal.Add(new BasicSettingViewModel
                        {
                            Label = "Responses to include",
                            Value = resps == CbcBestWorstBuildOptions.BestOnly ? "Best only" : (resps == CbcBestWorstBuildOptions.BestAndWorst ? "Best and Worst" : "Worst only")
                        });

                        if (RecreateOnTheFly)
                        {
                            retVal2.Add(new BasicSettingViewModel
                            {
                                Label = "Recreate on-the-fly scores",
                                Value = "Yes"
                            });
                        }

                        foreach (var line in retVal2)
                        {
                            retVal.Add(line);
                        }

                        // retVal2 is reused for the anchored scaling rows after its solver rows
                        // have been copied.
                        retVal2 = GetAnchoredScalingSettingsSummary();

                        foreach (var line in retVal2)
                        {
                            retVal.Add(line);
                        }

                        if (IsConstructedList())
                        {
                            retVal.Add(GetMissingItemSettingsSettingsSummary());
                        }
                    }
                    break;

                case AnalysisSettingsEnum.MAXDIFF_LATENTCLASS:
                    {
                        // Latent Class starts a fresh collection, so the weighting row prepared
                        // above is not part of its result.
                        retVal = new ObservableCollection<BasicSettingViewModel>();
                        if (this.ScoresSettings.Constraints.Count > 0)
                        {
                            retVal.Add(new BasicSettingViewModel {Label = "Number of Constraints", Value = ScoresSettings.Constraints.Count.ToString()});
                        }

                        // Rows from the Latent Class settings are copied in after the constraint
                        // count and before anchored scaling.
                        foreach (var line in new ObservableCollection<BasicSettingViewModel>(LatentClassSettings.GetAnalysisSettingsSummary(true)))
                        {
                            retVal.Add(line);
                        }

                        foreach (var line in GetAnchoredScalingSettingsSummary())
                        {
                            retVal.Add(line);
                        }

                        CbcBestWorstBuildOptions resps = LatentClassSettings.BestWorstTaskType;
                        retVal.Add(new BasicSettingViewModel
                        {
                            Label = "Responses to include",
                            Value = resps == CbcBestWorstBuildOptions.BestOnly ? "Best only" : (resps == CbcBestWorstBuildOptions.BestAndWorst ? "Best and Worst" : "Worst only")
                        });

                        if (IsConstructedList())
                        {
                            retVal.Add(GetMissingItemSettingsSettingsSummary());
                        }
                    }
                    break;

                case AnalysisSettingsEnum.MAXDIFF_COUNTS:
                    // - There aren't any settings - just the respondent weight if it exists
                    // - Do nothing...
                    break;
                default:
                    throw new ArgumentOutOfRangeException("Invalid analysis type");
            }

            return retVal;
        }

        /// <summary>
        /// Looks up the exercise by id and then its list by name, and reports whether that list is
        /// of the constructed type.
        /// </summary>
        private bool IsConstructedList()
        {
            var iListManager = (IListManager)this.EventManager.GetListener("ListManager");
            var exercise = ((IMaxDiffManager)this.EventManager.GetListener("MaxDiffManager")).ExerciseById(_exerciseId);

            return iListManager.GetListByName(exercise.ListName).ListType.Equals(EListType.Enum.CONSTRUCTED);
        }

        private BasicSettingViewModel GetMissingItemSettingsSettingsSummary()
        {
            // Single row showing the global missing item reason as the enum's description text.
            return new BasicSettingViewModel { Label = "Missing Item Treatment", Value = MissingItemSettings.GlobalMissingReason.ToDescription() };
        }

        /// <summary>
        /// Adds a row only for flags that are set, so every row present reads Yes.
        /// </summary>
        private ObservableCollection<BasicSettingViewModel> GetAnchoredScalingSettingsSummary()
        {
            var retVal = new ObservableCollection<BasicSettingViewModel>();
            if (UseIndirectInAnalysis)
            {
                retVal.Add(new BasicSettingViewModel
                {
                    Label = "Use Dual Response Indirect answers in analysis",
                    Value = UseIndirectInAnalysis == true ? "Yes" : "No"
                });
            }
            if (UseDirectLogicInAnalysis)
            {
                retVal.Add(new BasicSettingViewModel
                {
                    Label = "Use direct scaling in analysis",
                    Value = UseDirectLogicInAnalysis == true ? "Yes" : "No"
                });
            }
            return retVal;
        }

        /// <summary>
        /// Builds the general rows shared by all analysis types: exercise name, the given filtered
        /// count and numbering, plus filter and excluded-set rows when present.
        /// </summary>
        public override ObservableCollection<BasicSettingViewModel> GetExerciseSettingsSummary(string respondentCountMatchingFilter)
        {
            string respNumbering = RespNumVar;
            // Sequential and internal numbering show fixed system column names; any other choice
            // shows RespNumVar as entered.
            if (RespNumbering == ERespondentNumbering.Enum.SEQUENTIAL)
            {
                respNumbering = "sys_SequentialRespNum";
            }
            else if (RespNumbering == ERespondentNumbering.Enum.INTERNAL)
            {
                respNumbering = "sys_RespNum";
            }

            // The exercise name comes from the study's MaxDiff manager through
            // GlobalVariablesSingleton, not from the event manager listener used elsewhere.
            var retVal = new ObservableCollection<BasicSettingViewModel>
            {
                new BasicSettingViewModel { Label = "Exercise name", Value = GlobalVariablesSingleton.Study.MaxDiffManager.ExerciseById(ExerciseId).Name },
                new BasicSettingViewModel { Label = "Filtered respondent count", Value = respondentCountMatchingFilter },
                new BasicSettingViewModel { Label = "Respondent numbering", Value = respNumbering }
            };

            // The filter row appears only when at least one expression exists.
            if (RespFilter.Count > 0)
            {
                retVal.Add(new BasicSettingViewModel { Label = "Respondent filter", Value = string.Join(", ", RespFilter) });
            }

            if (_setsNotIncluded.Count > 0)
            {
                // Excluded sets are shown one-based, so the stored exclusions [0, 2] read as "1,
                // 3".
                retVal.Add(new BasicSettingViewModel { Label = "Sets excluded", Value = string.Join(", ", _setsNotIncluded.Select(v => v + 1)) });
            }

            return retVal;
        }

        /// <summary>
        /// Counts produces no utilities; Logit, HB and Latent Class do; any other value throws.
        /// </summary>
        public override bool GeneratesUtilities(AnalysisSettingsEnum selectedAnalysisType)
        {
            bool retVal = false;
            switch (selectedAnalysisType)
            {
                case AnalysisSettingsEnum.MAXDIFF_COUNTS:
                    break;
                case AnalysisSettingsEnum.MAXDIFF_LOGIT:
                case AnalysisSettingsEnum.MAXDIFF_HB:
                case AnalysisSettingsEnum.MAXDIFF_LATENTCLASS:
                    retVal = true;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("Invalid analysis type");
            }

            return retVal;
        }

        public override IAttributeModel GetAttributeModel(bool bExpandSummedPriceToPartWorth = false)
        {
            // The listener is cast to the concrete MaxDiffManager type here, not to the interface
            // used by the other lookups.
            var exercise = ((MaxDiffManager)EventManager.GetListener("MaxDiffManager")).ExerciseById(_exerciseId);
            var parentList = GlobalVariablesSingleton.Study.ListManager.GetParentListByNameOrDefault(exercise.ListName);
            // Builds a model with one numeric, non-price attribute named after the exercise,
            // ranked best to worst.
            IAttributeModel retVal = new AttributeModel { new BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute(exercise.Name, AttributeRankOrder.BestToWorst, isPrice: false, variableDataType: BRASATEC.Data.Abstractions.VariableType.Numeric) };
            // With a single attribute, Count - 1 is 0, so that attribute is coded as part-worth.
            retVal.AttributeCodingMethods[retVal.Count - 1] = AttributeCodingMethod.PartWorth;

            for (int i = 0; i < parentList.Count; i++)
            {
                // Level codes are one-based in parent list order: a parent list of three items
                // gives levels 1, 2 and 3, with blank labels replaced through
                // ReplaceBlankLevelText.
                retVal[0].Add(new AttributeLevel(parentList[i].FriendlyLabelOrDisplayTextIfNone.ReplaceBlankLevelText(), i + 1));
            }

            return retVal;
        }

        public override void SetAttributeModelLabels(List<KeyValuePair<string, List<string>>> attsAndLablesDictionary)
        {
        }

        /// <summary>
        /// Reports whether any file option is selected for the given analysis type.
        /// </summary>
        public override bool WritesAnyOutputFiles(AnalysisSettingsEnum analysisType)
        {
            bool writesFiles;
            switch (analysisType)
            {
                case AnalysisSettingsEnum.MAXDIFF_HB:
                    writesFiles = HBSettings.FileWriteReportOptions.Any() ||
                                  HBSettings.FileWriteUtilityOptions.Any() ||
                                  HBSettings.FileWriteMiscOptions.Any();
                    break;
                case AnalysisSettingsEnum.MAXDIFF_COUNTS:
                    writesFiles = SelectedCountsReportFileOptions.Any() ||
                                  SelectedCountsUtilityFileOptions.Any() ||
                                  SelectedCountsMiscFileOptions.Any();
                    break;
                case AnalysisSettingsEnum.MAXDIFF_LOGIT:
                    writesFiles = SelectedLogitFileWriteReportOptions.Any() ||
                                  SelectedLogitFileWriteUtilityOptions.Any() ||
                                  SelectedLogitFileWriteMiscOptions.Any();
                    break;
                case AnalysisSettingsEnum.MAXDIFF_LATENTCLASS:
                    writesFiles = LatentClassSettings.SelectedReportFileOptions.Any() ||
                                  LatentClassSettings.SelectedUtilityFileOptions.Any() ||
                                  LatentClassSettings.SelectedMiscFileOptions.Any();
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(analysisType), analysisType, null);
            }

            return writesFiles;
        }

        /// <summary>
        /// Reports attribute tables as compatible with no incompatible levels and decides dirtiness
        /// solely by Equals, so ana must be a MaxDiffExerciseAna for the cast in Equals to succeed.
        /// </summary>
        public override bool IsDirty(IExerciseAna ana, string strRunName, out bool bCompatibleAttributeTables, out List<KeyValuePair<List<string>, List<KeyValuePair<string, List<double>>>>> runsAndLevelsNotCompatible)
        {
            bCompatibleAttributeTables = true;
            runsAndLevelsNotCompatible = new List<KeyValuePair<List<string>, List<KeyValuePair<string, List<double>>>>>();

            return !this.Equals(ana);
        }

        public override void SetAttributeModelValues(IAttributeModel newModel)
        {
        }

        public override void Load(StudyFile studyFile, IProjectConversion projectConversion, params object[] a)
        {
            // The version number is the first line Save writes for this object.
            int i = studyFile.Stream.ReadLineInt32();
            Action<StudyFile, IProjectConversion> readStudyFileFx;
            bool bCheckConversionOptions = true;
            // Picks the reader for the stored layout; an unknown number throws with the current
            // stream line.
            switch (i)
            {
                // Only the current layout skips the conversion check.
                case CurrentVersion:
                    readStudyFileFx = this.ReadStudyFileCurrentVersion;
                    bCheckConversionOptions = false;
                    break;
                case 4:
                    readStudyFileFx = this.ReadStudyFileVersion4;
                    break;
                case 3:
                    readStudyFileFx = this.ReadStudyFileVersion3;
                    break;
                case 2:
                    readStudyFileFx = this.ReadStudyFileVersion2;
                    break;
                case 1:
                    readStudyFileFx = this.ReadStudyFileVersion1;
                    break;
                default:
                    throw new Exception($"Invalid study file version on line {studyFile.Stream.Line}.");
            }

            // Older layouts need consent: when ShouldConvert returns false, the load is cancelled
            // before any further field is read.
            if (bCheckConversionOptions && !studyFile.ShouldConvert(projectConversion))
            {
                throw new StudyConversionCancelException("The study load has been canceled.");
            }

            readStudyFileFx?.Invoke(studyFile, projectConversion);
        }

        public override void Save(StudyFile studyFile, params object[] a)
        {
            // Writes the version and then every persisted field in a fixed order.
            // ReadStudyFileCurrentVersion must read the same lines in the same order, because
            // fields are positional and carry no names.
            studyFile.Stream.WriteLine(CurrentVersion);
            studyFile.Stream.WriteLine(_exerciseId);
            studyFile.Stream.WriteLine((int)RespNumbering);
            studyFile.Stream.WriteLine(RespNumVar);
            studyFile.Stream.WriteLine(ShowAdvanced);
            studyFile.Stream.WriteLineList(RespFilter);
            // Exclusions are stored rather than the included list, so the saved value does not
            // depend on the set count at save time.
            studyFile.Stream.WriteLineInt32Array(_setsNotIncluded.ToArray());
            // The raw stored choice is written, not the getter's value, which the exercise's
            // response type may override.
            studyFile.Stream.WriteLine((int)_responsesToInclude);

            // Nested settings write their own lines; their Load methods must consume exactly those
            // lines for the later fields to line up.
            ScoresSettings.Save(studyFile);
            HBSettings.Save(studyFile);
            // Logit settings are written as one XML text block.
            studyFile.Stream.WriteTextBlock(XmlSerializer<LogitProjectSettings>.WriteToString(LogitSettings, ""));
            LatentClassSettings.Save(studyFile);

            studyFile.Stream.WriteLine(UseIndirectInAnalysis);
            studyFile.Stream.WriteLine(UseDirectLogicInAnalysis);
            studyFile.Stream.WriteLineList(DirectLogic);
            studyFile.Stream.WriteLine(ShowCovarianceMatrix);
            studyFile.Stream.WriteLine(WeightField);

            // File options are written as lists of their integer enum values in string form.
            studyFile.Stream.WriteLineList(this.SelectedLogitFileWriteReportOptions.Select(v => ((int)v).ToString()).ToList());
            studyFile.Stream.WriteLineList(this.SelectedLogitFileWriteUtilityOptions.Select(v => ((int)v).ToString()).ToList());
            studyFile.Stream.WriteLineList(this.SelectedLogitFileWriteMiscOptions.Select(v => ((int)v).ToString()).ToList());

            studyFile.Stream.WriteLineList(this.SelectedCountsReportFileOptions.Select(v => ((int)v).ToString()).ToList());
            studyFile.Stream.WriteLineList(this.SelectedCountsUtilityFileOptions.Select(v => ((int)v).ToString()).ToList());
            studyFile.Stream.WriteLineList(this.SelectedCountsMiscFileOptions.Select(v => ((int)v).ToString()).ToList());
        }

        /// <summary>
        /// Reads the version 5 layout in the same order that Save writes it.
        /// </summary>
        private void ReadStudyFileCurrentVersion(StudyFile oStudyFile, IProjectConversion projectConversion)
        {
            _exerciseId = oStudyFile.Stream.ReadLineInt32();
            // Enums are restored from their stored integers, mirroring the casts in Save.
            RespNumbering = (ERespondentNumbering.Enum)oStudyFile.Stream.ReadLineInt32();
            RespNumVar = oStudyFile.Stream.ReadLine();
            ShowAdvanced = oStudyFile.Stream.ReadLineBoolean();
            RespFilter = oStudyFile.Stream.ReadLineList();

            // Only the first setsNotIncludedCount entries of the returned array are copied into
            // the new list.
            oStudyFile.Stream.ReadLineInt32Array(out var setsNotIncludedArray, out var setsNotIncludedCount);
            _setsNotIncluded = new List<int>();
            for (int i = 0; i < setsNotIncludedCount; i++)
            {
                _setsNotIncluded.Add(setsNotIncludedArray[i]);
            }

            _responsesToInclude = (EMaxdiffResponses.Enum)oStudyFile.Stream.ReadLineInt32();

            ScoresSettings.Load(oStudyFile, projectConversion);
            HBSettings.Load(oStudyFile, projectConversion);
            // Replaces LogitSettings with a deserialized object, while the other settings objects
            // load into their existing instances.
            this.LogitSettings = XmlSerializer<LogitProjectSettings>.ReadFromString(oStudyFile.Stream.ReadTextBlock(), "");
            this.LatentClassSettings.Load(oStudyFile, projectConversion);

            UseIndirectInAnalysis = oStudyFile.Stream.ReadLineBoolean();
            UseDirectLogicInAnalysis = oStudyFile.Stream.ReadLineBoolean();
            DirectLogic = oStudyFile.Stream.ReadLineList();
            ShowCovarianceMatrix = oStudyFile.Stream.ReadLineBoolean();
            WeightField = oStudyFile.Stream.ReadLine();

            // Each list entry is parsed with Convert.ToInt32 and cast back to its enum.
            this.SelectedLogitFileWriteReportOptions = new ObservableCollection<ReportFileOptions>(oStudyFile.Stream.ReadLineList().Select(v => (ReportFileOptions)Convert.ToInt32(v)));
            this.SelectedLogitFileWriteUtilityOptions = new ObservableCollection<UtilityFileOptions>(oStudyFile.Stream.ReadLineList().Select(v => (UtilityFileOptions)Convert.ToInt32(v)));
            this.SelectedLogitFileWriteMiscOptions = new ObservableCollection<MiscFileOptions>(oStudyFile.Stream.ReadLineList().Select(v => (MiscFileOptions)Convert.ToInt32(v)));

            this.SelectedCountsReportFileOptions = new ObservableCollection<ReportFileOptions>(oStudyFile.Stream.ReadLineList().Select(v => (ReportFileOptions)Convert.ToInt32(v)));
            this.SelectedCountsUtilityFileOptions = new ObservableCollection<UtilityFileOptions>(oStudyFile.Stream.ReadLineList().Select(v => (UtilityFileOptions)Convert.ToInt32(v)));
            this.SelectedCountsMiscFileOptions = new ObservableCollection<MiscFileOptions>(oStudyFile.Stream.ReadLineList().Select(v => (MiscFileOptions)Convert.ToInt32(v)));
        }

        /// <summary>
        /// Version 4 matches the current layout up to WeightField but has no file option lists, so
        /// those keep their current values, which are empty for a freshly constructed instance.
        /// </summary>
        private void ReadStudyFileVersion4(StudyFile oStudyFile, IProjectConversion projectConversion)
        {
            _exerciseId = oStudyFile.Stream.ReadLineInt32();
            RespNumbering = (ERespondentNumbering.Enum)oStudyFile.Stream.ReadLineInt32();
            RespNumVar = oStudyFile.Stream.ReadLine();
            ShowAdvanced = oStudyFile.Stream.ReadLineBoolean();
            RespFilter = oStudyFile.Stream.ReadLineList();

            oStudyFile.Stream.ReadLineInt32Array(out var setsNotIncludedArray, out var setsNotIncludedCount);
            _setsNotIncluded = new List<int>();
            for (int i = 0; i < setsNotIncludedCount; i++)
            {
                _setsNotIncluded.Add(setsNotIncludedArray[i]);
            }

            _responsesToInclude = (EMaxdiffResponses.Enum)oStudyFile.Stream.ReadLineInt32();

            ScoresSettings.Load(oStudyFile, projectConversion);
            HBSettings.Load(oStudyFile, projectConversion);
            this.LogitSettings = XmlSerializer<LogitProjectSettings>.ReadFromString(oStudyFile.Stream.ReadTextBlock(), "");
            this.LatentClassSettings.Load(oStudyFile, projectConversion);

            UseIndirectInAnalysis = oStudyFile.Stream.ReadLineBoolean();
            UseDirectLogicInAnalysis = oStudyFile.Stream.ReadLineBoolean();
            DirectLogic = oStudyFile.Stream.ReadLineList();
            ShowCovarianceMatrix = oStudyFile.Stream.ReadLineBoolean();
            WeightField = oStudyFile.Stream.ReadLine();
        }

        /// <summary>
        /// Version 3 stops after the scores settings, so HB, Logit, Latent Class, anchored scaling,
        /// weighting and file options keep their current values.
        /// </summary>
        private void ReadStudyFileVersion3(StudyFile oStudyFile, IProjectConversion projectConversion)
        {
            _exerciseId = oStudyFile.Stream.ReadLineInt32();
            RespNumbering = (ERespondentNumbering.Enum)oStudyFile.Stream.ReadLineInt32();
            RespNumVar = oStudyFile.Stream.ReadLine();
            ShowAdvanced = oStudyFile.Stream.ReadLineBoolean();
            RespFilter = oStudyFile.Stream.ReadLineList();

            oStudyFile.Stream.ReadLineInt32Array(out var setsNotIncludedArray, out var setsNotIncludedCount);
            _setsNotIncluded = new List<int>();
            for (int i = 0; i < setsNotIncludedCount; i++)
            {
                _setsNotIncluded.Add(setsNotIncludedArray[i]);
            }

            _responsesToInclude = (EMaxdiffResponses.Enum)oStudyFile.Stream.ReadLineInt32();

            ScoresSettings.Load(oStudyFile, projectConversion);
        }

        /// <summary>
        /// Version 2 has no respondent filter list, so RespFilter keeps its current value.
        /// </summary>
        private void ReadStudyFileVersion2(StudyFile oStudyFile, IProjectConversion projectConversion)
        {
            _exerciseId = oStudyFile.Stream.ReadLineInt32();
            RespNumbering = (ERespondentNumbering.Enum)oStudyFile.Stream.ReadLineInt32();
            RespNumVar = oStudyFile.Stream.ReadLine();
            ShowAdvanced = oStudyFile.Stream.ReadLineBoolean();
            // The integer in the filter's position is read and discarded to keep the stream
            // aligned with the exclusion array that follows.
            oStudyFile.Stream.ReadLineInt32();

            oStudyFile.Stream.ReadLineInt32Array(out var setsNotIncludedArray, out var setsNotIncludedCount);
            _setsNotIncluded = new List<int>();
            for (int i = 0; i < setsNotIncludedCount; i++)
            {
                _setsNotIncluded.Add(setsNotIncludedArray[i]);
            }

            _responsesToInclude = (EMaxdiffResponses.Enum)oStudyFile.Stream.ReadLineInt32();

            ScoresSettings.Load(oStudyFile, projectConversion);
        }

        /// <summary>
        /// Same layout as version 2, plus remapping of two retired numbering values.
        /// </summary>
        private void ReadStudyFileVersion1(StudyFile oStudyFile, IProjectConversion projectConversion)
        {
            _exerciseId = oStudyFile.Stream.ReadLineInt32();
            RespNumbering = (ERespondentNumbering.Enum)oStudyFile.Stream.ReadLineInt32();
            // NOT_USED1 and NOT_USED2 become OTHER. The stored variable line is still consumed so
            // later reads stay aligned, and RespNumVar is set to a conversion string.
            if (RespNumbering == ERespondentNumbering.Enum.NOT_USED1)
            {
                RespNumbering = ERespondentNumbering.Enum.OTHER;
                oStudyFile.Stream.ReadLine();
                RespNumVar = StudyConversionStrings.AsteriskUserName;
            }
            else if (RespNumbering == ERespondentNumbering.Enum.NOT_USED2)
            {
                RespNumbering = ERespondentNumbering.Enum.OTHER;
                oStudyFile.Stream.ReadLine();
                RespNumVar = StudyConversionStrings.AsteriskPassword;
            }
            else
            {
                RespNumVar = oStudyFile.Stream.ReadLine();
            }

            ShowAdvanced = oStudyFile.Stream.ReadLineBoolean();
            // The integer is discarded, as in version 2, to reach the exclusion array.
            oStudyFile.Stream.ReadLineInt32();

            oStudyFile.Stream.ReadLineInt32Array(out var setsNotIncludedArray, out var setsNotIncludedCount);
            _setsNotIncluded = new List<int>();
            for (int i = 0; i < setsNotIncludedCount; i++)
            {
                _setsNotIncluded.Add(setsNotIncludedArray[i]);
            }

            _responsesToInclude = (EMaxdiffResponses.Enum)oStudyFile.Stream.ReadLineInt32();

            ScoresSettings.Load(oStudyFile, projectConversion);
        }

        public override object Clone()
        {
            // Forwards to the typed explicit implementation.
            return ((ICloneable)this).Clone();
        }

        /// <summary>
        /// Builds a new instance with new lists and collections, and with each settings object
        /// replaced by its Clone result.
        /// </summary>
        MaxDiffExerciseAna ICloneable.Clone()
        {
            // Initializers run in order, so ExerciseId must come before SetsIncluded, whose setter
            // asks the manager for the set count of the new instance's id; ResponsesToInclude
            // takes the raw field, so the copy keeps the stored choice.
            MaxDiffExerciseAna retVal = new MaxDiffExerciseAna(DialogService, LicenseManager, EventManager, DataManager)
            {
                ExerciseId = _exerciseId,
                SetsIncluded = SetsIncluded,
                RespFilter = RespFilter.Select(x => string.Copy(x)).ToList(),
                RespNumbering = RespNumbering,
                RespNumVar = RespNumVar,
                ShowAdvanced = ShowAdvanced,
                ResponsesToInclude = _responsesToInclude,
                ScoresSettings = ScoresSettings.Clone(),
                HBSettings = HBSettings.Clone(),
                LogitSettings = LogitSettings.Clone(),
                LatentClassSettings = LatentClassSettings.Clone(),
                UseDirectLogicInAnalysis = UseDirectLogicInAnalysis,
                UseIndirectInAnalysis = UseIndirectInAnalysis,
                DirectLogic = DirectLogic.Select(x => string.Copy(x)).ToList(),
                WeightField = WeightField,
                ShowCovarianceMatrix = ShowCovarianceMatrix,
                RecreateOnTheFly = RecreateOnTheFly,
                SelectedLogitFileWriteMiscOptions = new ObservableCollection<MiscFileOptions>(this.SelectedLogitFileWriteMiscOptions),
                SelectedLogitFileWriteReportOptions = new ObservableCollection<ReportFileOptions>(this.SelectedLogitFileWriteReportOptions),
                SelectedLogitFileWriteUtilityOptions = new ObservableCollection<UtilityFileOptions>(this.SelectedLogitFileWriteUtilityOptions),
                SelectedCountsMiscFileOptions = new ObservableCollection<MiscFileOptions>(this.SelectedCountsMiscFileOptions),
                SelectedCountsReportFileOptions = new ObservableCollection<ReportFileOptions>(this.SelectedCountsReportFileOptions),
                SelectedCountsUtilityFileOptions = new ObservableCollection<UtilityFileOptions>(this.SelectedCountsUtilityFileOptions),
                MissingItemSettings = MissingItemSettings.Clone()
            };
            return retVal;
        }

        public override bool Equals(object obj)
        {
            // This is a direct cast, so the caller must pass a MaxDiffExerciseAna.
            MaxDiffExerciseAna other = (MaxDiffExerciseAna)obj;

            // Compares every setting, with Logit settings compared by their XML text.
            // ResponsesToInclude and SetsIncluded are compared through their getters, so both
            // sides resolve through the manager, and all list comparisons are order-sensitive.
            return ScoresSettings.Equals(other.ScoresSettings) && HBSettings.Equals(other.HBSettings) && XmlSerializer<LogitProjectSettings>.WriteToString(this.LogitSettings, "") == XmlSerializer<LogitProjectSettings>.WriteToString(other.LogitSettings, "") &&
                    LatentClassSettings.Equals(other.LatentClassSettings) && UseDirectLogicInAnalysis == other.UseDirectLogicInAnalysis && UseIndirectInAnalysis == other.UseIndirectInAnalysis &&
                    WeightField == other.WeightField && ShowCovarianceMatrix == other.ShowCovarianceMatrix && RecreateOnTheFly == other.RecreateOnTheFly && ExerciseId == other.ExerciseId && RespFilter.SequenceEqual(other.RespFilter) &&
                    RespNumbering == other.RespNumbering && RespNumVar == other.RespNumVar &&
                    ShowAdvanced == other.ShowAdvanced && DirectLogic.SequenceEqual(other.DirectLogic) &&
                    ResponsesToInclude == other.ResponsesToInclude && SetsIncluded.SequenceEqual(other.SetsIncluded) &&
                    this.SelectedLogitFileWriteReportOptions.SequenceEqual(other.SelectedLogitFileWriteReportOptions) && this.SelectedLogitFileWriteUtilityOptions.SequenceEqual(other.SelectedLogitFileWriteUtilityOptions) && this.SelectedLogitFileWriteMiscOptions.SequenceEqual(other.SelectedLogitFileWriteMiscOptions) &&
                    this.SelectedCountsReportFileOptions.SequenceEqual(other.SelectedCountsReportFileOptions) && this.SelectedCountsUtilityFileOptions.SequenceEqual(other.SelectedCountsUtilityFileOptions) && this.SelectedCountsMiscFileOptions.SequenceEqual(other.SelectedCountsMiscFileOptions) && 
                    MissingItemSettings.Equals(other.MissingItemSettings);
        }

        public override int GetHashCode()
        {
            // Multiplies 71 by each member's hash inside unchecked, so overflow wraps around
            // instead of throwing.
            unchecked
            {
                return 71 * ScoresSettings.GetHashCode() * HBSettings.GetHashCode() * this.LogitSettings.GetHashCode() * this.LatentClassSettings.GetHashCode() * UseDirectLogicInAnalysis.GetHashCode() * UseIndirectInAnalysis.GetHashCode() * WeightField.GetHashCode() *
                    ShowCovarianceMatrix.GetHashCode() * RecreateOnTheFly.GetHashCode() * ExerciseId.GetHashCode() * RespFilter.GetHashCode() * RespNumbering.GetHashCode() * RespNumVar.GetHashCode() * 
                    ShowAdvanced.GetHashCode() * DirectLogic.GetHashCode() * ResponsesToInclude.GetHashCode() * SetsIncluded.GetHashCode() * this.SelectedLogitFileWriteReportOptions.GetHashCode() * this.SelectedLogitFileWriteUtilityOptions.GetHashCode() * this.SelectedLogitFileWriteMiscOptions.GetHashCode() * 
                    this.SelectedCountsReportFileOptions.GetHashCode() * this.SelectedCountsUtilityFileOptions.GetHashCode() * this.SelectedCountsMiscFileOptions.GetHashCode() * MissingItemSettings.GetHashCode();
            }
        }
    }
}
