/*
 * Holds the analysis settings for one CVA exercise, chosen by ExerciseId, and turns them into
 * settings summaries, analysis inputs and study-file lines. Exercise data such as the name,
 * attribute model and scale range comes from the CvaManager lookup for that id, so the id must
 * match an existing exercise before those members run. Save writes a versioned run of lines that
 * ReadStudyFileCurrentVersion reads back in the same order, and Load sends older versions to their
 * own readers after asking for conversion. Clone, Equals and IsDirty together detect whether
 * edited settings differ from a stored copy, and Equals may fill in an unset scale range on both
 * objects while it compares.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BRASATEC.Analysis.Build.Cva.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Licensing.Abstractions;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.LighthouseStudio.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using IPersistProjectData = BRASATEC.ZaldeVia.Interfaces.IPersistProjectData;

#endregion

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// CVA Exercise Parent that holds exercise specific settings
    /// </summary>
    public class CvaExerciseAna : ExerciseAnaBase, ICloneable<CvaExerciseAna>, IPersistProjectData
    {
        #region Constants

        /// <summary>
        /// Version number that Save writes as the first line. Load reads a file with this version
        /// directly and without asking for conversion, so it must be raised whenever the Save
        /// layout changes and a reader for the old layout must be added.
        /// </summary>
        private const int CurrentVersion = 3;

        #endregion

        #region Fields

        /// <summary>
        /// Backing store for ExerciseId. The loaders, Save, Clone and GetAttributeModel read or
        /// write it directly rather than through the property.
        /// </summary>
        private int m_lExerciseId;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the constraints.
        /// </summary>
        /// <value>The constraints.</value>
        public CTupleArray Constraints { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [constraints from study].
        /// </summary>
        /// <value><c>true</c> if [constraints from study]; otherwise, <c>false</c>.</value>
        public bool ConstraintsFromStudy { get; set; }

        /// <summary>
        /// Gets or sets the CVA hb settings.
        /// </summary>
        /// <value>The CVA hb settings.</value>
        public CvaHbSettings CvaHbSettings { get; set; }

        /// <summary>
        /// Gets or sets the exercise id.
        /// </summary>
        /// <value>The exercise id.</value>
        public override int ExerciseId
        {
            get
            {
                return m_lExerciseId;
            }
            set
            {
                m_lExerciseId = value;
            }
        }

        /// <summary>
        /// Gets or sets the resp filter.
        /// </summary>
        /// <value>The resp filter.</value>
        public List<string> RespFilter { get; set; }

        /// <summary>
        /// Gets the column name of the resp numbering
        /// </summary>
        public override string RespondentNumbering => RespondentNumberingHelpers.EnumToRespondentNumberingColumnName(RespNumbering, RespNumVar);

        /// <summary>
        /// Gets or sets the resp numbering.
        /// </summary>
        /// <value>The resp numbering.</value>
        public ERespondentNumbering.Enum RespNumbering { get; set; }

        /// <summary>
        /// Gets or sets the response coding.
        /// </summary>
        /// <value>The response coding.</value>
        public CvaResponseCoding ResponseCoding { get; set; }

        /// <summary>
        /// Gets or sets the resp num var.
        /// </summary>
        /// <value>The resp num var.</value>
        public string RespNumVar { get; set; }

        /// <summary>
        /// Gets or sets the scale direction.
        /// </summary>
        /// <value>The scale direction.</value>
        public EScaleDirection.Enum ScaleDirection { get; set; }

        /// <summary>
        /// Gets or sets the scale min.
        /// </summary>
        /// <value>The scale min.</value>
        public double ScaleMin { get; set; }

        /// <summary>
        /// Gets or sets the scale max.
        /// </summary>
        /// <value>The scale max.</value>
        public double ScaleMax { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [show advanced].
        /// </summary>
        /// <value><c>true</c> if [show advanced]; otherwise, <c>false</c>.</value>
        public bool ShowAdvanced { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [show resp diagnostics].
        /// </summary>
        /// <value><c>true</c> if [show resp diagnostics]; otherwise, <c>false</c>.</value>
        public bool ShowRespDiagnostics { get; set; }

        /// <summary>
        /// Gets or sets the tasks not included.
        /// </summary>
        /// <value>The tasks not included.</value>
        public List<int> TasksNotIncluded { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether HB should use constraints
        /// </summary>
        public bool UseConstraintsHb { get; set; }

        /// <summary>
        /// Gets or sets the selected mono reg file write report options.
        /// </summary>
        /// <value>The selected mono reg file write report options.</value>
        public ObservableCollection<ReportFileOptions> SelectedMonoRegFileWriteReportOptions { get; set; }

        /// <summary>
        /// Gets or sets the selected mono reg file write utility options.
        /// </summary>
        /// <value>The selected mono reg file write utility options.</value>
        public ObservableCollection<UtilityFileOptions> SelectedMonoRegFileWriteUtilityOptions { get; set; }

        /// <summary>
        /// Gets or sets the selected mono reg file write misc options.
        /// </summary>
        /// <value>The selected mono reg file write misc options.</value>
        public ObservableCollection<MiscFileOptions> SelectedMonoRegFileWriteMiscOptions { get; set; }

        /// <summary>
        /// Gets or sets the selected OLS file write log options.
        /// </summary>
        /// <value>The selected OLS file write log options.</value>
        public ObservableCollection<ReportFileOptions> SelectedOlsFileWriteReportOptions { get; set; }

        /// <summary>
        /// Gets or sets the selected OLS file write utility options.
        /// </summary>
        /// <value>The selected OLS file write utility options.</value>
        public ObservableCollection<UtilityFileOptions> SelectedOlsFileWriteUtilityOptions { get; set; }

        /// <summary>
        /// Gets or sets the selected OLS file write misc options.
        /// </summary>
        /// <value>The selected OLS file write misc options.</value>
        public ObservableCollection<MiscFileOptions> SelectedOlsFileWriteMiscOptions { get; set; }

        #endregion

        #region Implementation of IExerciseAna

        /// <summary>
        ///     Computes the number of respondents matching the current resp filter
        /// </summary>
        public override string RespondentCountMatchingFilter
        {
            get
            {
                // The view gets the same numbering settings that the exercise uses, so the count
                // is taken over the respondent set that the analysis would see.
                var respondentsView = new RespondentsDataView(LicenseManager)
                {
                    Numbering = RespNumbering,
                    NumberingField = RespNumVar
                };

                string count;
                // Any exception while the filter is applied, including one thrown by the sample
                // check, becomes the text below instead of being raised, so callers always get a
                // displayable string.
                try
                {
                    respondentsView.SetView(RespFilter, DataManager, DialogService, SampleChecker.IsSampleCvaStudy(LicenseManager, DialogService, DataManager, true));
                    // The count is returned as text because the failure case has to fit the same
                    // string result.
                    count = respondentsView.Count.ToString();
                }
                catch
                {
                    count = "N/A (Filter errors)";
                }

                return count;
            }
        }

        /// <summary>
        /// Fixes this settings object to CVA, which decides which AnalysisSettingsEnum values the
        /// methods below accept.
        /// </summary>
        public override ExerciseType ExerciseType => ExerciseType.CVA;

        /// <summary>
        /// Pairs a display label with each analysis type. These are the three types that
        /// GeneratesUtilities, WritesAnyOutputFiles and GetTypeSpecificSettingsSummary accept
        /// without throwing.
        /// </summary>
        public override List<KeyValuePair<string, AnalysisSettingsEnum>> GetAnalysisOptions()
        {
            return new List<KeyValuePair<string, AnalysisSettingsEnum>>() {
                new KeyValuePair<string, AnalysisSettingsEnum>("HB", AnalysisSettingsEnum.CVA_HB),
                new KeyValuePair<string, AnalysisSettingsEnum>("Monotone Regression", AnalysisSettingsEnum.CVA_MONOREG),
                new KeyValuePair<string, AnalysisSettingsEnum>("OLS", AnalysisSettingsEnum.CVA_OLS),
            };
        }

        /// <summary>
        /// Does nothing for CVA, so the labels passed in stay as they were.
        /// </summary>
        public override void SetAttributeModelLabels(
           List<KeyValuePair<string, List<string>>> attsAndLablesDictionary) {

        }

        /// <summary>
        /// Builds the settings rows that depend on the chosen analysis type. For OLS and monotone
        /// regression the result holds only the constraints-source row. For HB it holds the HB
        /// settings summary, plus two constraint rows when UseConstraintsHb is set.
        /// </summary>
        public override ObservableCollection<ViewModels.BasicSettingViewModel> GetTypeSpecificSettingsSummary(AnalysisSettingsEnum selectedAnalysisType)
        {
            var settingsSummary = new ObservableCollection<ViewModels.BasicSettingViewModel>();

            // Added ahead of the switch for all types except HB. An unknown type still reaches the
            // switch and throws, so this row is never returned in that case.
            if (selectedAnalysisType != AnalysisSettingsEnum.CVA_HB)
            {
                settingsSummary.Add(new ViewModels.BasicSettingViewModel
                {
                    Label = "Constraints source",
                    Value = ConstraintsFromStudy ? "Study" : "Custom"
                });
            }

            switch (selectedAnalysisType)
            {
                case AnalysisSettingsEnum.CVA_HB:
                    // Replaces the collection built so far rather than adding to it, so HB rows
                    // start from the HB settings summary alone.
                    settingsSummary = new ObservableCollection<ViewModels.BasicSettingViewModel>(CvaHbSettings.GetAnalysisSettingsSummary().Select(x => new ViewModels.BasicSettingViewModel { Label = x.Key, Value = x.Value }));
                    // The constraint rows are shown only when HB uses constraints, so in this
                    // branch the Use constraints row always reads Yes.
                    if (UseConstraintsHb)
                    {
                        settingsSummary.Add(new ViewModels.BasicSettingViewModel
                        {
                            Label = "Use constraints for HB",
                            Value = UseConstraintsHb ? "Yes" : "No"
                        });
                        settingsSummary.Add(new ViewModels.BasicSettingViewModel
                        {
                            Label = "Constraints source",
                            Value = ConstraintsFromStudy ? "Study" : "Custom"
                        });
                    }
                    break;
                case AnalysisSettingsEnum.CVA_OLS:
                case AnalysisSettingsEnum.CVA_MONOREG:
                    break;
                default:
                    // Any type outside the three CVA types is rejected, matching
                    // GeneratesUtilities.
                    throw new ArgumentOutOfRangeException("Invalid analysis type");
            }

            return settingsSummary;
        }

        /// <summary>
        /// Builds the rows that every analysis type shares. The count is passed in, usually from
        /// RespondentCountMatchingFilter, so the possibly slow filter evaluation runs once per
        /// display. Optional rows appear only when they differ from the empty or default state.
        /// </summary>
        public override ObservableCollection<ViewModels.BasicSettingViewModel> GetExerciseSettingsSummary(string respondentCountMatchingFilter)
        {
            // Needs an exercise with this id in the study's CvaManager, because the name is read
            // from it straight away.
            var exercise = GlobalVariablesSingleton.Study.CvaManager.ExerciseById(ExerciseId);
            var exerciseName = exercise.Name;

            // Shows the fixed column name for the internal and sequential numbering modes and the
            // user-chosen variable for any other mode.
            var respNumVar = (RespNumbering == ERespondentNumbering.Enum.INTERNAL) ? "sys_RespNum" :
                                 (RespNumbering == ERespondentNumbering.Enum.SEQUENTIAL) ? "sys_SequentialRespNum" :
                                                                                           this.RespNumVar;

            var settingsSummary = new ObservableCollection<ViewModels.BasicSettingViewModel>
            {
                new ViewModels.BasicSettingViewModel
                {
                    Label = "Exercise name",
                    Value = exerciseName
                },
                new ViewModels.BasicSettingViewModel
                {
                    Label = "Filtered respondent count",
                    Value = respondentCountMatchingFilter
                },
                new ViewModels.BasicSettingViewModel
                {
                    Label = "Respondent numbering",
                    Value = respNumVar
                },
            };

            // An empty filter list adds no row.
            if (RespFilter.Count > 0)
            {
                settingsSummary.Add(new ViewModels.BasicSettingViewModel
                {
                    Label = "Respondent filter",
                    Value = string.Join(", ", RespFilter)
                });
            }

            // Stored task indices start at zero, so each one is shown plus one; for example
            // excluded tasks 0 and 3 display as "1, 4".
            if (TasksNotIncluded.Count > 0)
            {
                settingsSummary.Add(new ViewModels.BasicSettingViewModel
                {
                    Label = "Excluded tasks",
                    Value = string.Join(", ", TasksNotIncluded.Select(v => v + 1).ToArray())
                });
            }

            // The count row is shown only for custom constraints. When constraints come from the
            // study, the stored list is not what GetConstraintsForAnalysis uses.
            if (!ConstraintsFromStudy && Constraints.Count > 0)
            {
                settingsSummary.Add(new ViewModels.BasicSettingViewModel
                {
                    Label = "Number of constraints",
                    Value = Constraints.Count.ToString()
                });
            }

            // Both scale bounds are always shown, even when they are still the 0 and 0 that the
            // constructor sets.
            settingsSummary.Add(new ViewModels.BasicSettingViewModel
            {
                Label = "Scale minimum",
                Value = ScaleMin.ToString()
            });
            settingsSummary.Add(new ViewModels.BasicSettingViewModel
            {
                Label = "Scale maximum",
                Value = ScaleMax.ToString()
            });

            // Only a reversed direction adds a row; the standard direction is left out, just as
            // Logit is below.
            if (ScaleDirection == EScaleDirection.Enum.REVERSED)
            {
                settingsSummary.Add(new ViewModels.BasicSettingViewModel
                {
                    Label = "Scale direction",
                    Value = "Reversed"
                });
            }

            // Logit is the default coding and is left out of the summary. Any other value shows as
            // None or Zero-centered.
            if (ResponseCoding != CvaResponseCoding.Logit)
            {
                settingsSummary.Add(new ViewModels.BasicSettingViewModel
                {
                    Label = "Response coding",
                    Value = ResponseCoding == CvaResponseCoding.None ? "None" : "Zero-centered"
                });
            }

            return settingsSummary;
        }

        /// <summary>
        /// Reports true for every CVA analysis type and throws for any other type, so it works as a
        /// type check too.
        /// </summary>
        public override bool GeneratesUtilities(AnalysisSettingsEnum selectedAnalysisType)
        {
            var generatesUtils = false;
            switch (selectedAnalysisType)
            {
                case AnalysisSettingsEnum.CVA_HB:
                case AnalysisSettingsEnum.CVA_OLS:
                case AnalysisSettingsEnum.CVA_MONOREG:
                    generatesUtils = true;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("Invalid analysis type");
            }

            return generatesUtils;
        }


        /// <summary>
        /// Gets the attribute model from the Cva exercise
        /// </summary>
        public override IAttributeModel GetAttributeModel(bool bExpandSummedPriceToPartWorth = false)
        {
            // Ignores the summed-price flag and returns the model of the CVA exercise that the
            // stored id selects.
            return GlobalVariablesSingleton.Study.CvaManager.ExerciseById(m_lExerciseId).GetAttributeModel();
        }

        /// <summary>
        /// Each analysis type reads its own file-option selections. HB reads from CvaHbSettings,
        /// while OLS and monotone regression read the collections kept on this object. Output is
        /// written when at least one report, utility or misc option is selected.
        /// </summary>
        public override bool WritesAnyOutputFiles(AnalysisSettingsEnum analysisType)
        {
            bool canWriteOutputFiles = false;

            switch (analysisType)
            {
                case AnalysisSettingsEnum.CVA_HB:
                    canWriteOutputFiles = CvaHbSettings.SelectedFileWriteReportOptions.Any() ||
                                          CvaHbSettings.SelectedFileWriteUtilityOptions.Any() ||
                                          CvaHbSettings.SelectedFileWriteMiscOptions.Any();
                    break;
                case AnalysisSettingsEnum.CVA_OLS:
                    canWriteOutputFiles = SelectedOlsFileWriteReportOptions.Any() ||
                                                  SelectedOlsFileWriteUtilityOptions.Any() ||
                                                  SelectedOlsFileWriteMiscOptions.Any();
                    break;
                case AnalysisSettingsEnum.CVA_MONOREG:
                    canWriteOutputFiles = SelectedMonoRegFileWriteReportOptions.Any() ||
                                          SelectedMonoRegFileWriteUtilityOptions.Any() ||
                                          SelectedMonoRegFileWriteMiscOptions.Any();
                    break;
                default:
                    // Unlike the other switches, this one passes the parameter name and value to
                    // the exception.
                    throw new ArgumentOutOfRangeException(nameof(analysisType), analysisType, null);
            }

            return canWriteOutputFiles;
        }

        /// <summary>
        /// Reports dirty when the given settings are not equal to this object under Equals. For
        /// CVA, attribute tables are always reported compatible and no incompatible runs or levels
        /// are listed.
        /// </summary>
        public override bool IsDirty(
            IExerciseAna ana,
            string strRunName,
            out bool bCompatibleAttributeTables,
            out List<KeyValuePair<List<string>, List<KeyValuePair<string, List<double>>>>> runsAndLevelsNotCompatible)
        {
            bCompatibleAttributeTables = true;

            runsAndLevelsNotCompatible = new List<KeyValuePair<List<string>, List<KeyValuePair<string, List<double>>>>>();

            // The cast to object routes the call to the Equals override below, which requires ana
            // to be a CvaExerciseAna and may write scale values into both objects.
            return !Equals((object)ana);
        }

        /// <summary>
        /// Copies the level values and counts of the exercise's current attribute model into
        /// newModel, so the model to be run matches the exercise as defined now.
        /// </summary>
        public override void SetAttributeModelValues(IAttributeModel newModel)
        {
            var attModelToRun = GlobalVariablesSingleton.Study.CvaManager.ExerciseById(ExerciseId).GetAttributeModel();
            newModel.UpdateAttributeLevelValuesAndCount(attModelToRun);
        }

        #endregion

        #region State Persistence

        /// <summary>
        ///     Loads the specified study data file.
        /// </summary>
        /// <param name="studyFile">The study data file.</param>
        /// <param name="projectConversion"></param>
       public override void Load(StudyFile studyFile, IProjectConversion projectConversion, params object[] a)
        {
            // The first line of the block is always the version that Save wrote.
            var version = studyFile.Stream.ReadLineInt32();

            Action<StudyFile, IProjectConversion> readStudyFile;
            // Any version other than the current one needs conversion, so it stays true unless the
            // current-version case clears it.
            var needsConversion = true;

            switch (version)
            {
                case CurrentVersion:
                    readStudyFile = ReadStudyFileCurrentVersion;
                    needsConversion = false;
                    break;
                case 2:
                    readStudyFile = ReadStudyFileVersion2;
                    break;
                case 1:
                    readStudyFile = ReadStudyFileVersion1;
                    break;
                default:
                    // An unknown version stops the load and reports the stream's current line so
                    // the bad block can be found.
                    throw new Exception(string.Format("Invalid study file version on line {0}.", studyFile.Stream.Line));
            }

            // Older layouts are read only if the study file approves conversion for this project.
            // Otherwise the whole load is canceled before any field is changed.
            if (needsConversion && !studyFile.ShouldConvert(projectConversion))
                throw new StudyConversionCancelException("The study load has been canceled.");

            readStudyFile(studyFile, projectConversion);
        }

        /// <summary>
        ///     Saves the specified study data file.
        /// </summary>
        /// <param name="studyFile">The study data file.</param>
        public override void Save(StudyFile studyFile, params object[] a)
        {
            // Every write from here on must stay in the same order as ReadStudyFileCurrentVersion.
            // A line added or moved here without the matching read moves every later field into
            // the wrong property.
            studyFile.Stream.WriteLine(CurrentVersion);
            studyFile.Stream.WriteLine(m_lExerciseId);
            studyFile.Stream.WriteLine(UseConstraintsHb);
            studyFile.Stream.WriteLine(ConstraintsFromStudy);
            // Constraints writes its own block in the middle of the stream, and its Load reads
            // that block back at the same point.
            Constraints.Save(studyFile);
            studyFile.Stream.WriteLine(ShowRespDiagnostics);
            studyFile.Stream.WriteLine(ScaleMin);
            studyFile.Stream.WriteLine(ScaleMax);
            // Enums are stored as their integer values and cast back when read.
            studyFile.Stream.WriteLine((int) RespNumbering);
            studyFile.Stream.WriteLine(RespNumVar);

            // Response coding is written as a number: None as 1, ZeroCentered as 2 and Logit as 3,
            // the same codes that ReadLegacyResponseCoding maps back.
            switch (ResponseCoding)
            {
                case CvaResponseCoding.None:
                    studyFile.Stream.WriteLine(1);
                    break;
                case CvaResponseCoding.ZeroCentered:
                    studyFile.Stream.WriteLine(2);
                    break;
                case CvaResponseCoding.Logit:
                    studyFile.Stream.WriteLine(3);
                    break;
            }

            studyFile.Stream.WriteLine((int) ScaleDirection);
            studyFile.Stream.WriteLine(ShowAdvanced);
            // The filter list and the excluded-task array each use the stream's own list and array
            // formats, read back by ReadLineList and ReadLineInt32Array.
            studyFile.Stream.WriteLineList(RespFilter);
            studyFile.Stream.WriteLineInt32Array(TasksNotIncluded.ToArray());

            // The HB settings come last and write their own block, which the readers load as their
            // final step.
            this.CvaHbSettings.Save(studyFile, null);
        }

        /// <summary>
        ///     Reads the study file current version.
        /// </summary>
        /// <param name="oStudyFile">The o study file.</param>
        /// <param name="projectConversion"></param>
        private void ReadStudyFileCurrentVersion(StudyFile oStudyFile, IProjectConversion projectConversion)
        {
            m_lExerciseId = oStudyFile.Stream.ReadLineInt32();
            UseConstraintsHb = oStudyFile.Stream.ReadLineBoolean();
            ConstraintsFromStudy = oStudyFile.Stream.ReadLineBoolean();
            Constraints.Load(oStudyFile, projectConversion);
            ShowRespDiagnostics = oStudyFile.Stream.ReadLineBoolean();
            ScaleMin = oStudyFile.Stream.ReadLineDouble();
            ScaleMax = oStudyFile.Stream.ReadLineDouble();
            RespNumbering = (ERespondentNumbering.Enum) oStudyFile.Stream.ReadLineInt32();
            RespNumVar = oStudyFile.Stream.ReadLine();
            ResponseCoding = ReadLegacyResponseCoding(oStudyFile);
            ScaleDirection = (EScaleDirection.Enum)oStudyFile.Stream.ReadLineInt32();
            ShowAdvanced = oStudyFile.Stream.ReadLineBoolean();
            RespFilter = oStudyFile.Stream.ReadLineList();
            // The array read from the stream is copied into a new list, so TasksNotIncluded can be
            // changed later.
            TasksNotIncluded = new List<int>(oStudyFile.Stream.ReadLineInt32Array());
            CvaHbSettings.Load(oStudyFile, projectConversion, null);
        }

        /// <summary>
        /// Read version 2 of the cva study file
        /// </summary>
        /// <param name="oStudyFile"></param>
        private void ReadStudyFileVersion2(StudyFile oStudyFile, IProjectConversion projectConversion)
        {
            m_lExerciseId = oStudyFile.Stream.ReadLineInt32();
            UseConstraintsHb = oStudyFile.Stream.ReadLineBoolean();
            ConstraintsFromStudy = oStudyFile.Stream.ReadLineBoolean();
            Constraints.Load(oStudyFile, projectConversion);
            ShowRespDiagnostics = oStudyFile.Stream.ReadLineBoolean();
            ScaleMin = oStudyFile.Stream.ReadLineDouble();
            ScaleMax = oStudyFile.Stream.ReadLineDouble();
            RespNumbering = (ERespondentNumbering.Enum) oStudyFile.Stream.ReadLineInt32();
            RespNumVar = oStudyFile.Stream.ReadLine();
            ResponseCoding = ReadLegacyResponseCoding(oStudyFile);
            ScaleDirection = (EScaleDirection.Enum) oStudyFile.Stream.ReadLineInt32();
            ShowAdvanced = oStudyFile.Stream.ReadLineBoolean();
            RespFilter = oStudyFile.Stream.ReadLineList();
            // OLS iterations, not in use.
            oStudyFile.Stream.ReadLineInt32();
            TasksNotIncluded = new List<int>(oStudyFile.Stream.ReadLineInt32Array());
            CvaHbSettings.Load(oStudyFile, projectConversion, null);
        }

        /// <summary>
        /// Read version 1 of the cva study file
        /// </summary>
        /// <param name="oStudyFile"></param>
        private void ReadStudyFileVersion1(StudyFile oStudyFile, IProjectConversion projectConversion)
        {
            m_lExerciseId = oStudyFile.Stream.ReadLineInt32();
            UseConstraintsHb = oStudyFile.Stream.ReadLineBoolean();
            ConstraintsFromStudy = oStudyFile.Stream.ReadLineBoolean();
            Constraints.Load(oStudyFile, projectConversion);
            ShowRespDiagnostics = oStudyFile.Stream.ReadLineBoolean();
            ScaleMin = oStudyFile.Stream.ReadLineDouble();
            ScaleMax = oStudyFile.Stream.ReadLineDouble();
            RespNumbering = (ERespondentNumbering.Enum) oStudyFile.Stream.ReadLineInt32();
            RespNumVar = oStudyFile.Stream.ReadLine();
            ResponseCoding = ReadLegacyResponseCoding(oStudyFile); 
            ScaleDirection = (EScaleDirection.Enum) oStudyFile.Stream.ReadLineInt32();
            ShowAdvanced = oStudyFile.Stream.ReadLineBoolean();
            // Compare exercises, not in use.
            oStudyFile.Stream.ReadLineInt32();
            // OLS iterations, not in use.
            oStudyFile.Stream.ReadLineInt32();
            TasksNotIncluded = new List<int>(oStudyFile.Stream.ReadLineInt32Array());
            CvaHbSettings.Load(oStudyFile, projectConversion, null);
        }

        /// <summary>
        /// Turns a stored response-coding number into the enum. Both 0 and 1 map to None, 2 to
        /// ZeroCentered and 3 to Logit.
        /// </summary>
        private CvaResponseCoding ReadLegacyResponseCoding(StudyFile studyFile)
        {
            var code = studyFile.Stream.ReadLineInt32();

            switch (code)
            {
                case 0:
                case 1:
                    return CvaResponseCoding.None;
                case 2:
                    return CvaResponseCoding.ZeroCentered;
                case 3:
                    return CvaResponseCoding.Logit;
                default:
                    // Any other number stops the load with the bad code in the message.
                    throw new NotSupportedException(string.Format("Unknown response coding {0}.", code));
            }
        }

        #endregion

        #region DeepCopy and Clone

        /// <summary>
        ///     Clones this instance.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // Both Clone entry points return the same object; this one delegates to the typed
            // explicit implementation.
            return ((ICloneable<CvaExerciseAna>)this).Clone();
        }

        /// <summary>
        /// Builds a new instance with the same services and copies of the settings. Lists and
        /// collections are rebuilt, so adding or removing items in the clone leaves the original
        /// unchanged, while the elements they hold are the ones from the source collections.
        /// </summary>
        CvaExerciseAna ICloneable<CvaExerciseAna>.Clone()
        {
            return new CvaExerciseAna(DialogService, LicenseManager, EventManager, DataManager)
            {
                CvaHbSettings = CvaHbSettings.Clone(),
                UseConstraintsHb = UseConstraintsHb,
                ConstraintsFromStudy = ConstraintsFromStudy,
                Constraints = Constraints.Clone(),
                ExerciseId = m_lExerciseId,
                RespFilter = RespFilter.Select(x => string.Copy(x)).ToList(),
                RespNumbering = RespNumbering,
                ResponseCoding = ResponseCoding,
                RespNumVar = RespNumVar,
                ScaleDirection = ScaleDirection,
                ScaleMin = ScaleMin,
                ScaleMax = ScaleMax,
                ShowAdvanced = ShowAdvanced,
                ShowRespDiagnostics = ShowRespDiagnostics,

                TasksNotIncluded = new List<int>(TasksNotIncluded),
                SelectedMonoRegFileWriteMiscOptions = new ObservableCollection<MiscFileOptions>(SelectedMonoRegFileWriteMiscOptions),
                SelectedMonoRegFileWriteReportOptions = new ObservableCollection<ReportFileOptions>(SelectedMonoRegFileWriteReportOptions),
                SelectedMonoRegFileWriteUtilityOptions = new ObservableCollection<UtilityFileOptions>(SelectedMonoRegFileWriteUtilityOptions),
                SelectedOlsFileWriteMiscOptions = new ObservableCollection<MiscFileOptions>(SelectedOlsFileWriteMiscOptions),
                SelectedOlsFileWriteReportOptions = new ObservableCollection<ReportFileOptions>(SelectedOlsFileWriteReportOptions),
                SelectedOlsFileWriteUtilityOptions = new ObservableCollection<UtilityFileOptions>(SelectedOlsFileWriteUtilityOptions)
            };
        }

        #endregion

        #region Code for handling constraints, tasks not included

        /// <summary>
        ///     Gets the constraints for analysis.
        /// </summary>
        /// <param name="oAttMgr">AttributeManager used by Study.</param>
        /// <returns></returns>
        public CTupleArray GetConstraintsForAnalysis(AttributeManager oAttMgr)
        {
            CTupleArray oConstraintsForAnalysis = new CTupleArray();

            // With study constraints, the stored Constraints list is ignored, and every attribute
            // with a best-to-worst or worst-to-best a priori ranking adds one tuple for each
            // adjacent level pair.
            if (ConstraintsFromStudy)  // Copy from the exercise's validated attributes
            {
                for (int i = 0; i < oAttMgr.Count; i++)
                {
                    var apriori = oAttMgr[i].APrioriRanking;
                    if (apriori == AttributeRankOrder.BestToWorst || apriori == AttributeRankOrder.WorstToBest)
                        oConstraintsForAnalysis.Append(CreateAPrioriRankingConstraint(apriori, i, oAttMgr[i].LevelCount));
                }
            }
            else  // Generate the constraint manually from the stored constraint
            {
                // Custom constraints come in two stored forms. A two-value tuple holds an
                // attribute index and a rank order cast from its second value, and it is expanded
                // like a study ranking. A three-value tuple is already a single constraint and is
                // copied. Tuples of any other length are skipped.
                foreach (CTuple item in Constraints)
                {
                    if (item.Count == 2)
                    {
                        int attIdx = item[0];
                        // Skips entries that point past the current attribute count, so a
                        // constraint stored before attributes were removed cannot index outside
                        // oAttMgr.
                        if (attIdx >= oAttMgr.Count) continue;
                        var apriori = (AttributeRankOrder)item[1];
                        oConstraintsForAnalysis.Append(CreateAPrioriRankingConstraint(apriori, attIdx, oAttMgr[attIdx].LevelCount));
                    }
                    else if (item.Count == 3)
                        oConstraintsForAnalysis.Add(item.Clone());
                }
            }

            return oConstraintsForAnalysis;
        }

        /// <summary>
        ///     Gets the tasks to be included in the solution
        /// </summary>
        public List<int> GetTasksIncluded(int lNumTasksInExercise)
        {
            var retTasksIncluded = new List<int>();

            if (TasksNotIncluded.Count == 0)
            {
                //return all indices
                for (int i = 0; i < lNumTasksInExercise; ++i)
                    retTasksIncluded.Add(i);
            }
            else
            {
                int iNotIncluded = 0;
                for (int i = 0; i < lNumTasksInExercise; ++i)
                {
                    if (TasksNotIncluded[iNotIncluded] == i)
                    {
                        // The cursor stops on the last excluded index instead of running past the
                        // end, so later tasks are compared against that last value and are
                        // included.
                        if (iNotIncluded < TasksNotIncluded.Count - 1) iNotIncluded++;
                    }
                    else
                    {
                        retTasksIncluded.Add(i);
                    }
                }
            }
            return retTasksIncluded;
        }

        /// <summary>
        ///     Sets the tasks included
        /// </summary>
        /// <param name="lNumTasksInExercise"></param>
        /// <param name="oTasksIncluded"></param>
        public void SetTasksIncluded(int lNumTasksInExercise, List<int> oTasksIncluded)
        {
            // The list is replaced rather than cleared, so any list obtained earlier from
            // TasksNotIncluded is not changed.
            TasksNotIncluded = new List<int>();
            if (oTasksIncluded.Count == 0)
            {
                // all tasks
                for (int i = 0; i < lNumTasksInExercise; ++i)
                    TasksNotIncluded.Add(i);
                return;
            }

            var index = 0;
            for (var i = 0; i < lNumTasksInExercise; ++i)
            {
                if (oTasksIncluded[index] == i)
                {
                    // As in GetTasksIncluded, the cursor stays on the last included index once it
                    // gets there.
                    if (index < oTasksIncluded.Count - 1)
                        index++;
                }
                else
                {
                    TasksNotIncluded.Add(i);
                }
            }
        }

        /// <summary>
        /// Expands one attribute's rank order into a tuple for each adjacent level pair. For
        /// attribute 2 with 4 levels, best-to-worst gives (2,0,1), (2,1,2) and (2,2,3), and
        /// worst-to-best gives (2,1,0), (2,2,1) and (2,3,2). An attribute with one level or none
        /// gives an empty list.
        /// </summary>
        private static CTupleArray CreateAPrioriRankingConstraint(AttributeRankOrder enumAPriori, int lAttIdx, int lLevelCount)
        {
            CTupleArray retConstraints = new CTupleArray();

            for (int j = 0; j <= lLevelCount - 2; j++)
            {
                CTuple constraintItem = new CTuple();
                // Each tuple is sized to three slots before it is filled with the attribute index
                // and two level indices.
                constraintItem.Initialize(3);
                constraintItem[0] = lAttIdx;

                if (enumAPriori == AttributeRankOrder.BestToWorst)
                {
                    constraintItem[1] = j;
                    constraintItem[2] = j + 1;
                }
                else if (enumAPriori == AttributeRankOrder.WorstToBest)
                {
                    constraintItem[1] = j + 1;
                    constraintItem[2] = j;
                }

                retConstraints.Add(constraintItem);
            }
            return retConstraints;
        }

        #endregion

        #region Contructor

        /// <summary>
        ///     Initializes a new instance of the <see cref="CvaExerciseAna" /> class.
        /// </summary>
        public CvaExerciseAna(IDialogService dialogService, ILicenseManager licenseManager, IEventManager eventManager, DataManager dataManager) : base(dialogService, licenseManager, eventManager, dataManager)
        {
            // Defaults: constraints come from the study, HB ignores constraints, coding is Logit,
            // direction is standard and numbering is internal. The summaries leave out rows for
            // these defaults.
            ConstraintsFromStudy = true;
            UseConstraintsHb = false;
            Constraints = new CTupleArray();
            ShowAdvanced = false;

            ShowRespDiagnostics = false;
            // A scale of 0 to 0 means the range is not set. Equals replaces any equal min and max
            // with the exercise's own scale range.
            ScaleMin = 0.0;
            ScaleMax = 0.0;
            RespFilter = new List<string>();
            RespNumbering = ERespondentNumbering.Enum.INTERNAL;
            ResponseCoding = CvaResponseCoding.Logit;
            ScaleDirection = EScaleDirection.Enum.STANDARD;
            m_lExerciseId = 0;

            CvaHbSettings = new CvaHbSettings();

            // Starts empty rather than null, so Save, Clone, Equals and GetHashCode can use it
            // without a null check; all list and collection members are created here for the same
            // reason.
            RespNumVar = "";

            TasksNotIncluded = new List<int>();

            SelectedMonoRegFileWriteReportOptions = new ObservableCollection<ReportFileOptions>();
            SelectedMonoRegFileWriteUtilityOptions = new ObservableCollection<UtilityFileOptions>();
            SelectedMonoRegFileWriteMiscOptions = new ObservableCollection<MiscFileOptions>();

            SelectedOlsFileWriteReportOptions = new ObservableCollection<ReportFileOptions>();
            SelectedOlsFileWriteUtilityOptions = new ObservableCollection<UtilityFileOptions>();
            SelectedOlsFileWriteMiscOptions = new ObservableCollection<MiscFileOptions>();
        }

        #endregion

        /// <summary>
        ///     Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        ///     <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            var a = (CvaExerciseAna)obj;
            // The CvaManager is looked up through the event manager's listener registry under the
            // class name, not through the global study used elsewhere.
            var manager = (CvaManager)EventManager.GetListener(nameof(CvaManager));

            // A min equal to the max, such as the constructor's 0 and 0, is replaced with the
            // exercise's range. The new values are written into this object's properties, so a
            // later Save stores them.
            if (ScaleMin == ScaleMax)
            {
                double min, max;

                manager.ExerciseById(ExerciseId).GetScaleMinMax(out min, out max);
                ScaleMin = min;
                ScaleMax = max;
            }

            // The same replacement is made on the other object, which also changes it.
            if (a.ScaleMin == a.ScaleMax)
            {
                double min, max;
                manager.ExerciseById(a.ExerciseId).GetScaleMinMax(out min, out max);
                a.ScaleMin = min;
                a.ScaleMax = max;
            }

            // Lists and collections are compared element by element in order, so the same task
            // indices in a different order do not count as equal.
            return Constraints.Equals(a.Constraints) &&
                   CvaHbSettings.Equals(a.CvaHbSettings) &&
                   ConstraintsFromStudy == a.ConstraintsFromStudy &&
                   ShowRespDiagnostics == a.ShowRespDiagnostics &&
                   ScaleMin == a.ScaleMin &&
                   ScaleMax == a.ScaleMax &&
                   TasksNotIncluded.SequenceEqual(a.TasksNotIncluded) &&
                   ResponseCoding == a.ResponseCoding &&
                   ScaleDirection == a.ScaleDirection &&
                   ExerciseId == a.ExerciseId &&
                   RespFilter.SequenceEqual(a.RespFilter) &&
                   RespNumbering == a.RespNumbering &&
                   RespNumVar == a.RespNumVar &&
                   ShowAdvanced == a.ShowAdvanced &&
                   UseConstraintsHb == a.UseConstraintsHb &&
                   SelectedOlsFileWriteMiscOptions.SequenceEqual(a.SelectedOlsFileWriteMiscOptions) &&
                   SelectedOlsFileWriteReportOptions.SequenceEqual(a.SelectedOlsFileWriteReportOptions) &&
                   SelectedOlsFileWriteUtilityOptions.SequenceEqual(a.SelectedOlsFileWriteUtilityOptions) &&
                   SelectedMonoRegFileWriteReportOptions.SequenceEqual(a.SelectedMonoRegFileWriteReportOptions) &&
                   SelectedMonoRegFileWriteUtilityOptions.SequenceEqual(a.SelectedMonoRegFileWriteUtilityOptions) &&
                   SelectedMonoRegFileWriteMiscOptions.SequenceEqual(a.SelectedMonoRegFileWriteMiscOptions);
        }

        /// <summary>
        ///     Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        ///     A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
        /// </returns>
        public override int GetHashCode()
        {
            // Combines the member hash codes by multiplying them together with 71. The lists and
            // collections add their own GetHashCode values, not hashes built from their contents.
            return 71 * Constraints.GetHashCode()
                   * CvaHbSettings.GetHashCode()
                   * ExerciseId.GetHashCode()
                   * RespFilter.GetHashCode()
                   * RespNumbering.GetHashCode()
                   * RespNumVar.GetHashCode()
                   * ShowAdvanced.GetHashCode()
                   * ShowRespDiagnostics.GetHashCode()
                   * ScaleMin.GetHashCode()
                   * ScaleMax.GetHashCode()
                   * TasksNotIncluded.GetHashCode()
                   * ResponseCoding.GetHashCode()
                   * ScaleDirection.GetHashCode()
                   * UseConstraintsHb.GetHashCode()
                   * ConstraintsFromStudy.GetHashCode()
                   * SelectedOlsFileWriteMiscOptions.GetHashCode()
                   * SelectedOlsFileWriteReportOptions.GetHashCode()
                   * SelectedOlsFileWriteUtilityOptions.GetHashCode()
                   * SelectedMonoRegFileWriteReportOptions.GetHashCode()
                   * SelectedMonoRegFileWriteUtilityOptions.GetHashCode()
                   * SelectedMonoRegFileWriteMiscOptions.GetHashCode();
        }
    }
}
