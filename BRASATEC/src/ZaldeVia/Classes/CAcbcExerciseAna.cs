/*
 * Keeps the analysis settings of one ACBC exercise and turns them into summary rows, option lists,
 * dirty checks and persisted state. These settings cover respondent numbering and filter, task
 * inclusion flags, per-analysis settings objects and interaction search file options. The exercise
 * itself is looked up through the study's ACBC manager by ExerciseId, so the id must be set before
 * any summary, attribute model or dirty check is asked for. State leaves the object by three
 * routes that must stay in step: the line-based study file (Save and the versioned readers), the
 * ISerializable pair, and Clone with Equals. GetExerciseSettingsSummary only caches a respondent
 * count, which the next GetTypeSpecificSettingsSummary call shows and then resets.
 */
using Prism.Commands;
using BRASATEC.LighthouseStudio.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Models;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Windows;
using MiscFileOptions = BRASATEC.ZaldeVia.Modules.MiscFileOptions;
using UtilityFileOptions = BRASATEC.ZaldeVia.Modules.UtilityFileOptions;
using ReportFileOptions = BRASATEC.ZaldeVia.Modules.ReportFileOptions;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.Extensions.Core;

namespace BRASATEC.ZaldeVia.Classes
{
    using global::WPF.Core;
    using global::BRASATEC.Data.Conjoint;
    using global::BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
    using global::ZalmeRex.Core;

    /// <summary>
    /// Settings holder for one ACBC exercise's analyses; besides the line-based study file it
    /// supports binary serialization through the ISerializable pair below, and value comparison
    /// through Equals, which IsDirty relies on.
    /// </summary>
    [Serializable]
    public class CAcbcExerciseAna : ExerciseAnaBase, Interfaces.IPersistant, BRASATEC.Extensions.Core.ICloneable<CAcbcExerciseAna>, ICloneable, ISerializable, Interfaces.ISupportInteractionSettings
    {
        /// <summary>
        /// Version number that Save writes first; Load reads it back and routes 7 to
        /// ReadStudyFileCurrentVersion, so this constant, that reader and the Save field order must
        /// change together.
        /// </summary>
        const int CurrentVersion = 7;
        /// <summary>
        /// Starts with no exercise (id 0), all task types included and a 0.05 confidence interval,
        /// which is summarised as "95%". Numbering is internal on sys_RespNum, with no filter, no
        /// excluded BYO attributes and fresh settings objects. Older study file versions that lack
        /// a field leave these defaults in place.
        /// </summary>
        public CAcbcExerciseAna(BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions.IDialogService dialogService, BRASATEC.Desktop.Licensing.LicenseManager.ILicenseManager licenseManager, Interfaces.IEventManager eventManager, DataManager dataManager) : base(dialogService, licenseManager, eventManager, dataManager)
        {
            m_lExerciseId = 0;
            IncludeByo = true;
            IncludeScreener = true;
            IncludeTournament = true;
            ConfidenceInterval = .05;
            HbuFile = "";
            ISTSelectedFileWriteReportOptions = new ObservableCollection<ReportFileOptions>();
            ISTSelectedFileWriteUtilityOptions = new ObservableCollection<UtilityFileOptions>();
            ISTSelectedFileWriteMiscOptions = new ObservableCollection<MiscFileOptions>();
            SummedPriceRescale = 1.0;
            RespFilter = new List<string>();
            RespNumbering = ERespondentNumbering.Enum.INTERNAL;
            RespNumVar = "sys_RespNum";
            AcbcCountsReportSettings = new CAcbcCountsReportSettings();
            ByoExcludedAtts = new List<int>();
            AcbcHbSettings = new CAcbcHbSettings();
            AcbcMonoRegSettings = new CAcbcMonoRegSettings();
            AcbcNoneThresholdSettings = new CAcbcNoneThresholdSettings();
            AttListAnaManager = new CAttListAnaManager();
        }
        /// <summary>
        /// Backing store for ExerciseId; Save, the readers and the serialization members write and
        /// read it directly.
        /// </summary>
        int m_lExerciseId;
        public override int ExerciseId
        {
            get { return m_lExerciseId; }
            set { m_lExerciseId = value; }
        }
        /// <summary>
        /// Respondent count text handed in by GetExerciseSettingsSummary.
        /// GetTypeSpecificSettingsSummary shows it once and then sets it to "-1", so a second
        /// summary without a fresh GetExerciseSettingsSummary call shows "-1", and one before any
        /// call shows null.
        /// </summary>
        private string m_cachedRespondentCountMatchingFilter;

        #region BRASATEC.ZaldeVia.Interfaces.ISupportInteractionSettings
        /// <summary>
        /// Tells the interaction search tool which exercise kind these settings belong to.
        /// </summary>
        Modules.EInteractionSearchToolExercise.Enum Interfaces.ISupportInteractionSettings.ExerciseType => Modules.EInteractionSearchToolExercise.Enum.ACBC;
        public List<string> RespFilter { get; set; }
        /// <summary>
        /// Column name that identifies respondents, built from the numbering choice and, for
        /// numeric numbering, the chosen variable.
        /// </summary>
        public override string RespondentNumbering
        {
            get { return RespondentNumberingHelpers.EnumToRespondentNumberingColumnName(RespNumbering, RespNumVar); }
        }
        public ERespondentNumbering.Enum RespNumbering { get; set; }
        public string RespNumVar { get; set; } //if RespNumbering is "numeric"
        public double SummedPriceRescale { get; set; }
        public CAcbcCountsReportSettings AcbcCountsReportSettings { get; set; }
        public CAcbcHbSettings AcbcHbSettings { get; set; }
        public CAcbcMonoRegSettings AcbcMonoRegSettings { get; set; }
        public CAcbcNoneThresholdSettings AcbcNoneThresholdSettings { get; set; }
        public CAttListAnaManager AttListAnaManager { get; set; }
        public List<int> ByoExcludedAtts { get; set; }
        public bool IncludeByo { get; set; }
        public bool IncludeScreener { get; set; }
        public bool IncludeTournament { get; set; }
        public double ConfidenceInterval { get; set; }
        public string HbuFile { get; set; }
        public ObservableCollection<ReportFileOptions> ISTSelectedFileWriteReportOptions { get; set; }
        public ObservableCollection<UtilityFileOptions> ISTSelectedFileWriteUtilityOptions { get; set; }
        public ObservableCollection<MiscFileOptions> ISTSelectedFileWriteMiscOptions { get; set; }
        #endregion

        /// <summary>
        /// Computed anew on each read: builds a respondent view with the current numbering and
        /// filter, applies the filter against the loaded data, and returns the resulting count as
        /// text. Any exception while applying the filter becomes the fixed text "N/A (Filter
        /// errors)" instead of reaching the caller.
        /// </summary>
        public override string RespondentCountMatchingFilter
        {
            get
            {
                var oRespondentsDataView = new RespondentsDataView(LicenseManager) {Numbering = RespNumbering, NumberingField = RespNumVar};
                string result;
                try
                {
                    // The last argument tells the view whether the study counts as a sample ACBC
                    // study.
                    oRespondentsDataView.SetView(RespFilter, DataManager, DialogService, SampleChecker.IsSampleAcbcStudy(LicenseManager, DialogService, DataManager, true));
                    result = oRespondentsDataView.Count.ToString();
                }
                catch
                {
                    result = "N/A (Filter errors)";
                }

                return result;
            }
        }

        public override ExerciseType ExerciseType => ExerciseType.ACBC;

        /// <summary>
        /// Lists the analyses offered for this exercise as display name and setting kind, in menu
        /// order. None Threshold appears only when the exercise design has calibration items
        /// (NumCalibs above zero). For example, a design with NumCalibs 0 yields four entries, and
        /// one with NumCalibs 3 yields five.
        /// </summary>
        public override List<KeyValuePair<string, AnalysisSettingsEnum>> GetAnalysisOptions()
        {
            List<KeyValuePair<string, AnalysisSettingsEnum>> analysisOptions = new List<KeyValuePair<string, AnalysisSettingsEnum>>();
            analysisOptions.Add(new KeyValuePair<string, AnalysisSettingsEnum>("Counts", AnalysisSettingsEnum.ACBC_COUNTS_REPORT));
            analysisOptions.Add(new KeyValuePair<string, AnalysisSettingsEnum>("HB", AnalysisSettingsEnum.ACBC_HB));
            analysisOptions.Add(new KeyValuePair<string, AnalysisSettingsEnum>("Monotone Regression", AnalysisSettingsEnum.ACBC_MONOREG));
            // Looks up the exercise by id, which assumes the study holds an exercise with that id.
            if (GlobalVariablesSingleton.Study.AcbcManager.ExerciseById(ExerciseId).DesignParams.NumCalibs > 0)
            {
                analysisOptions.Add(new KeyValuePair<string, AnalysisSettingsEnum>("None Threshold", AnalysisSettingsEnum.ACBC_NONE_THRESHOLD));
            }

            analysisOptions.Add(new KeyValuePair<string, AnalysisSettingsEnum>("Interaction Search", AnalysisSettingsEnum.ACBC_INTERACTION_SEARCH));
            return analysisOptions;
        }

        /// <summary>
        /// Builds the summary rows for one analysis kind. Shared rows (name, filtered count,
        /// numbering, filter, attribute coding) are skipped for None Threshold, and task-inclusion
        /// rows are also skipped for the counts report. The chosen settings object then adds its
        /// own rows. A kind outside the five ACBC ones throws ArgumentOutOfRangeException after the
        /// shared rows have been built.
        /// </summary>
        public override ObservableCollection<BasicSettingViewModel> GetTypeSpecificSettingsSummary(AnalysisSettingsEnum selectedAnalysisType)
        {
            var groupsSummary = new ObservableCollection<BasicSettingViewModel>();
            if (selectedAnalysisType != AnalysisSettingsEnum.ACBC_NONE_THRESHOLD)
            {
                // Internal and sequential numbering show fixed system column names; any other
                // numbering shows the variable held in RespNumVar.
                var respNumVariableTmp = RespNumVar;

                if (RespNumbering == ERespondentNumbering.Enum.INTERNAL)
                {
                    respNumVariableTmp = "sys_RespNum";
                }
                else if (RespNumbering == ERespondentNumbering.Enum.SEQUENTIAL)
                {
                    respNumVariableTmp = "sys_SequentialRespNum";
                }

                groupsSummary.Add(new BasicSettingViewModel { Label = "Exercise name", Value = GlobalVariablesSingleton.Study.AcbcManager.ExerciseById(ExerciseId).Name });
                // Shows the count cached by GetExerciseSettingsSummary and then resets the cache
                // to "-1", so exactly this one summary consumes the value.
                groupsSummary.Add(new BasicSettingViewModel { Label = "Filtered respondent count", Value = m_cachedRespondentCountMatchingFilter });
                m_cachedRespondentCountMatchingFilter = "-1";

                groupsSummary.Add(new BasicSettingViewModel { Label = "Respondent numbering", Value = respNumVariableTmp });

                // The filter row appears only when at least one filter expression is set; the
                // expressions are joined with ", ".
                if (RespFilter.Count > 0)
                {
                    groupsSummary.Add(new BasicSettingViewModel { Label = "Respondent filter", Value = String.Join(", ", RespFilter) });
                }

                // Attribute summaries are joined with newlines into one row. Three attributes give
                // "A\nB\nC" with no trailing newline, because the separator is written only before
                // the second and later entries.
                var attrTable = (AttributeModel)GetAttributeModel();
                var atts = new StringBuilder();
                string attSep = "";
                for (int i = 0; i < attrTable.AttributeCount; ++i)
                {
                    atts.Append(attSep);
                    atts.Append(attrTable.GetAttributeSummary(i));
                    attSep = "\n";
                }
                groupsSummary.Add(new BasicSettingViewModel { Label = "Attribute Coding", Value = atts.ToString() });
            }

            if (selectedAnalysisType != AnalysisSettingsEnum.ACBC_NONE_THRESHOLD && selectedAnalysisType != AnalysisSettingsEnum.ACBC_COUNTS_REPORT)
            {
                if (ByoExcludedAtts.Count > 0)
                {
                    // Excluded BYO attributes are stored zero-based and shown one-based; for
                    // example, stored {0, 2} is shown as "1, 3".
                    groupsSummary.Add(new BasicSettingViewModel { Label = "Excluded BYO Attributes", Value = String.Join(", ", ByoExcludedAtts.Select(v => v + 1).ToArray()) });
                }

                // Rows for screener and tournament inclusion appear only when that task type is
                // excluded, so they read "No". An included task type adds no row.
                if (!IncludeScreener)
                {
                    groupsSummary.Add(new BasicSettingViewModel { Label = "Include Screener Tasks", Value = !IncludeScreener ? "No" : "Yes" });
                }

                if (!IncludeTournament)
                {
                    groupsSummary.Add(new BasicSettingViewModel { Label = "Include Tournament Tasks", Value = !IncludeTournament ? "No" : "Yes" });
                }
            }

            // The chosen analysis adds its own rows after the shared ones, so shared rows come
            // first on screen.
            switch (selectedAnalysisType)
            {
                case AnalysisSettingsEnum.ACBC_HB:
                    foreach (var setting in AcbcHbSettings.GetAnalysisSettingsSummary())
                    {
                        groupsSummary.Add(setting);
                    }
                    break;
                case AnalysisSettingsEnum.ACBC_MONOREG:
                    foreach (var setting in AcbcMonoRegSettings.GetAnalysisSettingsSummary())
                    {
                        groupsSummary.Add(setting);
                    }
                    break;
                case AnalysisSettingsEnum.ACBC_NONE_THRESHOLD:
                    foreach (var setting in AcbcNoneThresholdSettings.GetAnalysisSettingsSummary())
                    {
                        groupsSummary.Add(setting);
                    }
                    break;
                case AnalysisSettingsEnum.ACBC_COUNTS_REPORT:
                    foreach (var setting in AcbcCountsReportSettings.GetAnalysisSettingsSummary())
                    {
                        groupsSummary.Add(setting);
                    }
                    break;
                case AnalysisSettingsEnum.ACBC_INTERACTION_SEARCH:
                    // The interaction search keeps its confidence interval and HBU file on this
                    // class rather than in a settings object; the file row is left out when no
                    // file is set.
                    groupsSummary.Add(new BasicSettingViewModel() { Label = "Confidence interval", Value = ConfidenceIntervalAsPercentage() });
                    if (!string.IsNullOrEmpty(HbuFile))
                    {
                        groupsSummary.Add(new BasicSettingViewModel() { Label = "Hbu file", Value = HbuFile });
                    }

                    break;
                default:
                    throw new ArgumentOutOfRangeException("Invalid analysis type");
            }

            return groupsSummary;
        }

        /// <summary>
        /// Turns the stored significance level into confidence text by exact comparison: 0.1 gives
        /// "90%", 0.05 gives "95%" and 0.01 gives "99%". Any other value, such as 0.02, gives an
        /// empty string, and the summary row then has no value.
        /// </summary>
        private string ConfidenceIntervalAsPercentage()
        {
            var result = string.Empty;
            if (ConfidenceInterval == 0.1)
            {
                result = "90%";
            }
            else if (ConfidenceInterval == 0.05)
            {
                result = "95%";
            }
            else if (ConfidenceInterval == 0.01)
            {
                result = "99%";
            }

            return result;
        }

        /// <summary>
        /// Adds no rows of its own; it only stores the count text for the next
        /// GetTypeSpecificSettingsSummary call, so that call must come after this one.
        /// </summary>
        public override ObservableCollection<BasicSettingViewModel> GetExerciseSettingsSummary(string respondentCountMatchingFilter)
        {
            m_cachedRespondentCountMatchingFilter = respondentCountMatchingFilter;
            return new ObservableCollection<BasicSettingViewModel>();
        }

        /// <summary>
        /// HB, monotone regression and None Threshold produce utilities; the counts report and
        /// interaction search do not. Any other kind throws ArgumentOutOfRangeException rather than
        /// returning false.
        /// </summary>
        public override bool GeneratesUtilities(AnalysisSettingsEnum selectedAnalysisType)
        {
            bool bGeneratesUtilities = false;
            switch (selectedAnalysisType)
            {
                case AnalysisSettingsEnum.ACBC_HB:
                case AnalysisSettingsEnum.ACBC_MONOREG:
                case AnalysisSettingsEnum.ACBC_NONE_THRESHOLD:
                    bGeneratesUtilities = true;
                    break;
                case AnalysisSettingsEnum.ACBC_COUNTS_REPORT:
                case AnalysisSettingsEnum.ACBC_INTERACTION_SEARCH:
                    break;
                default:
                    throw new ArgumentOutOfRangeException("Invalid analysis type");
            }

            return bGeneratesUtilities;
        }

        /// <summary>
        /// Builds the report attribute table from this instance's attribute list settings and the
        /// exercise found by ExerciseId; the flag asks the builder to expand a summed price
        /// attribute to part-worth coding.
        /// </summary>
        public override BRASATEC.Data.Conjoint.Attributes.Abstractions.IAttributeModel GetAttributeModel(bool bExpandSummedPriceToPartWorth = false)
        {
            return AcbcExerciseAna.CreateReportAttributeTable(AttListAnaManager,
                GlobalVariablesSingleton.Study.AcbcManager.ExerciseById(ExerciseId),
                bExpandSummedPriceToPartWorth);
        }

        public override void SetAttributeModelLabels(List<KeyValuePair<string, List<string>>> attsAndLablesDictionary)
        {
            /*
             * The user is not allowed to rename anything for ACBC studies
             */
        }
        
        /// <summary>
        /// Reports whether the chosen analysis will write any file: true as soon as one of its
        /// report, utility or misc option lists has an entry. For interaction search it checks the
        /// three option collections held on this class instead of a settings object.
        /// </summary>
        public override bool WritesAnyOutputFiles(AnalysisSettingsEnum analysisType)
        {
            bool bWritesAnyOutputFiles = false;
            switch (analysisType)
            {
                case AnalysisSettingsEnum.ACBC_HB:
                     bWritesAnyOutputFiles = AcbcHbSettings.FileWriteReportOptions.Any() ||
                            AcbcHbSettings.FileWriteUtilityOptions.Any() ||
                            AcbcHbSettings.FileWriteMiscOptions.Any();
                    break;
                case AnalysisSettingsEnum.ACBC_MONOREG:
                     bWritesAnyOutputFiles = AcbcMonoRegSettings.FileWriteReportOptions.Any() ||
                            AcbcMonoRegSettings.FileWriteUtilityOptions.Any() ||
                            AcbcMonoRegSettings.FileWriteMiscOptions.Any();
                    break;
                case AnalysisSettingsEnum.ACBC_NONE_THRESHOLD:
                     bWritesAnyOutputFiles = AcbcNoneThresholdSettings.FileWriteReportOptions.Any() ||
                           AcbcNoneThresholdSettings.FileWriteUtilityOptions.Any() ||
                           AcbcNoneThresholdSettings.FileWriteMiscOptions.Any();
                    break;
                case AnalysisSettingsEnum.ACBC_COUNTS_REPORT:
                     bWritesAnyOutputFiles = AcbcCountsReportSettings.FileWriteReportOptions.Any() ||
                           AcbcCountsReportSettings.FileWriteUtilityOptions.Any() ||
                           AcbcCountsReportSettings.FileWriteMiscOptions.Any();
                    break;
                    case AnalysisSettingsEnum.ACBC_INTERACTION_SEARCH:
                        bWritesAnyOutputFiles = ISTSelectedFileWriteReportOptions.Any() ||
                                                ISTSelectedFileWriteUtilityOptions.Any() ||
                                                ISTSelectedFileWriteMiscOptions.Any();
                        break;
                    default:
                    throw new ArgumentOutOfRangeException("analysisType", analysisType, null);
            }
            return bWritesAnyOutputFiles;
        }

        /// <summary>
        /// Returns true when these settings differ from the given ones, as judged by Equals. Only
        /// then does it check every other utility run of the same exercise, skipping the run named
        /// strRunName, for attribute level values compatible with this exercise's current table.
        /// Part-worth attributes are left out of that check, and the summed price index is passed
        /// along. The out list groups run names with the levels that did not match, and
        /// bCompatibleAttributeTables is false if any run failed.
        /// </summary>
        public override bool IsDirty(IExerciseAna ana, string strRunName, out bool bCompatibleAttributeTables, out List<KeyValuePair<List<string>, List<KeyValuePair<string, List<double>>>>> runsAndLevelsNotCompatible)
        {
            var result =Equals(ana);
            // The outs get their values first, so when nothing differs they stay true and an empty
            // list.
            bCompatibleAttributeTables = true;
            runsAndLevelsNotCompatible = new List<KeyValuePair<List<string>, List<KeyValuePair<string, List<double>>>>>();
            if (!result)
            {
                //If nothing is dirty, no need to run this...
                var oNewModel = GetAttributeModel();
                AcbcExercise ex = GlobalVariablesSingleton.Study.AcbcManager.ExerciseById(ExerciseId);
                // The summed price position lets the compatibility check treat that attribute
                // specially; -1 means the exercise has none.
                int nSummedPriceIndex = GetSummedPriceIndex(ex); //return -1 if no summed price attribute
                string strExName = ex.Name;
                // Runs are found by exercise name, so every saved run of this exercise takes part
                // in the check.
                List<UtilityRunModel> runs = RespondentsDataTable.ActiveRespondentsDataTable.GetUtilityRunsByExerciseName(strExName, false).ToList();
                foreach (UtilityRunModel orun in runs)
                {
                    if (orun.RunName != strRunName)
                    {
                        List<KeyValuePair<string, List<double>>> levelsNotCompatible;
                        // Each other run's own analysis settings build the table to compare
                        // against, so that run's stored coding is what counts.
                        bool bCompatibleTable = oNewModel.NonPartworthAttributesHaveCompatibleLevelValues(orun.Exercise.ExerciseAna.GetAttributeModel(), nSummedPriceIndex,
                                             out levelsNotCompatible);
                        if (!bCompatibleTable)
                        {
                            bCompatibleAttributeTables = false;
                            // If an entry already holds this very list instance (matched by
                            // reference, not content), that entry is removed and added again under
                            // its existing run-name key. Otherwise a new entry keyed by this run's
                            // name is added.
                            var preExistingKeyValue = runsAndLevelsNotCompatible.SingleOrDefault(v => ReferenceEquals(v.Value, levelsNotCompatible));
                            // A default pair has a null key and a null value, so comparing against
                            // it tells whether SingleOrDefault found a match.
                            if (!preExistingKeyValue.Equals(new KeyValuePair<List<string>, List<KeyValuePair<string, List<double>>>>()))
                            {
                                preExistingKeyValue = runsAndLevelsNotCompatible.Single(v => ReferenceEquals(v.Value, levelsNotCompatible));
                                List<string> lstRunsKey = preExistingKeyValue.Key;
                                runsAndLevelsNotCompatible.RemoveAll(v => ReferenceEquals(v.Key, lstRunsKey));
                                runsAndLevelsNotCompatible.Add(new KeyValuePair<List<string>, List<KeyValuePair<string, List<double>>>>(lstRunsKey, levelsNotCompatible));
                            }
                            else
                            {
                                runsAndLevelsNotCompatible.Add(new KeyValuePair<List<string>, List<KeyValuePair<string, List<double>>>>(new List<string>() { orun.RunName }, levelsNotCompatible));
                            }
                        }
                    }
                }
            }
            return !result;
        }

        /// <summary>
        /// Returns the position of the first summed price attribute in the exercise's attribute
        /// list, or -1 if there is none. For example, attributes of types [standard, standard,
        /// summed price] give 2.
        /// </summary>
        private int GetSummedPriceIndex(AcbcExercise oEx)
        {
            for (int i = 0; i < oEx.AttributeListManager.Attributes.Count; ++i)
            {
                var attType = oEx.AttributeListManager.Attributes[i].AttributeType;
                if (attType == AcbcAttributeType.SummedPrice)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Copies the level values and level counts of this exercise's current attribute table into
        /// the given model, leaving the work to UpdateAttributeLevelValuesAndCount.
        /// </summary>
        public override void SetAttributeModelValues(BRASATEC.Data.Conjoint.Attributes.Abstractions.IAttributeModel newModel)
        {
            var currentModel = GetAttributeModel();
            newModel.UpdateAttributeLevelValuesAndCount(currentModel);
        }

        /// <summary>
        /// The persistence interface forwards to the public overloads, and Load passes no project
        /// conversion.
        /// </summary>
        void Interfaces.IPersistant.Load(StudyFile studyFile)
        {
            Load(studyFile, null);
        }

        void Interfaces.IPersistant.Save(StudyFile studyFile)
        {
            Save(studyFile);
        }

        /// <summary>
        /// Reads the version line first and picks the matching reader. Version 7 is read directly;
        /// versions 1 to 6 are read only after studyFile.ShouldConvert() agrees, otherwise
        /// StudyConversionCancelException is thrown and nothing past the version line is read. An
        /// unknown version throws with the current stream line in the message. The conversion
        /// argument and extra parameters are not used here.
        /// </summary>
        public override void Load(StudyFile studyFile, BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IProjectConversion projectConversion, params object[] p2)
        {
            int lVersion = studyFile.Stream.ReadLineInt32();
            Action<StudyFile> readStudyFile;
            bool mustConvert = true;
            switch (lVersion)
            {
                case 7:
                    readStudyFile = ReadStudyFileCurrentVersion;
                    mustConvert = false;
                    break;
                case 6:
                    readStudyFile = ReadStudyFileVersion6;
                    break;
                case 5:
                    readStudyFile = ReadStudyFileVersion5;
                    break;
                case 4:
                    readStudyFile = ReadStudyFileVersion4;
                    break;
                case 3:
                    readStudyFile = ReadStudyFileVersion3;
                    break;
                case 2:
                    readStudyFile = ReadStudyFileVersion2;
                    break;
                case 1:
                    readStudyFile = ReadStudyFileVersion1;
                    break;
                default:
                    throw new Exception(string.Format("Invalid study file version on line {0}.", studyFile.Stream.Line));
            }

            if (mustConvert && !studyFile.ShouldConvert())
            {
                throw new StudyConversionCancelException("The study load has been canceled.");
            }

            readStudyFile(studyFile);
        }

        /// <summary>
        /// Writes the version and then each field on its own line, in the order
        /// ReadStudyFileCurrentVersion reads back. A field added here must be added at the same
        /// spot there, with CurrentVersion raised and a new reader for the old layout. The
        /// interaction search option collections are not part of this format.
        /// </summary>
        public override void Save(StudyFile studyFile, params object[] p1)
        {
            studyFile.Stream.WriteLine(CurrentVersion);

            studyFile.Stream.WriteLine(m_lExerciseId);
            studyFile.Stream.WriteLine((int)RespNumbering);
            studyFile.Stream.WriteLine(RespNumVar);
            // The filter is written as a list, which the readers take back with ReadLineList.
            studyFile.Stream.WriteLineList<string>(RespFilter);
            studyFile.Stream.WriteLine(IncludeByo);
            studyFile.Stream.WriteLine(IncludeScreener);
            studyFile.Stream.WriteLine(IncludeTournament);
            studyFile.Stream.WriteLine(SummedPriceRescale);
            studyFile.Stream.WriteLine(ConfidenceInterval);
            studyFile.Stream.WriteLine(HbuFile);
            // Nested managers and settings objects write their own blocks in turn, and their order
            // from here on must also match the reader.
            AttListAnaManager.Save(studyFile);
            // Written as an int array; the readers read an array back and turn it into a list.
            studyFile.Stream.WriteLineInt32Array(ByoExcludedAtts.ToArray());
            AcbcHbSettings.Save(studyFile);
            AcbcNoneThresholdSettings.Save(studyFile);
            AcbcCountsReportSettings.Save(studyFile);
            AcbcMonoRegSettings.Save(studyFile);
        }

        /// <summary>
        /// Reads the version 7 layout in exactly the order Save writes it.
        /// </summary>
        private void ReadStudyFileCurrentVersion(StudyFile oStudyFile)
        {
            m_lExerciseId = oStudyFile.Stream.ReadLineInt32();
            RespNumbering = (ERespondentNumbering.Enum)oStudyFile.Stream.ReadLineInt32();
            RespNumVar = oStudyFile.Stream.ReadLine();
            RespFilter = oStudyFile.Stream.ReadLineList();
            IncludeByo = oStudyFile.Stream.ReadLineBoolean();
            IncludeScreener = oStudyFile.Stream.ReadLineBoolean();
            IncludeTournament = oStudyFile.Stream.ReadLineBoolean();
            SummedPriceRescale = oStudyFile.Stream.ReadLineDouble();
            ConfidenceInterval = oStudyFile.Stream.ReadLineDouble();
            HbuFile = oStudyFile.Stream.ReadLine();
            AttListAnaManager.Load(oStudyFile);
            ByoExcludedAtts = oStudyFile.Stream.ReadLineInt32Array().ToList();
            AcbcHbSettings.Load(oStudyFile);
            AcbcNoneThresholdSettings.Load(oStudyFile);
            AcbcCountsReportSettings.Load(oStudyFile);
            AcbcMonoRegSettings.Load(oStudyFile);
        }
        
        /// <summary>
        /// Version 6 matches version 7 except for one extra integer after the attribute list block,
        /// which is read and discarded to keep the following lines aligned.
        /// </summary>
        private void ReadStudyFileVersion6(StudyFile oStudyFile)
        {
            m_lExerciseId = oStudyFile.Stream.ReadLineInt32();
            RespNumbering = (ERespondentNumbering.Enum)oStudyFile.Stream.ReadLineInt32();
            RespNumVar = oStudyFile.Stream.ReadLine();
            RespFilter = oStudyFile.Stream.ReadLineList();
            IncludeByo = oStudyFile.Stream.ReadLineBoolean();
            IncludeScreener = oStudyFile.Stream.ReadLineBoolean();
            IncludeTournament = oStudyFile.Stream.ReadLineBoolean();
            SummedPriceRescale = oStudyFile.Stream.ReadLineDouble();
            ConfidenceInterval = oStudyFile.Stream.ReadLineDouble();
            HbuFile = oStudyFile.Stream.ReadLine();
            AttListAnaManager.Load(oStudyFile);
            var lIterations = oStudyFile.Stream.ReadLineInt32();
            ByoExcludedAtts = oStudyFile.Stream.ReadLineInt32Array().ToList();
            AcbcHbSettings.Load(oStudyFile);
            AcbcNoneThresholdSettings.Load(oStudyFile);
            AcbcCountsReportSettings.Load(oStudyFile);
            AcbcMonoRegSettings.Load(oStudyFile);
        }
        
        /// <summary>
        /// Version 5 lacks the confidence interval and HBU file lines, so those keep the values
        /// they already held. It still carries the extra integer after the attribute list block,
        /// which is read and discarded.
        /// </summary>
        private void ReadStudyFileVersion5(StudyFile oStudyFile)
        {
            m_lExerciseId = oStudyFile.Stream.ReadLineInt32();
            RespNumbering = (ERespondentNumbering.Enum)oStudyFile.Stream.ReadLineInt32();
            RespNumVar = oStudyFile.Stream.ReadLine();
            RespFilter = oStudyFile.Stream.ReadLineList();
            IncludeByo = oStudyFile.Stream.ReadLineBoolean();
            IncludeScreener = oStudyFile.Stream.ReadLineBoolean();
            IncludeTournament = oStudyFile.Stream.ReadLineBoolean();
            SummedPriceRescale = oStudyFile.Stream.ReadLineDouble();
            AttListAnaManager.Load(oStudyFile);
            var lIterations = oStudyFile.Stream.ReadLineInt32();
            ByoExcludedAtts = oStudyFile.Stream.ReadLineInt32Array().ToList();
            AcbcHbSettings.Load(oStudyFile);
            AcbcNoneThresholdSettings.Load(oStudyFile);
            AcbcCountsReportSettings.Load(oStudyFile);
            AcbcMonoRegSettings.Load(oStudyFile);
        }

        /// <summary>
        /// Version 1 has no filter, summed price rescale, counts report or monotone regression
        /// blocks, so those keep the values they already held. Two integers are read and discarded
        /// to keep lines aligned: one after RespNumVar and one after the attribute list block.
        /// </summary>
        private void ReadStudyFileVersion1(StudyFile oStudyFile)
        {
            m_lExerciseId = oStudyFile.Stream.ReadLineInt32();
            RespNumbering = (ERespondentNumbering.Enum)oStudyFile.Stream.ReadLineInt32();
            RespNumVar = oStudyFile.Stream.ReadLine();
            var lIterations = oStudyFile.Stream.ReadLineInt32();
            IncludeByo = oStudyFile.Stream.ReadLineBoolean();
            IncludeScreener = oStudyFile.Stream.ReadLineBoolean();
            IncludeTournament = oStudyFile.Stream.ReadLineBoolean();
            AttListAnaManager.Load(oStudyFile);
            var lCurBatch = oStudyFile.Stream.ReadLineInt32();
            ByoExcludedAtts = oStudyFile.Stream.ReadLineInt32Array().ToList();
            AcbcHbSettings.Load(oStudyFile);
            AcbcNoneThresholdSettings.Load(oStudyFile);
        }

        /// <summary>
        /// Version 2 is the version 1 layout with the summed price rescale line added after the
        /// task flags.
        /// </summary>
        private void ReadStudyFileVersion2(StudyFile oStudyFile)
        {
            m_lExerciseId = oStudyFile.Stream.ReadLineInt32();
            RespNumbering = (ERespondentNumbering.Enum)oStudyFile.Stream.ReadLineInt32();
            RespNumVar = oStudyFile.Stream.ReadLine();
            var lIterations = oStudyFile.Stream.ReadLineInt32();
            IncludeByo = oStudyFile.Stream.ReadLineBoolean();
            IncludeScreener = oStudyFile.Stream.ReadLineBoolean();
            IncludeTournament = oStudyFile.Stream.ReadLineBoolean();
            SummedPriceRescale = oStudyFile.Stream.ReadLineDouble();
            AttListAnaManager.Load(oStudyFile);
            var lCurBatch = oStudyFile.Stream.ReadLineInt32();
            ByoExcludedAtts = oStudyFile.Stream.ReadLineInt32Array().ToList();
            AcbcHbSettings.Load(oStudyFile);
            AcbcNoneThresholdSettings.Load(oStudyFile);
        }

        /// <summary>
        /// Version 3 is the version 2 layout with the counts report settings block added at the
        /// end.
        /// </summary>
        private void ReadStudyFileVersion3(StudyFile oStudyFile)
        {
            m_lExerciseId = oStudyFile.Stream.ReadLineInt32();
            RespNumbering = (ERespondentNumbering.Enum)oStudyFile.Stream.ReadLineInt32();
            RespNumVar = oStudyFile.Stream.ReadLine();
            var lIterations = oStudyFile.Stream.ReadLineInt32();
            IncludeByo = oStudyFile.Stream.ReadLineBoolean();
            IncludeScreener = oStudyFile.Stream.ReadLineBoolean();
            IncludeTournament = oStudyFile.Stream.ReadLineBoolean();
            SummedPriceRescale = oStudyFile.Stream.ReadLineDouble();
            AttListAnaManager.Load(oStudyFile);
            var lCurBatch = oStudyFile.Stream.ReadLineInt32();
            ByoExcludedAtts = oStudyFile.Stream.ReadLineInt32Array().ToList();
            AcbcHbSettings.Load(oStudyFile);
            AcbcNoneThresholdSettings.Load(oStudyFile);
            AcbcCountsReportSettings.Load(oStudyFile);
        }
        
        /// <summary>
        /// Version 4 is the version 3 layout with the monotone regression settings block added.
        /// Where version 5 has the respondent filter, this layout has an integer that is read and
        /// discarded.
        /// </summary>
        private void ReadStudyFileVersion4(StudyFile oStudyFile)
        {
            m_lExerciseId = oStudyFile.Stream.ReadLineInt32();
            RespNumbering = (ERespondentNumbering.Enum)oStudyFile.Stream.ReadLineInt32();
            RespNumVar = oStudyFile.Stream.ReadLine();
            var lIterations = oStudyFile.Stream.ReadLineInt32();
            IncludeByo = oStudyFile.Stream.ReadLineBoolean();
            IncludeScreener = oStudyFile.Stream.ReadLineBoolean();
            IncludeTournament = oStudyFile.Stream.ReadLineBoolean();
            SummedPriceRescale = oStudyFile.Stream.ReadLineDouble();
            AttListAnaManager.Load(oStudyFile);
            var lCurBatch = oStudyFile.Stream.ReadLineInt32();
            ByoExcludedAtts = oStudyFile.Stream.ReadLineInt32Array().ToList();
            AcbcHbSettings.Load(oStudyFile);
            AcbcNoneThresholdSettings.Load(oStudyFile);
            AcbcCountsReportSettings.Load(oStudyFile);
            AcbcMonoRegSettings.Load(oStudyFile);
        }
        /// <summary>
        /// Maps each utility coding option to the matching attribute coding method, one to one. A
        /// value outside the five listed throws ArgumentOutOfRangeException.
        /// </summary>
        private static AttributeCodingMethod ToAttributeCoding(EUtilityCodingMethod.Enum p)
        {
            switch (p)
            {
                case EUtilityCodingMethod.Enum.EXCLUDED: return AttributeCodingMethod.Excluded;
                case EUtilityCodingMethod.Enum.LINEAR: return AttributeCodingMethod.Linear;
                case EUtilityCodingMethod.Enum.PART_WORTH: return AttributeCodingMethod.PartWorth;
                case EUtilityCodingMethod.Enum.LOG_LINEAR: return AttributeCodingMethod.LogLinear;
                case EUtilityCodingMethod.Enum.PIECEWISE: return AttributeCodingMethod.Piecewise;
                default: throw new ArgumentOutOfRangeException("invalid coding method");
            }
        }

        /// <summary>
        /// The public Clone goes through the typed interface implementation, so both clone routes
        /// build the copy the same way.
        /// </summary>
        public override object Clone()
        {
            return ((BRASATEC.Extensions.Core.ICloneable<CAcbcExerciseAna>)this).Clone();
        }
        /// <summary>
        /// Builds a new instance with the same services and copies every setting. Nested settings
        /// objects and the attribute list manager are cloned, and the int and filter lists become
        /// new lists. The three option collections become new collections holding the same
        /// elements. Adding to or removing from the copy's lists therefore leaves this instance's
        /// lists unchanged.
        /// </summary>
        CAcbcExerciseAna BRASATEC.Extensions.Core.ICloneable<CAcbcExerciseAna>.Clone()
        {
            CAcbcExerciseAna ana = new CAcbcExerciseAna(DialogService, LicenseManager, EventManager, DataManager)
            {
                AcbcCountsReportSettings = AcbcCountsReportSettings.Clone(),
                AcbcHbSettings = AcbcHbSettings.Clone(),
                AcbcMonoRegSettings = AcbcMonoRegSettings.Clone(),
                AcbcNoneThresholdSettings = AcbcNoneThresholdSettings.Clone(),
                AttListAnaManager = AttListAnaManager.Clone(),
                ByoExcludedAtts = new List<int>(ByoExcludedAtts),
                ExerciseId = m_lExerciseId,
                IncludeByo = IncludeByo,
                IncludeScreener = IncludeScreener,
                IncludeTournament = IncludeTournament,
                ConfidenceInterval = this.ConfidenceInterval,
                HbuFile = this.HbuFile,
                RespFilter = this.RespFilter.Clone(), 
                RespNumbering = this.RespNumbering,
                RespNumVar = RespNumVar,
                SummedPriceRescale = SummedPriceRescale,
                ISTSelectedFileWriteMiscOptions = new ObservableCollection<MiscFileOptions>(this.ISTSelectedFileWriteMiscOptions),
                ISTSelectedFileWriteReportOptions = new ObservableCollection<ReportFileOptions>(this.ISTSelectedFileWriteReportOptions),
                ISTSelectedFileWriteUtilityOptions = new ObservableCollection< UtilityFileOptions >(this.ISTSelectedFileWriteUtilityOptions)
            };
            return ana;
        }

        /// <summary>
        /// Non-generic ICloneable route, forwarding to the public Clone above.
        /// </summary>
        object System.ICloneable.Clone()
        {
            return Clone();
        }
        #region ISerializable members
        /// <summary>
        /// Rebuilds an instance from serialized data. The base gets null services, so a
        /// deserialized instance has no dialog service, license manager, event manager or data
        /// manager to use. Each key must match a name written in GetObjectData, or GetValue throws.
        /// </summary>
        public CAcbcExerciseAna(SerializationInfo info, StreamingContext context) : base(null, null, null, null)
        {
            m_lExerciseId = info.GetInt32("m_lExerciseId");
            IncludeByo = info.GetBoolean("IncludeByo");
            IncludeScreener = info.GetBoolean("IncludeScreener");
            IncludeTournament = info.GetBoolean("IncludeTournament");
            SummedPriceRescale = info.GetDouble("SummedPriceRescale");
            RespFilter  = (List<string>) info.GetValue("RespFilter",typeof(List<string>) );
            RespNumbering = (ERespondentNumbering.Enum) info.GetValue("RespNumbering", typeof(ERespondentNumbering.Enum));
            AcbcCountsReportSettings = (CAcbcCountsReportSettings) info.GetValue("AcbcCountsReportSettings",typeof(CAcbcCountsReportSettings));
            ByoExcludedAtts = (List<int>) info.GetValue("ByoExcludedAtts", typeof(List<int>));
            AcbcHbSettings = (CAcbcHbSettings)info.GetValue("AcbcHbSettings", typeof(CAcbcHbSettings));
            AcbcMonoRegSettings = (CAcbcMonoRegSettings)info.GetValue("AcbcMonoRegSettings", typeof(CAcbcMonoRegSettings));
            AcbcNoneThresholdSettings = (CAcbcNoneThresholdSettings)info.GetValue("AcbcNoneThresholdSettings", typeof(CAcbcNoneThresholdSettings));
            AttListAnaManager = (CAttListAnaManager)info.GetValue("AttListAnaManager", typeof(CAttListAnaManager));
            RespNumVar = info.GetString("RespNumVar");
            ConfidenceInterval = info.GetDouble("ConfidenceInterval");
            HbuFile = info.GetString("HbuFile");
            ISTSelectedFileWriteReportOptions = (ObservableCollection<ReportFileOptions>) info.GetValue("ISTSelectedFileWriteReportOptions", typeof(ObservableCollection<ReportFileOptions>));
            ISTSelectedFileWriteUtilityOptions = (ObservableCollection<UtilityFileOptions>) info.GetValue("ISTSelectedFileWriteUtilityOptions", typeof(ObservableCollection<UtilityFileOptions>));
            ISTSelectedFileWriteMiscOptions = (ObservableCollection<MiscFileOptions>) info.GetValue("ISTSelectedFileWriteMiscOptions", typeof(ObservableCollection<MiscFileOptions>));
        }

        /// <summary>
        /// Writes every setting, including the interaction search option collections, under fixed
        /// names that the serialization constructor reads back; renaming a key breaks reading of
        /// data written under the old name.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("m_lExerciseId", this.m_lExerciseId);
            info.AddValue("IncludeByo", this.IncludeByo);
            info.AddValue("IncludeScreener", this.IncludeScreener);
            info.AddValue("IncludeTournament", this.IncludeTournament);
            info.AddValue("SummedPriceRescale", this.SummedPriceRescale);
            info.AddValue("RespFilter", this.RespFilter);
            info.AddValue("RespNumbering", this.RespNumbering);
            info.AddValue("AcbcCountsReportSettings", this.AcbcCountsReportSettings);
            info.AddValue("ByoExcludedAtts", this.ByoExcludedAtts);
            info.AddValue("AcbcHbSettings", this.AcbcHbSettings);
            info.AddValue("AcbcMonoRegSettings", this.AcbcMonoRegSettings);
            info.AddValue("AcbcNoneThresholdSettings", this.AcbcNoneThresholdSettings);
            info.AddValue("AttListAnaManager", this.AttListAnaManager);
            info.AddValue("RespNumVar", this.RespNumVar);
            info.AddValue("ConfidenceInterval", this.ConfidenceInterval);
            info.AddValue("HbuFile", this.HbuFile);
            info.AddValue("ISTSelectedFileWriteReportOptions", ISTSelectedFileWriteReportOptions);
            info.AddValue("ISTSelectedFileWriteUtilityOptions", ISTSelectedFileWriteUtilityOptions);
            info.AddValue("ISTSelectedFileWriteMiscOptions", ISTSelectedFileWriteMiscOptions);
        }
        #endregion
        #region ICloneable
        /// <summary>
        /// Compares every setting that Save, Clone and serialization cover, with lists and
        /// collections compared element by element in order. The argument is cast directly to this
        /// class, so IsDirty must pass an instance of it.
        /// </summary>
        public override bool Equals(object obj)
        {
            CAcbcExerciseAna exB = (CAcbcExerciseAna)obj;
            return
                AttListAnaManager.Equals(exB.AttListAnaManager) &&
                AcbcHbSettings.Equals(exB.AcbcHbSettings) &&
                AcbcCountsReportSettings.Equals(exB.AcbcCountsReportSettings) &&
                AcbcMonoRegSettings.Equals(exB.AcbcMonoRegSettings) &&
                AcbcNoneThresholdSettings.Equals(exB.AcbcNoneThresholdSettings) &&
                 ExerciseId == exB.ExerciseId &&
                RespFilter.SequenceEqual(exB.RespFilter) &&
                RespNumbering == exB.RespNumbering &&
                RespNumVar == exB.RespNumVar &&
                IncludeByo == exB.IncludeByo &&
                IncludeScreener == exB.IncludeScreener &&
                IncludeTournament == exB.IncludeTournament &&
                SummedPriceRescale == exB.SummedPriceRescale &&
                ConfidenceInterval == exB.ConfidenceInterval &&
                HbuFile == exB.HbuFile &&
                ByoExcludedAtts.SequenceEqual(exB.ByoExcludedAtts) &&
                ISTSelectedFileWriteReportOptions.SequenceEqual(exB.ISTSelectedFileWriteReportOptions) &&
                ISTSelectedFileWriteUtilityOptions.SequenceEqual(exB.ISTSelectedFileWriteUtilityOptions) &&
                ISTSelectedFileWriteMiscOptions.SequenceEqual(exB.ISTSelectedFileWriteMiscOptions)
                ;

        }
        /// <summary>
        /// Combines the member hash codes by multiplying them together with the factor 71.
        /// </summary>
        public override int GetHashCode()
        {
            return 71 * AttListAnaManager.GetHashCode() *
                    AcbcHbSettings.GetHashCode() *
                    ExerciseId.GetHashCode() *
                    RespFilter.GetHashCode() *
                    RespNumbering.GetHashCode() *
                    RespNumVar.GetHashCode() *
                    AcbcCountsReportSettings.GetHashCode() *
                    AcbcMonoRegSettings.GetHashCode() * 
                    AcbcNoneThresholdSettings.GetHashCode() *
                    IncludeByo.GetHashCode() *
                    IncludeScreener.GetHashCode() *
                    IncludeTournament.GetHashCode() *
                    SummedPriceRescale.GetHashCode() *
                    ConfidenceInterval.GetHashCode() *
                    HbuFile.GetHashCode() *
                    ByoExcludedAtts.GetHashCode() *
                    ISTSelectedFileWriteReportOptions.GetHashCode() *
                    ISTSelectedFileWriteUtilityOptions.GetHashCode() *
                    ISTSelectedFileWriteMiscOptions.GetHashCode()
                    ;
        }
        #endregion
    }
}
