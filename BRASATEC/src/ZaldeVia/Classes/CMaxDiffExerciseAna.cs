/*
 * Holds the analysis settings for one MaxDiff exercise and persists them in two formats: a
 * line-based study file through Save and Load, and binary serialization through GetObjectData and
 * the SerializationInfo constructor. The settings cover respondent selection, excluded sets,
 * response types and separate settings for counts, HB, logit and latent class runs. The exercise
 * id links the object to an exercise held by the "MaxDiffManager" listener, and ResponsesToInclude
 * and SetsIncluded look that exercise up on every call, so their results follow the current
 * exercise. Summary methods turn the settings into label/value rows, while Equals, IsDirty and
 * Clone compare or copy the whole setting set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using WPF.Core;
using ZalmeRex.Core;
using BRASATEC.Analysis.CBC;
using BRASATEC.Application;
using BRASATEC.Data;
using BRASATEC.Data.Conjoint;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Models;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.ViewModels;
using CLClassSettings = BRASATEC.ZaldeVia.Models.CLClassSettings;
using BRASATEC.LighthouseStudio.Classes;
using BRASATEC.Extensions.Core;
using BRASATEC.Data.XmlSerializers.Core;
using LogitProjectSettings = BRASATEC.Desktop.Data.Cbc.Logit.Project.LogitProjectSettings;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Settings object for one MaxDiff exercise. Every persisted member must appear in Save, in
    /// each ReadStudyFile method that expects it, in GetObjectData and in
    /// CurrentVersionDeserialize, always in matching order and under matching key names.
    /// </summary>
    [Serializable]
    public class CMaxDiffExerciseAna : ExerciseAnaBase, ISerializable, ICloneable<CMaxDiffExerciseAna>
    {
        #region Private Fields

        /// <summary>
        /// Study-file format number that Save writes first; Load treats only 5 as current and sends
        /// 1 to 4 through the conversion path.
        /// </summary>
        private const int m_lCurrentVersion = 5;

        /// <summary>
        /// Zero-based indexes of the sets left out of analysis. The SetsIncluded setter builds it
        /// in ascending order, and the SetsIncluded getter only matches all of its entries when
        /// they are ascending.
        /// </summary>
        private List<int> m_oSetsNotIncluded;

        /// <summary>
        /// Stored response choice; the ResponsesToInclude getter returns it only when the exercise
        /// cannot be found or allows both best and worst answers.
        /// </summary>
        private EMaxdiffResponses.Enum m_enumResponsesToInclude;

        /// <summary>
        /// Key passed to MaxDiffManager.ExerciseById whenever the exercise's question count,
        /// response type, name or list is needed.
        /// </summary>
        private int m_lExerciseId;

        #endregion Private Fields

        #region Public Properties

        public override int ExerciseId
        {
            get { return m_lExerciseId; }
            set { m_lExerciseId = value; }
        }

        public List<string> RespFilter { get; set; }

        /// <summary>
        /// Column name worked out by the helper from the numbering mode and, where relevant, the
        /// custom variable name in RespNumVar.
        /// </summary>
        public override string RespondentNumbering => RespondentNumberingHelpers.EnumToRespondentNumberingColumnName(RespNumbering, RespNumVar);

        public ERespondentNumbering.Enum RespNumbering { get; set; }
        /// <summary>
        /// Effective response choice, limited by what the exercise itself collected; the setter
        /// writes only the stored value.
        /// </summary>
        public EMaxdiffResponses.Enum ResponsesToInclude
        {
            get
            {
                // Stays UNDEFINED when the exercise exists but its response type is neither of the
                // two cases below.
                var biRetVal = EMaxdiffResponses.Enum.UNDEFINED;

                // The exercise is looked up again on every read, so the result follows changes
                // made to the exercise after this object was created.
                var exercise = ((MaxDiffManager)GlobalVariablesSingleton.EventManager.GetListener("MaxDiffManager")).ExerciseById(m_lExerciseId);

                if (exercise == null)
                {
                    // With no matching exercise the stored choice is returned unchanged.
                    biRetVal = m_enumResponsesToInclude;
                }
                else
                {
                    // A best-only exercise forces BEST_ONLY whatever was stored, since worst
                    // answers are not there to include.
                    switch (exercise.MaxDiffResponseType)
                    {
                        case global::BRASATEC.Data.MaxDiff.Abstractions.MaxDiffIncludedResponses.BestAndWorst:
                            biRetVal = m_enumResponsesToInclude;
                            break;

                        case global::BRASATEC.Data.MaxDiff.Abstractions.MaxDiffIncludedResponses.BestOnly:
                            biRetVal = EMaxdiffResponses.Enum.BEST_ONLY;
                            break;
                    }
                }

                return biRetVal;
            }
            set { m_enumResponsesToInclude = value; }
        }

        public string RespNumVar { get; set; }

        public CMaxDiffScoresSettings ScoresSettings { get; set; }

        /// <summary>
        /// Exposes the complement of m_oSetsNotIncluded over the sets 0 to question count minus
        /// one. Example: with 5 questions and excluded [1, 3], the getter returns [0, 2, 4];
        /// setting [0, 2] on a 4-question exercise stores excluded [1, 3].
        /// </summary>
        public List<int> SetsIncluded
        {
            get
            {
                var biSetsIndex = 0;

                // Both getter and setter need the exercise to resolve for m_lExerciseId, because
                // the set range comes from its question count.
                var biSetCount = ((MaxDiffManager)GlobalVariablesSingleton.EventManager.GetListener("MaxDiffManager")).ExerciseById(m_lExerciseId).GetNumQuestions();

                var setsIncluded = new List<int>();

                // An empty exclusion list means every set from 0 upward is included.
                if (m_oSetsNotIncluded.Count == 0)
                {
                    for (var biSetFillIndex = 0; biSetFillIndex <= biSetCount - 1; ++biSetFillIndex)
                    {
                        setsIncluded.Add(biSetFillIndex);
                    }
                }
                else
                {
                    biSetsIndex = 0;

                    // Merge-style walk: biSetsIndex points at the next excluded index to match.
                    // Trace for 5 sets, excluded [1, 3]: 0 added, 1 matched (pointer moves to 3),
                    // 2 added, 3 matched (pointer stays on the last entry), 4 added.
                    for (var biSetFillIndex = 0; biSetFillIndex <= biSetCount - 1; ++biSetFillIndex)
                    {
                        // A set equal to the current excluded entry is skipped instead of added.
                        if (m_oSetsNotIncluded[biSetsIndex] == biSetFillIndex)
                        {
                            // The pointer stops at the last excluded entry instead of running past
                            // the end of the list, which keeps the index read above in range.
                            if (biSetsIndex < m_oSetsNotIncluded.Count - 1)
                            {
                                biSetsIndex++;
                            }
                        }
                        else
                        {
                            setsIncluded.Add(biSetFillIndex);
                        }
                    }
                }

                return setsIncluded;
            }
            // Stores the complement of the given list; the given indexes must be ascending for the
            // same walk to match them all.
            set
            {
                var biSetsIndex = 0;
                var biSetCount = ((MaxDiffManager)GlobalVariablesSingleton.EventManager.GetListener("MaxDiffManager")).ExerciseById(m_lExerciseId).GetNumQuestions();

                m_oSetsNotIncluded = new List<int>();

                // Here an empty list has the opposite meaning to the getter's: including no sets
                // excludes every set, so a clone of an all-excluded exercise stays all-excluded.
                if (value.Count == 0)
                {
                    for (var biSetFillIndex = 0; biSetFillIndex <= biSetCount - 1; ++biSetFillIndex)
                    {
                        m_oSetsNotIncluded.Add(biSetFillIndex);
                    }
                }
                else
                {
                    biSetsIndex = 0;
                    // Same walk as the getter, with the given included indexes as the list being
                    // matched; each set index not found in it is recorded as excluded.
                    for (var biSetFillIndex = 0; biSetFillIndex <= biSetCount - 1; ++biSetFillIndex)
                    {
                        if (value[biSetsIndex] == biSetFillIndex)
                        {
                            //moving to next index in the values
                            if (biSetsIndex < value.Count - 1)
                            {
                                biSetsIndex++;
                            }
                        }
                        else
                        {
                            //the value being evaluated does not exist in the passed in values, so add it
                            m_oSetsNotIncluded.Add(biSetFillIndex);
                        }
                    }
                }
            }
        }

        public bool ShowAdvanced { get; set; }

        public string WeightField { get; set; }

        public CHbSettings HBSettings { get; set; }
        public LogitProjectSettings LogitSettings { get; set; }
        public CLClassSettings LatentClassSettings { get; set; }
        public bool UseIndirectInAnalysis { get; set; }
        public bool UseDirectLogicInAnalysis { get; set; }
        public List<string> DirectLogic { get; set; }
        public bool ShowCovarianceMatrix { get; set; }
        public bool RecreateOnTheFly { get; set; }
        /// <summary>
        /// Number of respondents passing RespFilter under the current numbering, as text.
        /// </summary>
        public override string RespondentCountMatchingFilter
        {
            get
            {
                // The view is configured with the numbering mode and custom numbering field before
                // SetView, so the count uses the same respondent identifiers as the analysis
                // settings.
                var respDataView = new RespondentsDataView(LicenseManager){Numbering = RespNumbering,NumberingField = RespNumVar};

                try
                {
                    respDataView.SetView(RespFilter, DataManager, DialogService, SampleChecker.IsSampleMaxDiffStudy(LicenseManager, DialogService, DataManager, true));
                    return respDataView.Count.ToString();
                }
                catch
                {
                    // Any exception from building the filtered view becomes this fixed text
                    // instead of propagating to the caller.
                    return "N/A (Filter errors)";
                }
            }
        }
        public override ExerciseType ExerciseType
        {
            get { return ExerciseType.MXD; }
        }

        public ObservableCollection<ReportFileOptions> SelectedCountsReportFileOptions { get; set; }
        public ObservableCollection<UtilityFileOptions> SelectedCountsUtilityFileOptions { get; set; }
        public ObservableCollection<MiscFileOptions> SelectedCountsMiscFileOptions { get; set; }

        public ObservableCollection<ReportFileOptions> SelectedLogitFileWriteReportOptions { get; set; }
        public ObservableCollection<UtilityFileOptions> SelectedLogitFileWriteUtilityOptions { get; set; }
        public ObservableCollection<MiscFileOptions> SelectedLogitFileWriteMiscOptions { get; set; }
        #endregion Public Properties

        #region Constructor(s)

        /// <summary>
        /// Sets every default a new exercise analysis starts with; the Load methods read into
        /// ScoresSettings, HBSettings and LatentClassSettings in place, so those objects must exist
        /// before a study file is read.
        /// </summary>
        public CMaxDiffExerciseAna(BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions.IDialogService dialogService, BRASATEC.Desktop.Licensing.LicenseManager.ILicenseManager licenseManager, Interfaces.IEventManager eventManager, DataManager dataManager) : base(dialogService, licenseManager, eventManager, dataManager)
        {
            m_lExerciseId = 0;
            RespFilter = new List<string>();
            RespNumbering = ERespondentNumbering.Enum.INTERNAL;
            RespNumVar = "";
            ShowAdvanced = false;
            m_enumResponsesToInclude = EMaxdiffResponses.Enum.BEST_AND_WORST;
            m_oSetsNotIncluded = new List<int>();
            ScoresSettings = new CMaxDiffScoresSettings();
            // HB settings are created for the MaxDiff HB type, then the burn-in count and random
            // seed are replaced below.
            HBSettings = new CHbSettings(EAnalysisSettings.Enum.MAXDIFF_HB);
            // The new setting keeps the default object's minimum and maximum and only changes the
            // value, here to 20000 burn-in iterations.
            HBSettings.NumBurnInIterations = new IntegerSetting(20000, HBSettings.NumBurnInIterations.Min, HBSettings.NumBurnInIterations.Max);
            // Seed fixed at 1, again keeping the existing bounds.
            HBSettings.RandomSeed = new IntegerSetting(1, HBSettings.RandomSeed.Min, HBSettings.RandomSeed.Max);
            LogitSettings = new LogitProjectSettings();
            LatentClassSettings = new CLClassSettings();
            UseDirectLogicInAnalysis = false;
            UseIndirectInAnalysis = false;
            DirectLogic = new List<string>();
            WeightField = "";
            ShowCovarianceMatrix = false;
            RecreateOnTheFly = false;
            SelectedLogitFileWriteMiscOptions = new ObservableCollection<MiscFileOptions>();
            SelectedLogitFileWriteReportOptions = new ObservableCollection<ReportFileOptions>();
            SelectedLogitFileWriteUtilityOptions = new ObservableCollection<UtilityFileOptions>();
            SelectedCountsMiscFileOptions = new ObservableCollection<MiscFileOptions>();
            SelectedCountsReportFileOptions = new ObservableCollection<ReportFileOptions>();
            SelectedCountsUtilityFileOptions = new ObservableCollection<UtilityFileOptions>();
        }

        #endregion Constructor(s)

        #region Deserialization Constructor(s)

        /// <summary>
        /// Deserialization / Binary Serialization constructor
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public CMaxDiffExerciseAna(SerializationInfo info, StreamingContext context) : base(null, null, null, null)
        {
            // Binary data without a "version" entry makes GetInt32 throw, which is caught and
            // treated as version 0.
            int biVersion;
            try
            {
                biVersion = info.GetInt32("version");
            }
            catch
            {
                biVersion = 0;
            }

            // Version 0 data is upgraded in place to version 1 before reading, so
            // CurrentVersionDeserialize finds every key it expects.
            if (biVersion == 0)
            {
                biVersion = ToVersion1(info);
            }

            // Only version 1 is read; any other number leaves every field at its type default.
            if (biVersion == 1)
            {
                CurrentVersionDeserialize(info);
            }

        }

        /// <summary>
        /// Reads every key GetObjectData writes; names and types here must match those in
        /// GetObjectData, as SerializationInfo looks values up by name.
        /// </summary>
        private void CurrentVersionDeserialize(SerializationInfo info)
        {
            m_lExerciseId = info.GetInt32("m_lExerciseId");

            RespFilter = (List<string>)info.GetValue("RespFilter", typeof(List<string>));
            RespNumbering = (ERespondentNumbering.Enum)info.GetValue("RespNumbering", typeof(ERespondentNumbering.Enum));
            RespNumVar = info.GetString("RespNumVar");
            ShowAdvanced = info.GetBoolean("ShowAdvanced");

            m_enumResponsesToInclude = (EMaxdiffResponses.Enum)info.GetValue("m_enumResponsesToInclude", typeof(EMaxdiffResponses.Enum));
            m_oSetsNotIncluded = (List<int>)info.GetValue("m_oSetsNotIncluded", typeof(List<int>));
            ScoresSettings = (CMaxDiffScoresSettings)info.GetValue("ScoresSettings",
                                                                   typeof(CMaxDiffScoresSettings));
            HBSettings = (CHbSettings)info.GetValue("HBSettings", typeof(CHbSettings));
            // Logit settings travel as an XML string rather than as a serialized object, mirroring
            // GetObjectData.
            LogitSettings = XmlSerializer<LogitProjectSettings>.ReadFromString(info.GetString("LogitSettings"));
            LatentClassSettings = (CLClassSettings)info.GetValue("LatentClassSettings", typeof(CLClassSettings));
            UseDirectLogicInAnalysis = info.GetBoolean("UseDirectLogicInAnalysis");
            UseIndirectInAnalysis = info.GetBoolean("UseIndirectInAnalysis");
            DirectLogic = (List<string>)info.GetValue("DirectLogic",typeof(List<string>));
            WeightField = info.GetString("WeightField");
            ShowCovarianceMatrix = info.GetBoolean("ShowCovarianceMatrix");
            RecreateOnTheFly = info.GetBoolean("RecreateOnTheFly");
            SelectedLogitFileWriteReportOptions = (ObservableCollection<ReportFileOptions>)info.GetValue("SelectedLogitFileWriteReportOptions", typeof(ObservableCollection<ReportFileOptions>));
            SelectedLogitFileWriteUtilityOptions = (ObservableCollection<UtilityFileOptions>)info.GetValue("SelectedLogitFileWriteUtilityOptions", typeof(ObservableCollection<UtilityFileOptions>));
            SelectedLogitFileWriteMiscOptions = (ObservableCollection<MiscFileOptions>)info.GetValue("SelectedLogitFileWriteMiscOptions", typeof(ObservableCollection<MiscFileOptions>));
            SelectedCountsReportFileOptions = (ObservableCollection<ReportFileOptions>)info.GetValue("SelectedCountsReportFileOptions", typeof(ObservableCollection<ReportFileOptions>));
            SelectedCountsUtilityFileOptions = (ObservableCollection<UtilityFileOptions>)info.GetValue("SelectedCountsUtilityFileOptions", typeof(ObservableCollection<UtilityFileOptions>));
            SelectedCountsMiscFileOptions = (ObservableCollection<MiscFileOptions>)info.GetValue("SelectedCountsMiscFileOptions", typeof(ObservableCollection<MiscFileOptions>));
        }

        /// <summary>
        /// Adds the one key that version 0 data lacks, RecreateOnTheFly, with value false, and
        /// reports the data as version 1.
        /// </summary>
        private int ToVersion1(SerializationInfo info)
        {
            info.AddValue("RecreateOnTheFly", false);
            return 1;
        }

        /// <summary>
        /// Binary Serialization Method
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Binary format number, separate from m_lCurrentVersion, which numbers the study-file
            // format; the constructor reads this entry first to choose its path.
            info.AddValue("version", 1);
            info.AddValue("m_lExerciseId", m_lExerciseId);


            info.AddValue("RespFilter", RespFilter);
            info.AddValue("RespNumbering", RespNumbering);
            info.AddValue("RespNumVar", RespNumVar);
            info.AddValue("ShowAdvanced", ShowAdvanced);

            info.AddValue("m_enumResponsesToInclude", m_enumResponsesToInclude);
            info.AddValue("m_oSetsNotIncluded", m_oSetsNotIncluded);
            info.AddValue("ScoresSettings", ScoresSettings);
            info.AddValue("HBSettings", HBSettings);
            // Written as XML text so that ReadFromString in CurrentVersionDeserialize can rebuild
            // it.
            info.AddValue("LogitSettings", XmlSerializer<LogitProjectSettings>.WriteToString(LogitSettings));
            info.AddValue("LatentClassSettings", LatentClassSettings);
            info.AddValue("UseDirectLogicInAnalysis", UseDirectLogicInAnalysis);
            info.AddValue("UseIndirectInAnalysis", UseIndirectInAnalysis);
            info.AddValue("DirectLogic", DirectLogic);
            info.AddValue("WeightField", WeightField);
            info.AddValue("ShowCovarianceMatrix", ShowCovarianceMatrix);
            info.AddValue("RecreateOnTheFly", RecreateOnTheFly);
            info.AddValue("SelectedLogitFileWriteReportOptions", SelectedLogitFileWriteReportOptions);
            info.AddValue("SelectedLogitFileWriteUtilityOptions", SelectedLogitFileWriteUtilityOptions);
            info.AddValue("SelectedLogitFileWriteMiscOptions", SelectedLogitFileWriteMiscOptions);
            info.AddValue("SelectedCountsReportFileOptions", SelectedCountsReportFileOptions);
            info.AddValue("SelectedCountsUtilityFileOptions", SelectedCountsUtilityFileOptions);
            info.AddValue("SelectedCountsMiscFileOptions", SelectedCountsMiscFileOptions);

        }

        #endregion Deserialization Constructor(s)

        #region Public Methods

        /// <summary>
        /// Lists the four analysis types this exercise supports as display label and enum pairs, in
        /// the order counts, HB, logit, latent class.
        /// </summary>
        public override List<KeyValuePair<string, AnalysisSettingsEnum>> GetAnalysisOptions()
        {
            var oAttributeLevelPairList = new List<KeyValuePair<string, AnalysisSettingsEnum>>();
            oAttributeLevelPairList.Add(new KeyValuePair<string, AnalysisSettingsEnum>("Counts", AnalysisSettingsEnum.MAXDIFF_COUNTS));
            oAttributeLevelPairList.Add(new KeyValuePair<string, AnalysisSettingsEnum>("HB", AnalysisSettingsEnum.MAXDIFF_HB));
            oAttributeLevelPairList.Add(new KeyValuePair<string, AnalysisSettingsEnum>("Logit", AnalysisSettingsEnum.MAXDIFF_LOGIT));
            oAttributeLevelPairList.Add(new KeyValuePair<string, AnalysisSettingsEnum>("Latent Class", AnalysisSettingsEnum.MAXDIFF_LATENTCLASS));
            return oAttributeLevelPairList;
        }

        /// <summary>
        /// Builds label/value rows describing the settings of one analysis type; an analysis type
        /// outside the four MaxDiff ones throws ArgumentOutOfRangeException.
        /// </summary>
        public override ObservableCollection<BasicSettingViewModel> GetTypeSpecificSettingsSummary(AnalysisSettingsEnum selectedAnalysisType)
        {
            var settingsSummary = new ObservableCollection<BasicSettingViewModel>();

            // HB runs are not summarised with a weighting row; for counts and logit the row added
            // here, when WeightField is set, stays at the top of the result.
            if (selectedAnalysisType != AnalysisSettingsEnum.MAXDIFF_HB)
            {
                if (!string.IsNullOrEmpty(WeightField))
                {
                    settingsSummary.Add(
                        new BasicSettingViewModel
                        {
                            Label = "Respondent weighting",
                            Value = WeightField
                        });
                }
            }


            switch (selectedAnalysisType)
            {
                case AnalysisSettingsEnum.MAXDIFF_COUNTS:
                    break;

                // HB rows: scores summary, optional custom prior row, responses row, then the
                // anchored scaling rows.
                case AnalysisSettingsEnum.MAXDIFF_HB:
                    // Replaces the collection with the one ScoresSettings builds, so later rows
                    // are appended to that.
                    settingsSummary = ScoresSettings.GetAnalysisSettingsSummary();
                    // The custom prior covariance row appears only when its value differs from its
                    // default.
                    if (HBSettings.UseCustomPriorCovarianceMatrix.Value != HBSettings.UseCustomPriorCovarianceMatrix.Default)
                    {
                        settingsSummary.Add(new BasicSettingViewModel { Label = "Use custom prior covariance matrix", Value = HBSettings.UseCustomPriorCovarianceMatrix.Value.ToString() });
                    }
                    var hbBestWorstType = HBSettings.BestWorstTaskType;
                    // Maps the HB best/worst option to text: BestAndWorst gives "Best and Worst",
                    // BestOnly gives "Best only", and any other value gives "Worst only".
                    settingsSummary.Add(new BasicSettingViewModel { Label = "Responses to include", Value = hbBestWorstType == global::BRASATEC.Analysis.Build.Cbc.Abstractions.CbcBestWorstBuildOptions.BestAndWorst ? "Best and Worst" : ((hbBestWorstType == global::BRASATEC.Analysis.Build.Cbc.Abstractions.CbcBestWorstBuildOptions.BestOnly) ? "Best only" : "Worst only") });
                    foreach (var summary in GetAnchoredScalingSettingsSummary())
                    {
                        settingsSummary.Add(summary);
                    }
                    break;

                // Logit rows: constraint count when non-zero, responses row, then step size,
                // iterations, convergence and on-the-fly rows, then anchored scaling rows.
                case AnalysisSettingsEnum.MAXDIFF_LOGIT:
                    if (ScoresSettings.Constraints.Count > 0)
                    {
                        settingsSummary.Add(new BasicSettingViewModel { Label = "Number of Constraints", Value = ScoresSettings.Constraints.Count.ToString() });
                    }
                    // Logit-specific rows are gathered separately and appended after the responses
                    // row, which is added straight to the result.
                    var logitSummaryCollection = new ObservableCollection<BasicSettingViewModel>();
                    // Step size and convergence limit are only listed when they differ from their
                    // defaults; the iteration count is always listed.
                    if (LogitSettings.StepValue != LogitSettings.StepValueDefaults.Value)
                    {
                        logitSummaryCollection.Add(new BasicSettingViewModel { Label = "Step size", Value = LogitSettings.StepValue.ToString() });
                    }
                    logitSummaryCollection.Add(new BasicSettingViewModel { Label = "Maximum iterations", Value = LogitSettings.MaxIterations.ToString() });
                    if (LogitSettings.ConvergenceLimit != LogitSettings.ConvergenceLimitDefaults.Value)
                    {
                        logitSummaryCollection.Add(new BasicSettingViewModel { Label = "Convergence limit", Value = LogitSettings.ConvergenceLimit.ToString() });
                    }

                    var logitBestWorstType = LogitSettings.BestWorstTaskType;
                    // Same best/worst text mapping as for HB, applied to the logit settings.
                    settingsSummary.Add(new BasicSettingViewModel { Label = "Responses to include", Value = logitBestWorstType == global::BRASATEC.Analysis.Build.Cbc.Abstractions.CbcBestWorstBuildOptions.BestAndWorst ? "Best and Worst" : ((logitBestWorstType == global::BRASATEC.Analysis.Build.Cbc.Abstractions.CbcBestWorstBuildOptions.BestOnly) ? "Best only" : "Worst only") });

                    if (RecreateOnTheFly)
                    {
                        logitSummaryCollection.Add(new BasicSettingViewModel { Label = "Recreate on-the-fly scores", Value = "Yes" });
                    }

                    foreach (var summary in logitSummaryCollection)
                    {
                        settingsSummary.Add(summary);
                    }

                    // The variable is reused for the anchored scaling rows once the logit rows
                    // have been copied.
                    logitSummaryCollection = GetAnchoredScalingSettingsSummary();
                    foreach (var summary in logitSummaryCollection)
                    {
                        settingsSummary.Add(summary);
                    }
                    break;

                // Latent class rows: constraint count when non-zero, the latent class settings
                // summary, anchored scaling rows, then the responses row last.
                case AnalysisSettingsEnum.MAXDIFF_LATENTCLASS:
                    settingsSummary = new ObservableCollection<BasicSettingViewModel>();
                    if (ScoresSettings.Constraints.Count > 0)
                    {
                        settingsSummary.Add(new BasicSettingViewModel { Label = "Number of Constraints", Value = ScoresSettings.Constraints.Count.ToString() });
                    }
                    // Copies the rows returned by the latent class settings into a new collection
                    // before appending them.
                    var latentClassSettingsSummary = new ObservableCollection<BasicSettingViewModel>(this.LatentClassSettings.GetAnalysisSettingsSummary(true));
                    foreach (var summary in latentClassSettingsSummary)
                    {
                        settingsSummary.Add(summary);
                    }

                    var anchoredSummaryCollectionLC = GetAnchoredScalingSettingsSummary();
                    foreach (var summary in anchoredSummaryCollectionLC)
                    {
                        settingsSummary.Add(summary);
                    }

                    var lcBestWorstType = LatentClassSettings.BestWorstTaskType;
                    settingsSummary.Add(new BasicSettingViewModel { Label = "Responses to include", Value = lcBestWorstType == global::BRASATEC.Analysis.Build.Cbc.Abstractions.CbcBestWorstBuildOptions.BestAndWorst ? "Best and Worst" : ((lcBestWorstType == global::BRASATEC.Analysis.Build.Cbc.Abstractions.CbcBestWorstBuildOptions.BestOnly) ? "Best only" : "Worst only") });

                    break;

                // Any analysis type other than the four MaxDiff types cannot be summarised.
                default:
                    throw new ArgumentOutOfRangeException("Invalid analysis type");
            }

            return settingsSummary;
        }
        /// <summary>
        /// Adds one row per anchored scaling flag that is on; as rows are only added for true
        /// flags, each row's value is "Yes", and both flags off gives an empty collection.
        /// </summary>
        private ObservableCollection<BasicSettingViewModel> GetAnchoredScalingSettingsSummary()
        {
            var settingSummary = new ObservableCollection<BasicSettingViewModel>();
            if (UseIndirectInAnalysis)
            {
                settingSummary.Add(new BasicSettingViewModel { Label = "Use Dual Response Indirect answers in analysis", Value = UseIndirectInAnalysis ? "Yes" : "No" });
            }
            if (UseDirectLogicInAnalysis)
            {
                settingSummary.Add(new BasicSettingViewModel {Label = "Use direct scaling in analysis",Value = UseDirectLogicInAnalysis ? "Yes" : "No"});
            }

            return settingSummary;
        }

        /// <summary>
        /// Builds the general exercise rows: name, filtered count, numbering variable, and filter
        /// and excluded sets when present.
        /// </summary>
        public override ObservableCollection<BasicSettingViewModel> GetExerciseSettingsSummary(string respondentCountMatchingFilter)
        {
            string numberingVariable = RespNumVar;
            // Sequential and internal numbering show their system column names; any other mode
            // shows the custom variable in RespNumVar.
            if (RespNumbering == ERespondentNumbering.Enum.SEQUENTIAL)
                numberingVariable = "sys_SequentialRespNum";
            else if (RespNumbering == ERespondentNumbering.Enum.INTERNAL)
                numberingVariable = "sys_RespNum";

            var settingsSummary = new ObservableCollection<BasicSettingViewModel>();
            // Unlike the other lookups in this class, the name comes from the study's
            // MaxDiffManager rather than the event manager listener.
            settingsSummary.Add(new BasicSettingViewModel { Label = "Exercise name", Value = GlobalVariablesSingleton.Study.MaxDiffManager.ExerciseById(ExerciseId).Name });
            settingsSummary.Add(new BasicSettingViewModel { Label = "Filtered respondent count", Value = respondentCountMatchingFilter });
            settingsSummary.Add(new BasicSettingViewModel { Label = "Respondent numbering", Value = numberingVariable});

            if (RespFilter.Count > 0)
            {
                settingsSummary.Add(new BasicSettingViewModel { Label = "Respondent filter", Value = String.Join(", ", RespFilter) });
            }
            if (m_oSetsNotIncluded.Count > 0)
            {
                // Stored indexes are zero-based and shown one-based: excluded [0, 3] reads "1, 4".
                settingsSummary.Add(new BasicSettingViewModel { Label = "Sets excluded", Value = string.Join(", ", m_oSetsNotIncluded.Select(v => v + 1)) });
            }

            return settingsSummary;
        }

        /// <summary>
        /// True for HB, logit and latent class, false for counts; any other type throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public override bool GeneratesUtilities(AnalysisSettingsEnum selectedAnalysisType)
        {
            bool retVal = false;

            switch (selectedAnalysisType)
            {
                case AnalysisSettingsEnum.MAXDIFF_HB:
                case AnalysisSettingsEnum.MAXDIFF_LOGIT:
                case AnalysisSettingsEnum.MAXDIFF_LATENTCLASS:
                    retVal = true;
                    break;
                case AnalysisSettingsEnum.MAXDIFF_COUNTS:
                    break;
                default:
                    throw new ArgumentOutOfRangeException("Invalid analysis type");
            }

            return retVal;
        }

        /// <summary>
        /// Builds a one-attribute model for the exercise, with one level per item of the exercise's
        /// parent list; the flag argument is not used here.
        /// </summary>
        public override BRASATEC.Data.Conjoint.Attributes.Abstractions.IAttributeModel GetAttributeModel(bool bExpandSummedPriceToPartWorth = false)
        {
            MaxDiffExercise exercise = ((MaxDiffManager)GlobalVariablesSingleton.EventManager.GetListener("MaxDiffManager")).ExerciseById(m_lExerciseId);
            // The level labels come from the parent list named by the exercise, looked up through
            // the study's list manager.
            PredefinedList parentList = GlobalVariablesSingleton.Study.ListManager.GetParentListByName(exercise.ListName);

            AttributeModel oAttributeModel = new AttributeModel();
            // Single continuous attribute, linear coding and descending rank order, named after
            // the exercise; it becomes attribute 0 used below.
            oAttributeModel.AddAttribute(exercise.Name, VariableDataType.Continuous, AttributeCodingMethod.Linear, AttributeRankOrder.Descending, false);

            for (int nListItemIndex = 0; nListItemIndex < parentList.Count; nListItemIndex++)
            {
                // Level values run from 1 upward: a three-item list gives levels 1, 2 and 3,
                // labelled from each item's friendly label with blank text replaced.
                oAttributeModel.AddAttributeLevel(0, parentList[nListItemIndex].FriendlyLabelOrDisplayTextIfNone.ReplaceBlankLevelText(), nListItemIndex + 1);
            }

            return oAttributeModel;
        }

        /// <summary>
        /// Returns without using the labels passed in; labels are only built by GetAttributeModel
        /// from the parent list.
        /// </summary>
        public override void SetAttributeModelLabels(List<KeyValuePair<string, List<string>>> attsAndLablesDictionary)
        {
            return;
        }

        /// <summary>
        /// True when the chosen analysis type has at least one report, utility or misc output
        /// option selected; unknown types throw ArgumentOutOfRangeException.
        /// </summary>
        public override bool WritesAnyOutputFiles(AnalysisSettingsEnum analysisType)
        {
            bool retVal = false;
            switch (analysisType)
            {
                // HB options live on HBSettings, counts and logit options on this object, and
                // latent class options on LatentClassSettings.
                case AnalysisSettingsEnum.MAXDIFF_HB:
                    retVal = HBSettings.FileWriteReportOptions.Any()
                           || HBSettings.FileWriteUtilityOptions.Any()
                           || HBSettings.FileWriteMiscOptions.Any();
                    break;
                case AnalysisSettingsEnum.MAXDIFF_COUNTS:
                    retVal = SelectedCountsReportFileOptions.Any()
                           || SelectedCountsUtilityFileOptions.Any()
                           || SelectedCountsMiscFileOptions.Any();
                    break;
                case AnalysisSettingsEnum.MAXDIFF_LOGIT:
                    retVal = SelectedLogitFileWriteReportOptions.Any()
                             || SelectedLogitFileWriteUtilityOptions.Any()
                             || SelectedLogitFileWriteMiscOptions.Any();
                    break;
                case AnalysisSettingsEnum.MAXDIFF_LATENTCLASS:
                    retVal = LatentClassSettings.SelectedReportFileOptions.Any()
                           || LatentClassSettings.SelectedUtilityFileOptions.Any()
                           || LatentClassSettings.SelectedMiscFileOptions.Any();
                    break;
                default:
                    throw new ArgumentOutOfRangeException("analysisType", analysisType, null);
            }
            return retVal;
        }

        /// <summary>
        /// Compares the whole settings object; the attribute-table outputs are always reported
        /// compatible with an empty list of incompatible runs, and the run name is not used.
        /// </summary>
        public override bool IsDirty(IExerciseAna ana, string strRunName, out bool bCompatibleAttributeTables, out List<KeyValuePair<List<string>, List<KeyValuePair<string, List<double>>>>> runsAndLevelsNotCompatible)
        {
            bCompatibleAttributeTables = true;
            runsAndLevelsNotCompatible = new List<KeyValuePair<List<string>, List<KeyValuePair<string, List<double>>>>>();
            // Dirty means any compared setting differs, using Equals below.
            return !Equals(ana);
        }

        /// <summary>
        /// Has no body, so a new attribute model leaves the settings unchanged.
        /// </summary>
        public override void SetAttributeModelValues(BRASATEC.Data.Conjoint.Attributes.Abstractions.IAttributeModel newModel)
        {
        }

        /// <summary>
        /// Reads the format number line, picks the matching reader, and for formats 1 to 4 asks the
        /// study file whether to convert before reading anything else.
        /// </summary>
        public override void Load(StudyFile studyFile, BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IProjectConversion projectConversion, params object[] p2)
        {
            // The first line is the number Save writes from m_lCurrentVersion.
            int version = studyFile.Stream.ReadLineInt32();

            Action<StudyFile> readFile = null;
            bool convert = true;
            switch (version)
            {
                // Current format, read without asking for conversion.
                case 5:
                    readFile = ReadStudyFileCurrentVersion;
                    convert = false;
                    break;

                // Formats 1 to 4 keep convert set to true and lack fields added in later formats;
                // those fields keep the values they held before the read.
                case 4:
                    readFile = ReadStudyFileVersion4;
                    break;

                case 3:
                    readFile = ReadStudyFileVersion3;
                    break;

                case 2:
                    readFile = ReadStudyFileVersion2;
                    break;

                case 1:
                    readFile = ReadStudyFileVersion1;
                    break;

                default:
                    throw new Exception(string.Format("Invalid study file version on line {0}.", studyFile.Stream.Line));
            }

            // Declining conversion aborts the load with StudyConversionCancelException before any
            // field is read.
            if (convert && !studyFile.ShouldConvert())
            {
                throw new StudyConversionCancelException("The study load has been canceled.");
            }

            // readFile is set in every non-throwing branch of the switch, so it is never null
            // here.
            readFile(studyFile);
        }

        /// <summary>
        /// Writes the format 5 layout, one value or block after another;
        /// ReadStudyFileCurrentVersion reads them back in this exact order, so any change must be
        /// made to both.
        /// </summary>
        public override void Save(StudyFile studyFile, params object[] p1)
        {
            // Format number first, so Load can choose the right reader.
            studyFile.Stream.WriteLine(m_lCurrentVersion);
            studyFile.Stream.WriteLine(m_lExerciseId);
            studyFile.Stream.WriteLine((int)RespNumbering);
            studyFile.Stream.WriteLine(RespNumVar);
            studyFile.Stream.WriteLine(ShowAdvanced);

            studyFile.Stream.WriteLineList(RespFilter);
            // Excluded set indexes are written as stored, zero-based.
            studyFile.Stream.WriteLineInt32Array(m_oSetsNotIncluded.ToArray());

            studyFile.Stream.WriteLine((int)m_enumResponsesToInclude);

            ScoresSettings.Save(studyFile);
            HBSettings.Save(studyFile);
            // Logit settings are written as one XML text block, read back by ReadTextBlock.
            studyFile.Stream.WriteTextBlock(XmlSerializer<LogitProjectSettings>.WriteToString(LogitSettings));
            LatentClassSettings.Save(studyFile);
            studyFile.Stream.WriteLine(UseIndirectInAnalysis);
            studyFile.Stream.WriteLine(UseDirectLogicInAnalysis);
            studyFile.Stream.WriteLineList(DirectLogic);
            studyFile.Stream.WriteLine(ShowCovarianceMatrix);
            studyFile.Stream.WriteLine(WeightField);
            // Each output option list is written as the integer values of its enum members, in
            // collection order.
            studyFile.Stream.WriteLineList(SelectedLogitFileWriteReportOptions.Select(v => ((int)v).ToString()).ToList());
            studyFile.Stream.WriteLineList(SelectedLogitFileWriteUtilityOptions.Select(v => ((int)v).ToString()).ToList());
            studyFile.Stream.WriteLineList(SelectedLogitFileWriteMiscOptions.Select(v => ((int)v).ToString()).ToList());
            studyFile.Stream.WriteLineList(SelectedCountsReportFileOptions.Select(v => ((int)v).ToString()).ToList());
            studyFile.Stream.WriteLineList(SelectedCountsUtilityFileOptions.Select(v => ((int)v).ToString()).ToList());
            studyFile.Stream.WriteLineList(SelectedCountsMiscFileOptions.Select(v => ((int) v).ToString()).ToList());
        }

        /// <summary>
        /// Mirrors Save for format 5, reading each line in the order it was written.
        /// </summary>
        private void ReadStudyFileCurrentVersion(StudyFile oStudyFile)
        {
            int[] plSets = null;
            m_lExerciseId = oStudyFile.Stream.ReadLineInt32();
            RespNumbering = (ERespondentNumbering.Enum)oStudyFile.Stream.ReadLineInt32();
            RespNumVar = oStudyFile.Stream.ReadLine();
            ShowAdvanced = oStudyFile.Stream.ReadLineBoolean();

            RespFilter = oStudyFile.Stream.ReadLineList();
            int plNumSets;
            // Only the first plNumSets entries of the returned array are copied into the exclusion
            // list.
            oStudyFile.Stream.ReadLineInt32Array(out plSets, out plNumSets);
            m_oSetsNotIncluded = new List<int>();
            for (int lSetIndex = 0; lSetIndex < plNumSets; lSetIndex++)
            {
                m_oSetsNotIncluded.Add(plSets[lSetIndex]);
            }

            m_enumResponsesToInclude = (EMaxdiffResponses.Enum)oStudyFile.Stream.ReadLineInt32();

            // These three sub-settings read their own lines into the existing objects, so the
            // instances created in the constructor must already be present.
            ScoresSettings.Load(oStudyFile);
            HBSettings.Load(oStudyFile);
            LogitSettings = XmlSerializer<LogitProjectSettings>.ReadFromString(oStudyFile.Stream.ReadTextBlock());
            LatentClassSettings.Load(oStudyFile);

            UseIndirectInAnalysis = oStudyFile.Stream.ReadLineBoolean();
            UseDirectLogicInAnalysis = oStudyFile.Stream.ReadLineBoolean();
            DirectLogic = oStudyFile.Stream.ReadLineList();
            ShowCovarianceMatrix = oStudyFile.Stream.ReadLineBoolean();
            WeightField = oStudyFile.Stream.ReadLine();
            // Each stored integer is parsed with Convert.ToInt32 and cast to the option enum;
            // non-numeric text throws FormatException.
            SelectedLogitFileWriteReportOptions =
                new ObservableCollection<ReportFileOptions>(
                    oStudyFile.Stream.ReadLineList().Select(v => (ReportFileOptions)Convert.ToInt32(v)));
            SelectedLogitFileWriteUtilityOptions =
                new ObservableCollection<UtilityFileOptions>(
                    oStudyFile.Stream.ReadLineList().Select(v => (UtilityFileOptions)Convert.ToInt32(v)));
            SelectedLogitFileWriteMiscOptions =
                new ObservableCollection<MiscFileOptions>(oStudyFile.Stream.ReadLineList().Select(v => (MiscFileOptions)Convert.ToInt32(v)));
            SelectedCountsReportFileOptions =
                new ObservableCollection<ReportFileOptions>(
                    oStudyFile.Stream.ReadLineList().Select(v => (ReportFileOptions)Convert.ToInt32(v)));
            SelectedCountsUtilityFileOptions =
                new ObservableCollection<UtilityFileOptions>(
                    oStudyFile.Stream.ReadLineList().Select(v => (UtilityFileOptions)Convert.ToInt32(v)));
            SelectedCountsMiscFileOptions =
                new ObservableCollection<MiscFileOptions>(
                    oStudyFile.Stream.ReadLineList().Select(v => (MiscFileOptions)Convert.ToInt32(v)));
        }

        /// <summary>
        /// Format 4 has the same layout as format 5 up to WeightField, but no output option lists;
        /// those collections keep their current contents.
        /// </summary>
        private void ReadStudyFileVersion4(StudyFile oStudyFile)
        {
            int[] plSets = null;
            m_lExerciseId = oStudyFile.Stream.ReadLineInt32();
            RespNumbering = (ERespondentNumbering.Enum)oStudyFile.Stream.ReadLineInt32();
            RespNumVar = oStudyFile.Stream.ReadLine();
            ShowAdvanced = oStudyFile.Stream.ReadLineBoolean();

            RespFilter = oStudyFile.Stream.ReadLineList();
            int plNumSets;
            oStudyFile.Stream.ReadLineInt32Array(out plSets, out plNumSets);
            m_oSetsNotIncluded = new List<int>();
            for (int lSetIndex = 0; lSetIndex < plNumSets; lSetIndex++)
            {
                m_oSetsNotIncluded.Add(plSets[lSetIndex]);
            }

            m_enumResponsesToInclude = (EMaxdiffResponses.Enum)oStudyFile.Stream.ReadLineInt32();

            ScoresSettings.Load(oStudyFile);
            HBSettings.Load(oStudyFile);
            LogitSettings = XmlSerializer<LogitProjectSettings>.ReadFromString(oStudyFile.Stream.ReadTextBlock());

            LatentClassSettings.Load(oStudyFile);
            UseIndirectInAnalysis = oStudyFile.Stream.ReadLineBoolean();
            UseDirectLogicInAnalysis = oStudyFile.Stream.ReadLineBoolean();
            DirectLogic = oStudyFile.Stream.ReadLineList();
            ShowCovarianceMatrix = oStudyFile.Stream.ReadLineBoolean();
            WeightField = oStudyFile.Stream.ReadLine();
        }

        /// <summary>
        /// Format 3 ends after the scores settings; HB, logit, latent class, anchored scaling,
        /// direct logic, covariance and weighting settings keep their current values.
        /// </summary>
        private void ReadStudyFileVersion3(StudyFile oStudyFile)
        {
            int[] plSets = null;
            m_lExerciseId = oStudyFile.Stream.ReadLineInt32();
            RespNumbering = (ERespondentNumbering.Enum)oStudyFile.Stream.ReadLineInt32();
            RespNumVar = oStudyFile.Stream.ReadLine();
            ShowAdvanced = oStudyFile.Stream.ReadLineBoolean();

            RespFilter = oStudyFile.Stream.ReadLineList();
            int plNumSets;
            oStudyFile.Stream.ReadLineInt32Array(out plSets, out plNumSets);
            m_oSetsNotIncluded = new List<int>();
            for (int lSetIndex = 0; lSetIndex < plNumSets; lSetIndex++)
            {
                m_oSetsNotIncluded.Add(plSets[lSetIndex]);
            }


            // The response choice line directly follows the excluded sets in this format.
            m_enumResponsesToInclude = (EMaxdiffResponses.Enum)oStudyFile.Stream.ReadLineInt32();
            ScoresSettings.Load(oStudyFile);

        }

        /// <summary>
        /// Format 2 has no respondent filter line, so RespFilter keeps its current value, and it
        /// holds a scores estimation type line that is read and discarded.
        /// </summary>
        private void ReadStudyFileVersion2(StudyFile oStudyFile)
        {
            int[] plSets = null;
            m_lExerciseId = oStudyFile.Stream.ReadLineInt32();
            RespNumbering = (ERespondentNumbering.Enum)oStudyFile.Stream.ReadLineInt32();
            RespNumVar = oStudyFile.Stream.ReadLine();
            ShowAdvanced = oStudyFile.Stream.ReadLineBoolean();

            // Read only to move the stream past the value; nothing keeps it.
            oStudyFile.Stream.ReadLineInt32(); // ScoresEstimationType

            int plNumSets;
            oStudyFile.Stream.ReadLineInt32Array(out plSets, out plNumSets);
            m_oSetsNotIncluded = new List<int>();
            for (int lSetIndex = 0; lSetIndex < plNumSets; lSetIndex++)
            {
                m_oSetsNotIncluded.Add(plSets[lSetIndex]);
            }

            m_enumResponsesToInclude = (EMaxdiffResponses.Enum)oStudyFile.Stream.ReadLineInt32();

            ScoresSettings.Load(oStudyFile);
        }

        /// <summary>
        /// Format 1 layout matches format 2, plus remapping of two numbering modes to OTHER with a
        /// fixed substitute column name.
        /// </summary>
        private void ReadStudyFileVersion1(StudyFile oStudyFile)
        {
            int[] plSets = null;
            //Up until version two, we had the __userName and __password columns. Output studies generated with them will
            //break when importing a data file, and the password will break CASRO data file standards. We need to convert these numbering options.

            m_lExerciseId = oStudyFile.Stream.ReadLineInt32();
            RespNumbering = (ERespondentNumbering.Enum)oStudyFile.Stream.ReadLineInt32();

            // For both remapped modes the stored variable line is still read and discarded so the
            // following lines stay aligned.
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

            oStudyFile.Stream.ReadLineInt32(); // ScoresEstimationType

            int plNumSets;
            oStudyFile.Stream.ReadLineInt32Array(out plSets, out plNumSets);
            m_oSetsNotIncluded = new List<int>();
            for (int lSetIndex = 0; lSetIndex < plNumSets; lSetIndex++)
            {
                m_oSetsNotIncluded.Add(plSets[lSetIndex]);
            }

            m_enumResponsesToInclude = (EMaxdiffResponses.Enum)oStudyFile.Stream.ReadLineInt32();

            ScoresSettings.Load(oStudyFile);
        }

        /// <summary>
        /// The object-returning Clone forwards to the typed Clone below.
        /// </summary>
        public override object Clone()
        {
            return ((ICloneable<CMaxDiffExerciseAna>)this).Clone();
        }

        /// <summary>
        /// Builds a new instance sharing the same services and copies each setting, cloning lists
        /// and sub-settings so the copy can be edited independently.
        /// </summary>
        CMaxDiffExerciseAna ICloneable<CMaxDiffExerciseAna>.Clone()
        {
            return new CMaxDiffExerciseAna(DialogService, LicenseManager, EventManager, DataManager)
            {
                ExerciseId = m_lExerciseId,
                SetsIncluded = this.SetsIncluded,
                RespFilter = RespFilter.Clone(),
                RespNumbering = RespNumbering,
                RespNumVar = RespNumVar,
                ShowAdvanced = ShowAdvanced,
                ResponsesToInclude = m_enumResponsesToInclude,
                ScoresSettings = ScoresSettings.Clone(),
                HBSettings = HBSettings.Clone(),
                LogitSettings = LogitSettings.Clone(),
                LatentClassSettings = LatentClassSettings.Clone(),
                UseDirectLogicInAnalysis = UseDirectLogicInAnalysis,
                UseIndirectInAnalysis = UseIndirectInAnalysis,
                DirectLogic = DirectLogic.Clone(),
                WeightField = WeightField,
                ShowCovarianceMatrix = ShowCovarianceMatrix,
                RecreateOnTheFly = RecreateOnTheFly,
                SelectedLogitFileWriteMiscOptions = new ObservableCollection<MiscFileOptions>(this.SelectedLogitFileWriteMiscOptions),
                SelectedLogitFileWriteReportOptions = new ObservableCollection<ReportFileOptions>(this.SelectedLogitFileWriteReportOptions),
                SelectedLogitFileWriteUtilityOptions = new ObservableCollection<UtilityFileOptions>(this.SelectedLogitFileWriteUtilityOptions),
                SelectedCountsMiscFileOptions = new ObservableCollection<MiscFileOptions>(this.SelectedCountsMiscFileOptions),
                SelectedCountsReportFileOptions = new ObservableCollection<ReportFileOptions>(this.SelectedCountsReportFileOptions),
                SelectedCountsUtilityFileOptions = new ObservableCollection<UtilityFileOptions>(this.SelectedCountsUtilityFileOptions)
            };
        }

        /// <summary>
        /// Compares every persisted setting of another CMaxDiffExerciseAna; an argument of another
        /// type makes the cast throw InvalidCastException, and null throws NullReferenceException
        /// on the first property access.
        /// </summary>
        public override bool Equals(object obj)
        {
            CMaxDiffExerciseAna m_cMaxDiffExerciseAna = (CMaxDiffExerciseAna)obj;

            // Logit settings are compared through their XML text, lists with SequenceEqual so
            // order counts, and ResponsesToInclude and SetsIncluded through their getters, which
            // query the exercise for both objects.
            return 
                ScoresSettings.Equals(m_cMaxDiffExerciseAna.ScoresSettings)
                && HBSettings.Equals(m_cMaxDiffExerciseAna.HBSettings)
                && XmlSerializer<LogitProjectSettings>.WriteToString(LogitSettings) == XmlSerializer<LogitProjectSettings>.WriteToString(m_cMaxDiffExerciseAna.LogitSettings)
                && LatentClassSettings.Equals(m_cMaxDiffExerciseAna.LatentClassSettings)
                && UseDirectLogicInAnalysis == m_cMaxDiffExerciseAna.UseDirectLogicInAnalysis
                && UseIndirectInAnalysis == m_cMaxDiffExerciseAna.UseIndirectInAnalysis
                && WeightField == m_cMaxDiffExerciseAna.WeightField
                && ShowCovarianceMatrix == m_cMaxDiffExerciseAna.ShowCovarianceMatrix
                && RecreateOnTheFly == m_cMaxDiffExerciseAna.RecreateOnTheFly
                && ExerciseId == m_cMaxDiffExerciseAna.ExerciseId
                && RespFilter.SequenceEqual(m_cMaxDiffExerciseAna.RespFilter)
                && RespNumbering == m_cMaxDiffExerciseAna.RespNumbering
                && RespNumVar == m_cMaxDiffExerciseAna.RespNumVar
                && ShowAdvanced == m_cMaxDiffExerciseAna.ShowAdvanced
                && DirectLogic.SequenceEqual(m_cMaxDiffExerciseAna.DirectLogic)
                && ResponsesToInclude == m_cMaxDiffExerciseAna.ResponsesToInclude
                && SetsIncluded.SequenceEqual(m_cMaxDiffExerciseAna.SetsIncluded)
                && SelectedLogitFileWriteReportOptions.SequenceEqual(m_cMaxDiffExerciseAna.SelectedLogitFileWriteReportOptions)
                && SelectedLogitFileWriteUtilityOptions.SequenceEqual(m_cMaxDiffExerciseAna.SelectedLogitFileWriteUtilityOptions)
                && SelectedLogitFileWriteMiscOptions.SequenceEqual(m_cMaxDiffExerciseAna.SelectedLogitFileWriteMiscOptions)
                && SelectedCountsReportFileOptions.SequenceEqual(m_cMaxDiffExerciseAna.SelectedCountsReportFileOptions)
                && SelectedCountsUtilityFileOptions.SequenceEqual(m_cMaxDiffExerciseAna.SelectedCountsUtilityFileOptions)
                && SelectedCountsMiscFileOptions.SequenceEqual(m_cMaxDiffExerciseAna.SelectedCountsMiscFileOptions);
        }

        /// <summary>
        /// Multiplies together the hash codes of the same members that Equals compares, starting
        /// from 71.
        /// </summary>
        public override int GetHashCode()
        {
            return 71
                   * ScoresSettings.GetHashCode()
                   * HBSettings.GetHashCode()
                   * LogitSettings.GetHashCode()
                   * LatentClassSettings.GetHashCode()
                   * UseDirectLogicInAnalysis.GetHashCode()
                   * UseIndirectInAnalysis.GetHashCode()
                   * WeightField.GetHashCode()
                   * ShowCovarianceMatrix.GetHashCode()
                   * RecreateOnTheFly.GetHashCode()
                   * ExerciseId.GetHashCode()
                   * RespFilter.GetHashCode()
                   * RespNumbering.GetHashCode()
                   * RespNumVar.GetHashCode()
                   * ShowAdvanced.GetHashCode()
                   * DirectLogic.GetHashCode()
                   * ResponsesToInclude.GetHashCode()
                   * SetsIncluded.GetHashCode()
                   * SelectedLogitFileWriteReportOptions.GetHashCode()
                   * SelectedLogitFileWriteUtilityOptions.GetHashCode()
                   * SelectedLogitFileWriteMiscOptions.GetHashCode()
                   * SelectedCountsReportFileOptions.GetHashCode()
                   * SelectedCountsUtilityFileOptions.GetHashCode()
                   * SelectedCountsMiscFileOptions.GetHashCode();
        }

        #endregion Public Methods
    }
}
