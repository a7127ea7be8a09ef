/*
 * Holds the analysis settings for one ACBC exercise and turns them into settings summaries for
 * display, attribute coding tables, a dirty check against existing utility runs, and a versioned,
 * line-based study file record. The exercise is found each time through
 * GlobalVariablesSingleton.Study.AcbcManager.ExerciseById(ExerciseId), so ExerciseId must be set,
 * by Load or the setter, before summaries, attribute models or dirty checks are requested. Four
 * per-analysis settings objects (HB, monotone regression, none threshold, counts) each supply
 * their own summary rows, file-write options, persistence and equality. Save writes version 7
 * fields in a fixed order that the current reader mirrors, while older versions are read by their
 * own readers after a conversion prompt. Clone and Equals cover the same members, and IsDirty
 * relies on Equals.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Text;

using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Licensing.Abstractions;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Extensions;
using BRASATEC.Extensions.Core;
using BRASATEC.LighthouseStudio.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.Models;
using BRASATEC.ZaldeVia.ViewModels;
using BRASATEC.ZaldeVia.Extensions;
using Attribute = BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute;
using IPersistProjectData = BRASATEC.ZaldeVia.Interfaces.IPersistProjectData;


namespace BRASATEC.ZaldeVia.Classes {

    /// <summary>
    /// Besides the exercise-analysis base, implements persistence, typed and untyped cloning, and
    /// the interaction-settings contract that reports this exercise as ACBC.
    /// </summary>
    public class AcbcExerciseAna : ExerciseAnaBase, IPersistProjectData, ICloneable<AcbcExerciseAna>, ICloneable, ISupportInteractionSettings
    {

        /// <summary>
        /// Backing value for ExerciseId; zero until Load or the setter assigns it, and used as the
        /// key for every ExerciseById lookup.
        /// </summary>
        private int m_lExerciseId;

        /// <summary>
        /// Filled only by GetExerciseSettingsSummary and read once by
        /// GetTypeSpecificSettingsSummary, which then resets it to "-1"; it starts as null, so a
        /// summary built before any GetExerciseSettingsSummary call shows no count.
        /// </summary>
        private String m_cachedRespondentCountMatchingFilter;

        #region Study File Constants
        /// <summary>
        /// Written as the first line by Save; Load reads a matching value with
        /// ReadStudyFileCurrentVersion and no conversion prompt. Changing what Save writes means
        /// raising this number and keeping a reader for the previous layout.
        /// </summary>
        private const int CurrentVersion = 7;
        #endregion Study File Constants


        /// <summary>
        /// Sets the defaults a new analysis starts with: all three task types included,
        /// significance 0.05, internal numbering on sys_RespNum, no filter, a rescale factor of 1,
        /// empty IST option collections, and fresh settings objects.
        /// </summary>
        public AcbcExerciseAna(IDialogService dialogService, ILicenseManager licenseManager, IEventManager eventManager, DataManager dataManager)
            : base(dialogService, licenseManager, eventManager, dataManager)
        {
            m_lExerciseId = 0;
            IncludeByo = true;
            IncludeScreener = true;
            IncludeTournament = true;
            // 0.05 is one of the three values ConfidenceIntervalAsPercentage recognises, so a new
            // analysis is summarised as "95%".
            ConfidenceInterval = 0.05;
            HbuFile = "";
            ISTSelectedFileWriteReportOptions = new ObservableCollection<ReportFileOptions>();
            ISTSelectedFileWriteUtilityOptions = new ObservableCollection<UtilityFileOptions>();
            ISTSelectedFileWriteMiscOptions = new ObservableCollection<MiscFileOptions>();
            SummedPriceRescale = 1;
            // An empty filter list makes GetTypeSpecificSettingsSummary leave out the filter row.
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

        public CAcbcCountsReportSettings AcbcCountsReportSettings { get; set; }

        public CAcbcHbSettings AcbcHbSettings { get; set; }

        public CAcbcMonoRegSettings AcbcMonoRegSettings { get; set; }

        public CAcbcNoneThresholdSettings AcbcNoneThresholdSettings { get; set; }

        public CAttListAnaManager AttListAnaManager { get; set; }

        /// <summary>
        /// Holds zero-based attribute indices; the summary shows them one-based, so [0, 2] is
        /// displayed as "1, 3".
        /// </summary>
        public List<int> ByoExcludedAtts { get; set; }

        public override int ExerciseId {
            get { return m_lExerciseId; }
            set { m_lExerciseId = value; }
        }

        public bool IncludeByo { get; set; }

		public bool IncludeScreener { get; set; }

        public bool IncludeTournament { get; set; }

        /// <summary>
        /// t-stat cutoff is determined by this parameter.
        /// 90% CI -> t > 1.64 is significant (10%)
        /// 95% CI -> t > 1.96 is significant (5%)
        /// 99% CI -> t > 2.576 is significant (1%)
        /// </summary>
        public double ConfidenceInterval { get; set; }

        public string HbuFile { get; set; }

        /// <summary>
        /// Explicit interface member, visible only through ISupportInteractionSettings; it always
        /// answers ACBC.
        /// </summary>
        BRASATEC.ZaldeVia.Modules.EInteractionSearchToolExercise.Enum ISupportInteractionSettings.ExerciseType
        {
            get { return Modules.EInteractionSearchToolExercise.Enum.ACBC; }
        }

        /// <summary>
        /// Filter expressions handed to RespondentsDataView.SetView when counting respondents, and
        /// joined with ", " for the summary.
        /// </summary>
        public List<string> RespFilter { get; set; }

        /// <summary>
        /// Derived on every read from RespNumbering and RespNumVar by the shared helper; it has no
        /// setter, so changing the numbering means setting those two properties.
        /// </summary>
        public override string RespondentNumbering {
            get { return RespondentNumberingHelpers.EnumToRespondentNumberingColumnName(RespNumbering, RespNumVar); }
        }

        public ERespondentNumbering.Enum RespNumbering { get; set; }

        public string RespNumVar { get; set; }

        public double SummedPriceRescale { get; set; }

        public ObservableCollection<ReportFileOptions> ISTSelectedFileWriteReportOptions { get; set; }

        public ObservableCollection<UtilityFileOptions> ISTSelectedFileWriteUtilityOptions { get; set; }

        public ObservableCollection<MiscFileOptions> ISTSelectedFileWriteMiscOptions { get; set; }

        /// <summary>
        /// Builds a new RespondentsDataView on each read and applies the current numbering and
        /// filter, so every access queries the data again. The caller gets a count as text rather
        /// than a number.
        /// </summary>
        public override String RespondentCountMatchingFilter {
            get {
                var filteredRespondentsView = new RespondentsDataView(LicenseManager);
                filteredRespondentsView.Numbering = RespNumbering;
                filteredRespondentsView.NumberingField = RespNumVar;

                string respCount;
                try
                {
                    // The try covers both SetView and Count, so any exception from the filter or
                    // the count becomes the "N/A (Filter errors)" text instead of reaching the
                    // caller.
                    filteredRespondentsView.SetView(RespFilter, DataManager, DialogService, SampleChecker.IsSampleAcbcStudy(LicenseManager, DialogService, DataManager, true));

                    respCount = filteredRespondentsView.Count.ToString();
                }
                catch
                {
                    respCount = "N/A (Filter errors)";
                }


                return respCount;
            }
        }

        public override ExerciseType ExerciseType {
            get { return ExerciseType.ACBC; }
        }


        /// <summary>
        /// Returns display label and analysis kind pairs in the order they are offered: Counts, HB
        /// and Monotone Regression always, then None Threshold when the design has calibration
        /// concepts, then Interaction Search last.
        /// </summary>
        public override List<KeyValuePair<String, AnalysisSettingsEnum>> GetAnalysisOptions() {
            var options = new List<KeyValuePair<String, AnalysisSettingsEnum>> {
					new KeyValuePair<String, AnalysisSettingsEnum>("Counts", AnalysisSettingsEnum.ACBC_COUNTS_REPORT),
					new KeyValuePair<String, AnalysisSettingsEnum>("HB", AnalysisSettingsEnum.ACBC_HB),
					new KeyValuePair<String, AnalysisSettingsEnum>("Monotone Regression", AnalysisSettingsEnum.ACBC_MONOREG)
				};

            //Only Add None Threhold Analysis option if there are 1 or more Full Profiles in the Screener

	        if (GlobalVariablesSingleton.Study.AcbcManager.ExerciseById(ExerciseId).DesignParams.NumCalibs > 0)
	        {
	            // Added before Interaction Search so that option stays the final entry whether or
	            // not this one appears.
	            options.Add(new KeyValuePair<String, AnalysisSettingsEnum>("None Threshold", AnalysisSettingsEnum.ACBC_NONE_THRESHOLD));
	        }

	        options.Add(new KeyValuePair<String, AnalysisSettingsEnum>("Interaction Search", AnalysisSettingsEnum.ACBC_INTERACTION_SEARCH));

			return options;

		}

        /// <summary>
        /// Builds the rows in three stages: common rows for every analysis except None Threshold,
        /// task-inclusion rows for analyses other than None Threshold and Counts, then the rows the
        /// chosen analysis adds. An unknown analysis kind throws only at the final switch, after
        /// the common rows have been built.
        /// </summary>
        public override ObservableCollection<BasicSettingViewModel> GetTypeSpecificSettingsSummary(AnalysisSettingsEnum selectedAnalysisType)
        {
            var settings = new ObservableCollection<BasicSettingViewModel>();

            if (selectedAnalysisType != AnalysisSettingsEnum.ACBC_NONE_THRESHOLD)
            {
				string label;
				// INTERNAL and SEQUENTIAL map to fixed system column names; any other numbering
				// shows the user-chosen variable in RespNumVar.
				if (RespNumbering == ERespondentNumbering.Enum.INTERNAL)
				{
					label = "sys_RespNum";
				}
				else if (RespNumbering == ERespondentNumbering.Enum.SEQUENTIAL)
				{
					label = "sys_SequentialRespNum";
				}
				else
				{
					label = RespNumVar;
				}

				settings.Add(new BasicSettingViewModel
					{
						Label = "Exercise name",
						Value = GlobalVariablesSingleton.Study.AcbcManager.ExerciseById(ExerciseId).Name
					});

	            // Shows the count cached by the last GetExerciseSettingsSummary call; the caller
	            // must refresh it first or the row shows null or "-1".
	            settings.Add(new BasicSettingViewModel
		                             {
			                             Label = "Filtered respondent count",
			                             Value = m_cachedRespondentCountMatchingFilter

		                             });

				// Resetting after use means a second summary without a fresh
				// GetExerciseSettingsSummary call shows "-1" instead of an outdated count.
				m_cachedRespondentCountMatchingFilter = "-1";

				settings.Add(new BasicSettingViewModel
					{
						Label = "Respondent numbering",
						Value = label
					});


				if (RespFilter.Count > 0)
				{
					settings.Add(new BasicSettingViewModel
						{
							Label = "Respondent filter",
							Value = string.Join(", ", RespFilter)
						});
				}

				// The cast holds because GetAttributeModel returns the AttributeModel built by
				// CreateReportAttributeTable.
				var attributes = (AttributeModel)GetAttributeModel();
				var attributeRankingStr = new StringBuilder();
				// The separator starts empty and becomes "\n" after the first entry, so three
				// attributes give "A\nB\nC" with no leading or trailing newline.
				var newline = "";
				for (int i = 0; i < attributes.Count; i++)
				{
					attributeRankingStr.Append(newline);
					attributeRankingStr.Append(attributes.GetAttributeSummary(i));
					newline = "\n";
				}

                settings.Add(new BasicSettingViewModel
                {
                    Label = "Attribute Coding",
                    Value = attributeRankingStr.ToString()
                });



            }
	        
	        if (selectedAnalysisType != AnalysisSettingsEnum.ACBC_NONE_THRESHOLD && selectedAnalysisType != AnalysisSettingsEnum.ACBC_COUNTS_REPORT)
	        {


		        // Stored indices are zero-based; adding one makes the displayed numbers one-based.
		        if (ByoExcludedAtts.Count > 0)
		        {
		            settings.Add(new BasicSettingViewModel()
		            {
		                Label = "Excluded BYO Attributes",
		                Value = string.Join(", ", ByoExcludedAtts.Select(v => v + 1).ToArray())
		            });
		        }

		        // Rows are added only when a task type is left out, so whenever this row exists
		        // its value is "No", and the defaults add no row.
		        if (!IncludeScreener)
				{
					settings.Add(new BasicSettingViewModel()
					{
						Label = "Include Screener Tasks",
						Value = (IncludeScreener) ? "Yes" : "No"
					});
				}

				if (!IncludeTournament)
		        {
			        settings.Add(new BasicSettingViewModel()
				        {
					        Label = "Include Tournament Tasks",
					        Value = (IncludeTournament) ? "Yes" : "No"
				        });
		        }
	        }


            // Each branch appends the summary rows of the settings object that belongs to the
            // chosen analysis, after the shared rows above.
            switch (selectedAnalysisType)
            {
                
                case AnalysisSettingsEnum.ACBC_HB:

                    foreach (var basicSetting in AcbcHbSettings.GetAnalysisSettingsSummary())
                    {
                        settings.Add(basicSetting);
                    }

                    break;
                case AnalysisSettingsEnum.ACBC_MONOREG:
                    foreach (var basicSetting in AcbcMonoRegSettings.GetAnalysisSettingsSummary())
                    {
                        settings.Add(basicSetting);
                    }

                    break;
                case AnalysisSettingsEnum.ACBC_NONE_THRESHOLD:
                    foreach (var basicSetting in AcbcNoneThresholdSettings.GetAnalysisSettingsSummary())
                    {
                        settings.Add(basicSetting);
                    }

                    break;
                case AnalysisSettingsEnum.ACBC_COUNTS_REPORT:
                    foreach (var basicSetting in AcbcCountsReportSettings.GetAnalysisSettingsSummary())
                    {
                        settings.Add(basicSetting);
                    }

                    break;
                case AnalysisSettingsEnum.ACBC_INTERACTION_SEARCH:
                    // Interaction search has no settings object of its own; its rows come from
                    // ConfidenceInterval and HbuFile on this class.
                    settings.Add(new BasicSettingViewModel() { Label = "Confidence interval", Value = ConfidenceIntervalAsPercentage() });

                    // The HBU row is left out while HbuFile is null or empty, as it is on a new
                    // instance.
                    if (!string.IsNullOrEmpty(HbuFile))
                    {
                        settings.Add(new BasicSettingViewModel() { Label = "Hbu file", Value = HbuFile });
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException("Invalid analysis type");
            }

            return settings;

        }

        /// <summary>
        /// Maps the stored significance level to a confidence label using exact double equality, so
        /// only 0.1, 0.05 and 0.01 produce "90%", "95%" or "99%"; any other value, such as 0.025,
        /// yields an empty string.
        /// </summary>
        private string ConfidenceIntervalAsPercentage()
        {
            var percentage = string.Empty;

            if (ConfidenceInterval == 0.1)
            {
                percentage = "90%";
            }
            else if (ConfidenceInterval == 0.05)
            {
                percentage = "95%";
            }
            else if (ConfidenceInterval == 0.01)
            {
                percentage = "99%";
            }

            return percentage;
        }


        /// <summary>
        /// Its only effect is caching the given count for the next GetTypeSpecificSettingsSummary
        /// call; the returned collection is always empty.
        /// </summary>
        public override ObservableCollection<BasicSettingViewModel> GetExerciseSettingsSummary(string respondentCountMatchingFilter)
        {
            m_cachedRespondentCountMatchingFilter = respondentCountMatchingFilter;
            return new ObservableCollection<BasicSettingViewModel>();
        }

        /// <summary>
        /// HB, monotone regression and none threshold produce utilities; counts and interaction
        /// search do not, and any other kind throws.
        /// </summary>
        public override bool GeneratesUtilities(AnalysisSettingsEnum selectedAnalysisType)
        {
            bool retVal = false;

            switch (selectedAnalysisType)
            {
                case AnalysisSettingsEnum.ACBC_HB:
                case AnalysisSettingsEnum.ACBC_MONOREG:
                case AnalysisSettingsEnum.ACBC_NONE_THRESHOLD:
                    retVal = true;
                    break;
                case AnalysisSettingsEnum.ACBC_COUNTS_REPORT:   //doesn't use utilities
                    retVal = false;
                    break;
                case AnalysisSettingsEnum.ACBC_INTERACTION_SEARCH:  //IST doesn't use utilities
                    retVal = false;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("Invalid analysis type");
            }

            return retVal;
        }

        /// <summary>
        /// Builds a new model from the current AttListAnaManager and exercise on every call, so
        /// changes to those are picked up and callers never share one instance.
        /// </summary>
        public override IAttributeModel GetAttributeModel(bool bExpandSummedPriceToPartWorth = false)
        {
            var oEx = GlobalVariablesSingleton.Study.AcbcManager.ExerciseById(ExerciseId);
            IAttributeModel attributeCoding = CreateReportAttributeTable(oEx, bExpandSummedPriceToPartWorth);

            return attributeCoding;
        }


        /// <summary>
        /// Deliberately empty; labels come from the study lists when the model is built.
        /// </summary>
        public override void SetAttributeModelLabels(List<KeyValuePair<String, List<String>>> attsAndLablesDictionary) { }

        /// <summary>
        /// True when the chosen analysis has at least one report, utility or misc file option
        /// selected. The four settings-object analyses read their own option lists, while
        /// interaction search reads this class's IST collections; an unknown kind throws.
        /// </summary>
        public override bool WritesAnyOutputFiles(AnalysisSettingsEnum analysisType)
        {
            bool retVal = false;
            switch (analysisType)
            {
                case AnalysisSettingsEnum.ACBC_HB:
                    retVal = AcbcHbSettings.FileWriteReportOptions.Any() ||
                             AcbcHbSettings.FileWriteUtilityOptions.Any() ||
                             AcbcHbSettings.FileWriteMiscOptions.Any();
                    break;
                case AnalysisSettingsEnum.ACBC_MONOREG:
                    retVal = AcbcMonoRegSettings.FileWriteReportOptions.Any() ||
                             AcbcMonoRegSettings.FileWriteUtilityOptions.Any() ||
                             AcbcMonoRegSettings.FileWriteMiscOptions.Any();
                    break;
                case AnalysisSettingsEnum.ACBC_NONE_THRESHOLD:
                    retVal = AcbcNoneThresholdSettings.FileWriteReportOptions.Any() ||
                             AcbcNoneThresholdSettings.FileWriteUtilityOptions.Any() ||
                             AcbcNoneThresholdSettings.FileWriteMiscOptions.Any();
                    break;
                case AnalysisSettingsEnum.ACBC_COUNTS_REPORT:
                    retVal = AcbcCountsReportSettings.FileWriteReportOptions.Any() ||
                             AcbcCountsReportSettings.FileWriteUtilityOptions.Any() ||
                             AcbcCountsReportSettings.FileWriteMiscOptions.Any();
                    break;
                case AnalysisSettingsEnum.ACBC_INTERACTION_SEARCH:
                    retVal = ISTSelectedFileWriteReportOptions.Any() ||
                             ISTSelectedFileWriteUtilityOptions.Any() ||
                             ISTSelectedFileWriteMiscOptions.Any();
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(analysisType), analysisType, null);
            }
            return retVal;
        }


        /// <summary>
        /// Returns true when these settings differ from ana, which must be a non-null
        /// AcbcExerciseAna because Equals casts it and reads its members. Only when they differ
        /// does it build the new coding and check it against every other utility run of the same
        /// exercise name, skipping strRunName. Incompatible runs set bCompatibleAttributeTables to
        /// false and are grouped with their level differences in runsAndLevelsNotCompatible; when
        /// nothing differs, both out values stay at true and an empty list.
        /// </summary>
        public override bool IsDirty(IExerciseAna ana, string strRunName, out bool bCompatibleAttributeTables, out List<KeyValuePair<List<string>, List<KeyValuePair<string, List<double>>>>> runsAndLevelsNotCompatible)
        {
            bool retVal = !Equals(ana);
            bCompatibleAttributeTables = true;
            runsAndLevelsNotCompatible = new List<KeyValuePair<List<string>, List<KeyValuePair<string, List<double>>>>>();

            if (retVal)
            {
                IAttributeModel newCode = GetAttributeModel();
                AcbcExercise oEx = GlobalVariablesSingleton.Study.AcbcManager.ExerciseById(ExerciseId);

                /** Find Summed price index */
                var summedPriceIndex = GetSummedPriceIndex(oEx);
                string strExName = oEx.Name;
                var allUtilityRuns = RespondentsDataTable.ActiveRespondentsDataTable.GetUtilityRunsByExerciseName(strExName, false);
                foreach (UtilityRunModel utilRun in allUtilityRuns)
                {
                    if (utilRun.RunName != strRunName)
                    {
                        List<KeyValuePair<string, List<double>>> levelsNotCompatible;
                        // Compares against the coding each other run's own analysis settings
                        // produce, passing the summed-price index along with the new coding.
                        var isCompatible = newCode.NonPartworthAttributesHaveCompatibleLevelValues(utilRun.Exercise.ExerciseAna.GetAttributeModel(), summedPriceIndex, out levelsNotCompatible);
                        if (!isCompatible)
                        {
                            bCompatibleAttributeTables = false;
                            //we want to group by levels only (not attribute names) so we can show more information to user
                            //     (i.e. group all attributes that have same leve lvalues -- with or without sum exercise)
                            var runAndLvlIsGroup = runsAndLevelsNotCompatible.SingleOrDefault(v => v.Value == levelsNotCompatible);
                            if (!runAndLvlIsGroup.Equals(default(KeyValuePair<List<string>, List<KeyValuePair<string, List<double>>>>)))
                            {
                                //value is already a group so just add run to key
                                runAndLvlIsGroup = runsAndLevelsNotCompatible.Single(v => v.Value == levelsNotCompatible);
                                List<string> lstRunsKey = runAndLvlIsGroup.Key;

                                // KeyValuePair cannot be changed in place, so the matching group
                                // is removed by key-list reference and a pair with the same key
                                // list and the current levels is appended at the end.
                                runsAndLevelsNotCompatible.RemoveAll(v => v.Key == lstRunsKey); //remove old key value pair
                                runsAndLevelsNotCompatible.Add(new KeyValuePair<List<string>, List<KeyValuePair<string, List<double>>>>(lstRunsKey, levelsNotCompatible));   //add new one
                            }
                            else
                            {
                                //create a new group for the differences for this run
                                var runsAndLvl = new KeyValuePair<List<string>, List<KeyValuePair<string, List<double>>>>(new List<string> { utilRun.RunName }, levelsNotCompatible);
                                runsAndLevelsNotCompatible.Add(runsAndLvl);
                            }
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Scans the exercise's attributes in order and returns the position of the first
        /// summed-price attribute, or -1 when there is none.
        /// </summary>
        private int GetSummedPriceIndex(AcbcExercise oEx)
        {
            for (int index = 0; index < oEx.AttributeListManager.Attributes.Count; index++)
            {
                if (oEx.AttributeListManager.Attributes[index].AttributeType == AcbcAttributeType.SummedPrice)
                    return index;
            }
            return -1;
        }

        /// <summary>
        /// Builds the current model and passes it to newModel.UpdateAttributeLevelValuesAndCount,
        /// so the result depends on the settings at the time of the call.
        /// </summary>
        public override void SetAttributeModelValues(IAttributeModel newModel)
        {
            var attributeModel = GetAttributeModel();
            newModel.UpdateAttributeLevelValuesAndCount(attributeModel);
        }

        /// <summary>
        /// Reads the version line first, then picks the reader that matches that layout. Versions 1
        /// to 6 need the caller's consent through ShouldConvert, otherwise
        /// StudyConversionCancelException ends the load before any field is read; a version outside
        /// 1 to 7 throws with the stream's current line.
        /// </summary>
        public override void Load(StudyFile studyFile, IProjectConversion projectConversion, params object[] a)
        {
            int fileVersion = studyFile.Stream.ReadLineInt32();
            Action<StudyFile, IProjectConversion> LoadAction;
            bool needsConversion = true;
            switch (fileVersion)
            {
                case CurrentVersion:
                    LoadAction = ReadStudyFileCurrentVersion;
                    needsConversion = false;
                    break;
                case 6:
                    LoadAction = ReadStudyFileVersion6;
                    break;
                case 5:
                    LoadAction = ReadStudyFileVersion5;
                    break;
                case 4:
                    LoadAction = ReadStudyFileVersion4;
                    break;
                case 3:
                    LoadAction = ReadStudyFileVersion3;
                    break;
                case 2:
                    LoadAction = ReadStudyFileVersion2;
                    break;
                case 1:
                    LoadAction = ReadStudyFileVersion1;
                    break;
                default:
                    throw new Exception(String.Format("Invalid study file version on line {0}.", studyFile.Stream.Line));
            }

            // Only older layouts ask; a current-version file loads with no prompt.
            if (needsConversion && !studyFile.ShouldConvert(projectConversion))
            {
                throw new StudyConversionCancelException("The study load has been canceled.");
            }

            // Runs only after the version check and any consent, so a refused conversion leaves
            // every field unchanged.
            LoadAction(studyFile, projectConversion);
        }

        /// <summary>
        /// Writes the version, then the fields in the exact order ReadStudyFileCurrentVersion reads
        /// them; reordering either side misreads every later line. The IST file options are not
        /// written, so a loaded instance keeps whatever collections it already holds.
        /// </summary>
        public override void Save(StudyFile studyFile, params object[] a)
        {
            studyFile.Stream.WriteLine(CurrentVersion);

            studyFile.Stream.WriteLine(m_lExerciseId);
            studyFile.Stream.WriteLine((int)RespNumbering);
            studyFile.Stream.WriteLine(RespNumVar);
            studyFile.Stream.WriteLineList(RespFilter);
            studyFile.Stream.WriteLine(IncludeByo);
            studyFile.Stream.WriteLine(IncludeScreener);
            studyFile.Stream.WriteLine(IncludeTournament);
            studyFile.Stream.WriteLine(SummedPriceRescale);
            studyFile.Stream.WriteLine(ConfidenceInterval);
            studyFile.Stream.WriteLine(HbuFile);
            
            // The attribute-list settings write their own lines here, between HbuFile and the BYO
            // exclusions.
            AttListAnaManager.Save(studyFile);
            studyFile.Stream.WriteLineInt32Array(ByoExcludedAtts.ToArray());

            // The settings objects follow in the order HB, none threshold, counts, monotone
            // regression, which differs from the order of the properties; the readers rely on this
            // order.
            AcbcHbSettings.Save(studyFile);
            AcbcNoneThresholdSettings.Save(studyFile);
            AcbcCountsReportSettings.Save(studyFile);
            AcbcMonoRegSettings.Save(studyFile);
        }

        /// <summary>
        /// Reads version 7 lines in the same order Save writes them.
        /// </summary>
        private void ReadStudyFileCurrentVersion(StudyFile oStudyFile, IProjectConversion projectConversion)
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
            AttListAnaManager.Load(oStudyFile, projectConversion);
            ByoExcludedAtts = oStudyFile.Stream.ReadLineInt32Array().ToList();

            AcbcHbSettings.Load(oStudyFile, projectConversion);
            AcbcNoneThresholdSettings.Load(oStudyFile, projectConversion);

            AcbcCountsReportSettings.Load(oStudyFile, projectConversion);
            AcbcMonoRegSettings.Load(oStudyFile, projectConversion);

        }

        /// <summary>
        /// Same as version 7 except one extra integer after the attribute-list settings, which is
        /// read and dropped to keep the stream aligned.
        /// </summary>
        private void ReadStudyFileVersion6(StudyFile oStudyFile, IProjectConversion projectConversion)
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
            AttListAnaManager.Load(oStudyFile, projectConversion);
            oStudyFile.Stream.ReadLineInt32();
            ByoExcludedAtts = oStudyFile.Stream.ReadLineInt32Array().ToList();

            AcbcHbSettings.Load(oStudyFile, projectConversion);
            AcbcNoneThresholdSettings.Load(oStudyFile, projectConversion);

            AcbcCountsReportSettings.Load(oStudyFile, projectConversion);
            AcbcMonoRegSettings.Load(oStudyFile, projectConversion);

        }

        /// <summary>
        /// Version 5 has no confidence level or HBU file, so those keep their current values, the
        /// constructor's 0.05 and "" on a new instance; it also carries the extra integer that is
        /// dropped.
        /// </summary>
        private void ReadStudyFileVersion5(StudyFile oStudyFile, IProjectConversion projectConversion)
        {
            m_lExerciseId = oStudyFile.Stream.ReadLineInt32();
            RespNumbering = (ERespondentNumbering.Enum)oStudyFile.Stream.ReadLineInt32();
            RespNumVar = oStudyFile.Stream.ReadLine();
            RespFilter = oStudyFile.Stream.ReadLineList();
            IncludeByo = oStudyFile.Stream.ReadLineBoolean();
            IncludeScreener = oStudyFile.Stream.ReadLineBoolean();
            IncludeTournament = oStudyFile.Stream.ReadLineBoolean();
            SummedPriceRescale = oStudyFile.Stream.ReadLineDouble();
            AttListAnaManager.Load(oStudyFile, projectConversion);
            oStudyFile.Stream.ReadLineInt32();
            ByoExcludedAtts = oStudyFile.Stream.ReadLineInt32Array().ToList();

            AcbcHbSettings.Load(oStudyFile, projectConversion);
            AcbcNoneThresholdSettings.Load(oStudyFile, projectConversion);

            AcbcCountsReportSettings.Load(oStudyFile, projectConversion);
            AcbcMonoRegSettings.Load(oStudyFile, projectConversion);
        }

        /// <summary>
        /// Version 1 stores an integer where later layouts keep the filter list, and has no rescale
        /// factor, so RespFilter and SummedPriceRescale keep their defaults. Only HB and none
        /// threshold settings follow, so counts and monotone regression stay at their defaults too.
        /// </summary>
        private void ReadStudyFileVersion1(StudyFile oStudyFile, IProjectConversion projectConversion)
        {

            m_lExerciseId = oStudyFile.Stream.ReadLineInt32();
            RespNumbering = (ERespondentNumbering.Enum)oStudyFile.Stream.ReadLineInt32();
            RespNumVar = oStudyFile.Stream.ReadLine();
            oStudyFile.Stream.ReadLineInt32();
            IncludeByo = oStudyFile.Stream.ReadLineBoolean();
            IncludeScreener = oStudyFile.Stream.ReadLineBoolean();
            IncludeTournament = oStudyFile.Stream.ReadLineBoolean();
            AttListAnaManager.Load(oStudyFile, projectConversion);
            oStudyFile.Stream.ReadLineInt32();
            ByoExcludedAtts = oStudyFile.Stream.ReadLineInt32Array().ToList();

            AcbcHbSettings.Load(oStudyFile, projectConversion);
            AcbcNoneThresholdSettings.Load(oStudyFile, projectConversion);
        }

        /// <summary>
        /// Version 2 adds the summed-price rescale factor to the version 1 layout; counts and
        /// monotone regression settings still keep their defaults.
        /// </summary>
        private void ReadStudyFileVersion2(StudyFile oStudyFile, IProjectConversion projectConversion)
        {

            m_lExerciseId = oStudyFile.Stream.ReadLineInt32();
            RespNumbering = (ERespondentNumbering.Enum)oStudyFile.Stream.ReadLineInt32();
            RespNumVar = oStudyFile.Stream.ReadLine();
            oStudyFile.Stream.ReadLineInt32();
            IncludeByo = oStudyFile.Stream.ReadLineBoolean();
            IncludeScreener = oStudyFile.Stream.ReadLineBoolean();
            IncludeTournament = oStudyFile.Stream.ReadLineBoolean();
            SummedPriceRescale = oStudyFile.Stream.ReadLineDouble();
            AttListAnaManager.Load(oStudyFile, projectConversion);
            oStudyFile.Stream.ReadLineInt32();
            ByoExcludedAtts = oStudyFile.Stream.ReadLineInt32Array().ToList();

            AcbcHbSettings.Load(oStudyFile, projectConversion);
            AcbcNoneThresholdSettings.Load(oStudyFile, projectConversion);
        }

        /// <summary>
        /// Version 3 adds the counts report settings after the none threshold settings; monotone
        /// regression still keeps its defaults.
        /// </summary>
        private void ReadStudyFileVersion3(StudyFile oStudyFile, IProjectConversion projectConversion)
        {

            m_lExerciseId = oStudyFile.Stream.ReadLineInt32();
            RespNumbering = (ERespondentNumbering.Enum)oStudyFile.Stream.ReadLineInt32();
            RespNumVar = oStudyFile.Stream.ReadLine();
            oStudyFile.Stream.ReadLineInt32();
            IncludeByo = oStudyFile.Stream.ReadLineBoolean();
            IncludeScreener = oStudyFile.Stream.ReadLineBoolean();
            IncludeTournament = oStudyFile.Stream.ReadLineBoolean();
            SummedPriceRescale = oStudyFile.Stream.ReadLineDouble();
            AttListAnaManager.Load(oStudyFile, projectConversion);
            oStudyFile.Stream.ReadLineInt32();
            ByoExcludedAtts = oStudyFile.Stream.ReadLineInt32Array().ToList();

            AcbcHbSettings.Load(oStudyFile, projectConversion);
            AcbcNoneThresholdSettings.Load(oStudyFile, projectConversion);
            AcbcCountsReportSettings.Load(oStudyFile, projectConversion);
        }

        /// <summary>
        /// Version 4 adds the monotone regression settings; the filter list replaces the
        /// placeholder integer from version 5 on.
        /// </summary>
        private void ReadStudyFileVersion4(StudyFile oStudyFile, IProjectConversion projectConversion)
        {

            m_lExerciseId = oStudyFile.Stream.ReadLineInt32();
            RespNumbering = (ERespondentNumbering.Enum)oStudyFile.Stream.ReadLineInt32();
            RespNumVar = oStudyFile.Stream.ReadLine();
            oStudyFile.Stream.ReadLineInt32();
            IncludeByo = oStudyFile.Stream.ReadLineBoolean();
            IncludeScreener = oStudyFile.Stream.ReadLineBoolean();
            IncludeTournament = oStudyFile.Stream.ReadLineBoolean();
            SummedPriceRescale = oStudyFile.Stream.ReadLineDouble();
            AttListAnaManager.Load(oStudyFile, projectConversion);
            oStudyFile.Stream.ReadLineInt32();
            ByoExcludedAtts = oStudyFile.Stream.ReadLineInt32Array().ToList();

            AcbcHbSettings.Load(oStudyFile, projectConversion);
            AcbcNoneThresholdSettings.Load(oStudyFile, projectConversion);
            AcbcCountsReportSettings.Load(oStudyFile, projectConversion);
            AcbcMonoRegSettings.Load(oStudyFile, projectConversion);

        }

        /// <summary>
        /// Routes through the typed clone so all clone entry points build the copy the same way.
        /// </summary>
        public override object Clone()
        {
            return ((ICloneable<AcbcExerciseAna>)this).Clone();
        }

        /// <summary>
        /// Creates a new instance with the same services and copies every member that Equals
        /// compares. Settings objects are cloned through their own Clone, lists get new list
        /// instances, and the IST collections are new collections holding the same option items.
        /// The copy therefore compares equal to this instance but shares no list with it.
        /// </summary>
        AcbcExerciseAna ICloneable<AcbcExerciseAna>.Clone()
        {
            return new AcbcExerciseAna(DialogService, LicenseManager, EventManager, DataManager)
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
                ConfidenceInterval = ConfidenceInterval,
                HbuFile = HbuFile,
                RespFilter = RespFilter.Select(x => string.Copy(x)).ToList(),
                RespNumbering = RespNumbering,
                RespNumVar = RespNumVar,
                SummedPriceRescale = SummedPriceRescale,
                ISTSelectedFileWriteMiscOptions = new ObservableCollection<MiscFileOptions>(ISTSelectedFileWriteMiscOptions),
                ISTSelectedFileWriteReportOptions = new ObservableCollection<ReportFileOptions>(ISTSelectedFileWriteReportOptions),
                ISTSelectedFileWriteUtilityOptions = new ObservableCollection<UtilityFileOptions>(ISTSelectedFileWriteUtilityOptions)
            };

        }

        /// <summary>
        /// The untyped interface entry point forwards to the public Clone, which in turn calls the
        /// typed clone.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Uses this instance's attribute-list settings; the static overload lets the same table be
        /// built from any settings object.
        /// </summary>
        public AttributeModel CreateReportAttributeTable(AcbcExercise oEx, bool expandSummedPriceToPartWorth = false)
            => CreateReportAttributeTable(AttListAnaManager, oEx, expandSummedPriceToPartWorth);

        /// <summary>
        /// Builds the table from the given attribute-list analysis settings.
        /// </summary>
        internal static AttributeModel CreateReportAttributeTable(CAttListAnaManager attListAnaManager, AcbcExercise oEx, bool expandSummedPriceToPartWorth)
        {

            // Attribute labels are taken by position from the exercise's attribute list, so entry
            // i of this list must belong to attribute i.
            PredefinedList parentList = GlobalVariablesSingleton.Study.ListManager.GetParentListByNameOrDefault(oEx.AttributeListManager.AttributeListName);

            var attributeModel = new AttributeModel();
            // Declared outside the loop; branches that keep an attribute assign it, and the
            // default branch marks the attribute as skipped, so a stale value is never stored.
            AttributeCodingMethod coding = AttributeCodingMethod.Excluded;

            for (int i = 0; i < oEx.AttributeListManager.Attributes.Count; i++)
            {
                bool bDontAddToCodingTable = false;

                switch (oEx.AttributeListManager.Attributes[i].AttributeType)
                {
                    case AcbcAttributeType.Normal:


                        // Per-attribute analysis settings are indexed by the same attribute
                        // position i as the exercise's attributes.
                        coding = attListAnaManager.AttListMemberAna[i].Coding;
                        var oAt = (AcbcAttribute)oEx.AttributeListManager.Attributes[i];
                        attributeModel.Add(new Attribute(parentList[i].FriendlyLabelOrDisplayTextIfNone, oAt.PreferenceOrder, isPrice: false, variableDataType: BRASATEC.Data.Abstractions.VariableType.Categorical));

                        
                        /* Add Attribute Levels */
                        var attributeLevels = GlobalVariablesSingleton.Study.ListManager.GetParentListByNameOrDefault(oEx.AttributeListManager.Attributes[i].LevelListName);
                        for (int j = 0; j < attributeLevels.Count; j++)
                        {
                            var oLev = attributeLevels[j];
                            // Exclusive levels are skipped, but Values is still indexed by j in
                            // the full level list, so with levels A, B (exclusive), C the kept
                            // levels use Values[0] and Values[2].
                            if (!oLev.IsExclusive)
                            {
                                attributeModel[i].Add(new AttributeLevel(StringHelpers.ReplaceBlankLevelText(oLev.FriendlyLabelOrDisplayTextIfNone), attListAnaManager.AttListMemberAna[i].Values[j]));
                            }
                        }

                        break;
                    case AcbcAttributeType.SummedPrice:

                        coding = attListAnaManager.AttListMemberAna[i].Coding;

                        attributeModel.Add(new Attribute(parentList[i].FriendlyLabelOrDisplayTextIfNone, AttributeRankOrder.None, isPrice: true, variableDataType: BRASATEC.Data.Abstractions.VariableType.Numeric));

                        // With no price values configured, two placeholder levels "Low" and
                        // "High", both with value 0, stand in.
                        if (attListAnaManager.AttListMemberAna[i].Values.Count == 0)
                        {

                            attributeModel[i].Add(new AttributeLevel("Low", 0));
                            attributeModel[i].Add(new AttributeLevel("High", 0));

                        }
                        else
                        {
                            for (int j = 0; j < attListAnaManager.AttListMemberAna[i].Values.Count; j++)
                            {

                                // Each configured price becomes a level labelled "PRICE: "
                                // followed by the value, so 150 becomes "PRICE: 150" with value
                                // 150.
                                attributeModel[i].Add(new AttributeLevel("PRICE: " + attListAnaManager.AttListMemberAna[i].Values[j], attListAnaManager.AttListMemberAna[i].Values[j]));

                            }
                        }
                        // When the caller asks for part-worth expansion, any coding except
                        // excluded is reported as part-worth.
                        if (expandSummedPriceToPartWorth && coding != AttributeCodingMethod.Excluded)
                        {
                            coding = AttributeCodingMethod.PartWorth;
                        }
                        
                        break;
                    default:
                        // Attribute types other than normal and summed price add neither an
                        // attribute nor a coding entry.
                        bDontAddToCodingTable = true;
                        break;
                }
                if (!bDontAddToCodingTable)
                {
                    // Coding methods are keyed by the exercise's attribute position i, so skipped
                    // attributes leave gaps in the keys.
                    attributeModel.AttributeCodingMethods.Add(i, coding);
                }

            }

            // Interactions are copied only when the settings enable them; pairs whose two members
            // are the same attribute are dropped.
            if (attListAnaManager.UseInteractions)
            {
                var nonDiagonalInteractionPairs = attListAnaManager.Interactions.Where(pair => (pair.Item1 != pair.Item2));
                foreach (var interactionPair in nonDiagonalInteractionPairs)
                {
                    attributeModel.Interactions.Add(new AttributeInteraction(interactionPair.Item1, interactionPair.Item2));
                }
            }
            return attributeModel;

        }

        /// <summary>
        /// Casts obj directly, so any other type throws InvalidCastException. Lists are compared
        /// item by item in order, and the IST file options take part even though Save does not
        /// write them.
        /// </summary>
        public override bool Equals(object obj)
        {
            AcbcExerciseAna cb = (AcbcExerciseAna)obj;
            return (AttListAnaManager.Equals(cb.AttListAnaManager)
                && AcbcHbSettings.Equals(cb.AcbcHbSettings)
                && AcbcCountsReportSettings.Equals(cb.AcbcCountsReportSettings)
                && AcbcMonoRegSettings.Equals(cb.AcbcMonoRegSettings)
                && AcbcNoneThresholdSettings.Equals(cb.AcbcNoneThresholdSettings)
                && this.ExerciseId == cb.ExerciseId
                && this.RespFilter.SequenceEqual(cb.RespFilter)
                && this.RespNumbering == cb.RespNumbering
                && this.RespNumVar == cb.RespNumVar
                && this.IncludeByo == cb.IncludeByo
                && this.IncludeScreener == cb.IncludeScreener
                && this.IncludeTournament == cb.IncludeTournament
                && this.SummedPriceRescale == cb.SummedPriceRescale
                && this.ConfidenceInterval == cb.ConfidenceInterval
                && this.HbuFile == cb.HbuFile
                && this.ByoExcludedAtts.SequenceEqual(cb.ByoExcludedAtts)
                && this.ISTSelectedFileWriteReportOptions.SequenceEqual(cb.ISTSelectedFileWriteReportOptions)
                && this.ISTSelectedFileWriteUtilityOptions.SequenceEqual(cb.ISTSelectedFileWriteUtilityOptions)
                && this.ISTSelectedFileWriteMiscOptions.SequenceEqual(cb.ISTSelectedFileWriteMiscOptions)

                );
        }

        /// <summary>
        /// Multiplies 71 by each member's hash; in the default unchecked context the product wraps
        /// on overflow.
        /// </summary>
        public override int GetHashCode()
        {
            return 71 * AttListAnaManager.GetHashCode() * AcbcHbSettings.GetHashCode() * ExerciseId.GetHashCode() * RespFilter.GetHashCode() * RespNumbering.GetHashCode() * RespNumVar.GetHashCode() *
                   AcbcCountsReportSettings.GetHashCode() * AcbcMonoRegSettings.GetHashCode() * AcbcNoneThresholdSettings.GetHashCode() * IncludeByo.GetHashCode() *
				   IncludeScreener.GetHashCode() * IncludeTournament.GetHashCode() * SummedPriceRescale.GetHashCode() * 
                   ConfidenceInterval.GetHashCode() * HbuFile.GetHashCode() * ByoExcludedAtts.GetHashCode() * ISTSelectedFileWriteReportOptions.GetHashCode() *
                   ISTSelectedFileWriteUtilityOptions.GetHashCode() * ISTSelectedFileWriteMiscOptions.GetHashCode();
        }
    }
}
