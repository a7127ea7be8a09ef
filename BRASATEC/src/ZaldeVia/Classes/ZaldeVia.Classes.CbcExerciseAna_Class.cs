/*
 * Holds the analysis settings for one CBC exercise and serves them to the analysis screens and the
 * study file. The settings cover respondent numbering, weighting, filters and excluded tasks, plus
 * one settings block each for counts, logit, latent class, HB and interaction search, alongside
 * the attribute model and constraints. For a chosen analysis type it builds label/value summary
 * rows and reports whether that type produces utilities or writes output files. It also decides,
 * through Equals, whether edited settings differ from another analysis and whether the attribute
 * level values still fit existing utility runs. Save writes a versioned block that Load reads back
 * by dispatching on the leading version number, so Save and ReadStudyFileCurrentVersion must keep
 * the same field order.
 */
using BRASATEC.Desktop.Data.Cbc.Logit.Project;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Cbc.Constraints;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Licensing.Abstractions;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Data.XmlSerializers.Core;
using BRASATEC.Extensions.Core;
using BRASATEC.LighthouseStudio.Classes;
using BRASATEC.ZaldeVia.ConversionClasses;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Models;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using Attribute = BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute;
using IPersistProjectData = BRASATEC.ZaldeVia.Interfaces.IPersistProjectData;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// The typed ICloneable&lt;CbcExerciseAna&gt;.Clone does the copying, and the object-returning
    /// Clone override simply forwards to it.
    /// </summary>
    public class CbcExerciseAna : ExerciseAnaBase, ICloneable<CbcExerciseAna>, IExerciseAna, IPersistProjectData, ISupportInteractionSettings
    {
        #region Variables
        /// <summary>
        /// Set only by Initialize. Save does not write it, Clone does not copy it and Equals does
        /// not compare it, so a reloaded or cloned instance always has it false.
        /// </summary>
        private bool m_bIsCreatingAna; //do not serialize ..
        #endregion Variables
        /// <summary>
        /// Save writes this number first, and Load treats it as the one version that needs no
        /// conversion prompt. Raising it means adding a case for the old number in Load so that
        /// files already saved can still be read.
        /// </summary>
        private const int CurrentVersion = 6;

        /// <summary>
        /// Gives every collection and settings object a non-null starting value, so the summary,
        /// Save, Equals and Clone code can dereference them without checks. The older-version
        /// readers also rely on these values for whatever their format does not contain.
        /// </summary>
        public CbcExerciseAna(IDialogService dialogService, ILicenseManager licenseManager, IEventManager eventManager, DataManager dataManager)
            : base(dialogService, licenseManager, eventManager, dataManager)
        {
            TasksNotIncluded = new List<string>();
            ExerciseId = 0;
            // Both RespondentNumbering and RespondentCountMatchingFilter build their numbering
            // from this field, so changing it changes both.
            NumberingField = "sys_RespNum";
            WeightField = "";
            Filters = new List<string>();
            CountsReportSettings = new CCbcCountsReportSettings();
            LogitSettings = new LogitProjectSettings();
            LatentClassSettings = new CLClassSettings();
            HBSettings = new CHbSettings(EAnalysisSettings.Enum.CBC_HB);
            // Builds a new setting from the Min and Max bounds of the one CHbSettings just
            // created, so only the value changes to 10000 and the allowed range stays the same.
            HBSettings.NumBurnInIterations = new IntegerSetting(10000, HBSettings.NumBurnInIterations.Min, HBSettings.NumBurnInIterations.Max) { Value = 10000 };
            // The HB random seed is replaced in the same way, keeping its bounds and using 1 as
            // its value.
            HBSettings.RandomSeed = new IntegerSetting(1, HBSettings.RandomSeed.Min, HBSettings.RandomSeed.Max) { Value = 1 };
            AttributeModel = new AttributeModel();
            Constraints = new ConstraintInfo();
            ISTSelectedFileWriteReportOptions = new ObservableCollection<ReportFileOptions>();
            ISTSelectedFileWriteUtilityOptions = new ObservableCollection<UtilityFileOptions>();
            ISTSelectedFileWriteMiscOptions = new ObservableCollection<MiscFileOptions>();
            // ConfidenceIntervalAsPercentage turns this default into "95%". Only 0.10, 0.05 and
            // 0.01 have a text form.
            ConfidenceInterval = 0.05;
            HbuFile = "";
            LogitSelectedFileWriteReportOptions = new ObservableCollection<ReportFileOptions>();
            LogitSelectedFileWriteUtilityOptions =new ObservableCollection<UtilityFileOptions>();
            LogitSelectedFileWriteMiscOptions = new ObservableCollection<MiscFileOptions>();
        }

        #region Enforce Class Invariants
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "ObjectInvariant implementation should not necessarily be static")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "ObjectInvariant implementation should not necessarily be static")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1805:DoNotInitializeUnnecessarily", Justification = "Good programming practice to explicitly nullify heavy duty objects")]
        [System.Diagnostics.Contracts.ContractInvariantMethod]
        private void ObjectInvariant()
        {
        }
        #endregion
        #region Properties
        public AttributeModel AttributeModel { get; set; }

        public ConstraintInfo Constraints { get; set; }

        public override int ExerciseId { get; set; }

        public List<string> Filters { get; set; }

        public double ConfidenceInterval { get; set; }

        public string HbuFile { get; set; }

        public ObservableCollection<ReportFileOptions> ISTSelectedFileWriteReportOptions { get; set; }

        public ObservableCollection<UtilityFileOptions> ISTSelectedFileWriteUtilityOptions { get; set; }

        public ObservableCollection<MiscFileOptions> ISTSelectedFileWriteMiscOptions { get; set; }

        /// <summary>
        /// Implemented explicitly, so it is only reachable through an ISupportInteractionSettings
        /// reference and does not clash with the ExerciseType override below.
        /// </summary>
        EInteractionSearchToolExercise.Enum ISupportInteractionSettings.ExerciseType
        {
            get { return EInteractionSearchToolExercise.Enum.CBC; }
        }

        /// <summary>
        /// Always passes OTHER together with NumberingField, so the resulting column name is
        /// derived from the stored field name and not from a fixed numbering choice.
        /// </summary>
        public override string RespondentNumbering => RespondentNumberingHelpers.EnumToRespondentNumberingColumnName(ERespondentNumbering.Enum.OTHER, NumberingField);

        public string NumberingField { get; set; }

        public string WeightField { get; set; }

        public List<string> TasksNotIncluded { get; set; }

        public CCbcCountsReportSettings CountsReportSettings { get; set; }

        public LogitProjectSettings LogitSettings { get; set; }

        public ObservableCollection<ReportFileOptions> LogitSelectedFileWriteReportOptions { get; set; }

        public ObservableCollection<UtilityFileOptions> LogitSelectedFileWriteUtilityOptions { get; set; }

        public ObservableCollection<MiscFileOptions> LogitSelectedFileWriteMiscOptions { get; set; }

        public CLClassSettings LatentClassSettings { get; set; }

        public CHbSettings HBSettings { get; set; }
        #endregion
        #region Implemented Interfaces

        #region IPersistProjectData
        #region IPersistProjData
        /// <summary>
        /// Builds a fresh respondent view on every read, applies Filters and returns the count as
        /// text. Any exception while applying the filters or counting is turned into the
        /// placeholder text instead of reaching the caller.
        /// </summary>
        public override string RespondentCountMatchingFilter
        {
            get
            {
                RespondentsDataView oFilteredView = new RespondentsDataView(LicenseManager)
                {
                    Numbering = RespondentNumberingHelpers.NumberingVarToRespondentNumberingEnum(NumberingField),
                    NumberingField = NumberingField
                };
                try
                {
                    // The last argument comes from SampleChecker.IsSampleCbcStudy and is handed to
                    // SetView as it is.
                    oFilteredView.SetView(Filters, DataManager, DialogService, SampleChecker.IsSampleCbcStudy(LicenseManager,DialogService, DataManager, true));
                    return oFilteredView.Count.ToString();
                }
                catch
                {
                    return "N/A (Filter errors)";
                }
            }
        }

        public override ExerciseType ExerciseType
        {
            get { return ExerciseType.CBC; }
        }
        #endregion
        #region ISupportInteractionSettings

        /// <summary>
        /// Lists five display labels, each paired with its analysis enum. An enum value missing
        /// from this list reaches the default branch of GetTypeSpecificSettingsSummary and
        /// GeneratesUtilities, and both of them throw.
        /// </summary>
        public override List<KeyValuePair<string, AnalysisSettingsEnum>> GetAnalysisOptions()
        {
            return new List<KeyValuePair<string, AnalysisSettingsEnum>>
            {
                new KeyValuePair<string, AnalysisSettingsEnum>("Counts", AnalysisSettingsEnum.CBC_COUNTS),
                new KeyValuePair<string, AnalysisSettingsEnum>("HB", AnalysisSettingsEnum.CBC_HB),
                new KeyValuePair<string, AnalysisSettingsEnum>("Logit", AnalysisSettingsEnum.CBC_LOGIT),
                new KeyValuePair<string, AnalysisSettingsEnum>("Latent Class", AnalysisSettingsEnum.CBC_LATENTCLASS),
                new KeyValuePair<string, AnalysisSettingsEnum>("Interaction Search", AnalysisSettingsEnum.CBC_INTERACTION_SEARCH)
            };
        }

        /// <summary>
        /// Returns rows in a fixed order: weighting, excluded tasks, filter, constraints, attribute
        /// information and interactions, then the rows for the chosen type. Weighting is shown for
        /// counts, logit and latent class. Constraints are shown for logit, latent class and HB.
        /// Attribute rows are shown for every type except counts.
        /// </summary>
        public override ObservableCollection<BasicSettingViewModel> GetTypeSpecificSettingsSummary(AnalysisSettingsEnum selectedAnalysisType)
        {
            ObservableCollection<BasicSettingViewModel> settingsList = new ObservableCollection<BasicSettingViewModel> { };

            #region Build Attribute Information List
            // Joins the attribute summaries with ", ". The separator starts out empty, so three
            // attributes give "s1, s2, s3" with nothing in front of the first one.
            StringBuilder sbAttInfo = new StringBuilder();
            string sSeparator = "";
            for (int iAttNum = 0; iAttNum < AttributeModel.Count; iAttNum++)
            {
                sbAttInfo.Append(sSeparator);
                sbAttInfo.Append(AttributeModel.GetAttributeSummary(iAttNum));
                sSeparator = ", ";
            }
            #endregion Build Attribute Information List
            #region Build interaction summary
            // Puts one interaction per line as "Label1 x Label2", looking up each attribute by the
            // index stored in the interaction. The text is built for every type but is only shown
            // outside counts, and only when at least one interaction exists.
            StringBuilder sbInteractionsSummary = new StringBuilder();
            sSeparator = "";
            for (int iIx = 0; iIx < AttributeModel.Interactions.Count; iIx++)
            {
                sbInteractionsSummary.Append(sSeparator);
                var oInt = AttributeModel.Interactions[iIx];
                sbInteractionsSummary.Append(AttributeModel[oInt.Attribute1].Label + " x " + AttributeModel[oInt.Attribute2].Label);
                sSeparator = "\n";
            }
            #endregion Build interaction summary
            // HB and interaction search never show the weighting row. The other types show it only
            // when WeightField is not empty.
            if (selectedAnalysisType != AnalysisSettingsEnum.CBC_HB && selectedAnalysisType != AnalysisSettingsEnum.CBC_INTERACTION_SEARCH)
            {

                if (!string.IsNullOrEmpty(WeightField))
                {
                    settingsList.Add(new BasicSettingViewModel { Label = "Weighting variable", Value = WeightField });
                }
            }

            // The row appears only when the list has entries. Two excluded tasks are shown as "T1,
            // T2".
            if (TasksNotIncluded != null && TasksNotIncluded.Count > 0)
            {
                settingsList.Add(new BasicSettingViewModel { Label = "Excluded tasks", Value = string.Join(", ", TasksNotIncluded) });
            }

            if (Filters.Count > 0)
            {
                settingsList.Add(new BasicSettingViewModel { Label = "Respondent filter", Value = string.Join(", ", Filters) });
            }

            // The constraint count is shown only for logit, latent class and HB, and only while
            // constraints are enabled and there is at least one.
            if (selectedAnalysisType != AnalysisSettingsEnum.CBC_COUNTS && selectedAnalysisType != AnalysisSettingsEnum.CBC_INTERACTION_SEARCH)
            {
                // If constraints block on the CBC attributes tab, is checked and has constraints count them
                if (Constraints.Enabled && Constraints.ConstraintCount > 0)
                {
                    settingsList.Add(new BasicSettingViewModel { Label = "Number of constraints", Value = Constraints.ConstraintCount.ToString() });
                }
            }

            if (selectedAnalysisType != AnalysisSettingsEnum.CBC_COUNTS)
            {
                settingsList.Add(new BasicSettingViewModel { Label = "Attribute information", Value = sbAttInfo.ToString() });

                if (AttributeModel.Interactions.Count > 0)
                {
                    settingsList.Add(new BasicSettingViewModel { Label = "Interactions summary", Value = sbInteractionsSummary.ToString() });
                }
            }

            // Each case appends the summary rows of its own settings object. An unknown type
            // throws after the common rows were built, so the caller gets no partial list.
            switch (selectedAnalysisType)
            {
                case AnalysisSettingsEnum.CBC_COUNTS:
                    foreach (BasicSettingViewModel item in new ObservableCollection<BasicSettingViewModel>(CountsReportSettings.GetAnalysisSettingsSummary()))
                    {
                        settingsList.Add(item);
                    }
                    break;
                // Logit rows come from the local GetSettingsSummary, which omits settings left at
                // their defaults.
                case AnalysisSettingsEnum.CBC_LOGIT:
                    foreach (BasicSettingViewModel item in GetSettingsSummary(LogitSettings))
                    {
                        settingsList.Add(item);
                    }
                    break;
                case AnalysisSettingsEnum.CBC_LATENTCLASS:
                    foreach (BasicSettingViewModel item in new ObservableCollection<BasicSettingViewModel>(LatentClassSettings.GetAnalysisSettingsSummary(false)))
                    {
                        settingsList.Add(item);
                    }
                    break;
                case AnalysisSettingsEnum.CBC_HB:
                    foreach (BasicSettingViewModel item in new ObservableCollection<BasicSettingViewModel>(HBSettings.GetAnalysisSettingsSummary()))
                    {
                        settingsList.Add(item);
                    }
                    break;
                // The interaction-search rows are built here from this class's own fields, because
                // they have no separate settings object.
                case AnalysisSettingsEnum.CBC_INTERACTION_SEARCH:
                    settingsList.Add(new BasicSettingViewModel { Label = "Confidence interval", Value = ConfidenceIntervalAsPercentage() });
                    // The utility-file row is added only when a file name has been set.
                    if (!string.IsNullOrEmpty(HbuFile))
                    {
                        settingsList.Add(new BasicSettingViewModel { Label = "Individual-level utility file", Value = HbuFile });
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException("Invalid analysis type");
            }

            return settingsList;
        }

        /// <summary>
        /// Compares ConfidenceInterval exactly against three values: 0.10 gives "90%", 0.05 gives
        /// "95%" and 0.01 gives "99%". Any other value, such as 0.2, gives an empty string, so the
        /// summary row then shows a blank value.
        /// </summary>
        private string ConfidenceIntervalAsPercentage()
        {
            string ci = string.Empty;
            if (ConfidenceInterval == 0.10)
                ci = "90%";
            else if (ConfidenceInterval == 0.05)
                ci = "95%";
            else if (ConfidenceInterval == 0.01)
                ci = "99%";
            return ci;
        }

        /// <summary>
        /// Looks up the exercise name in the global study's CbcManager by ExerciseId. It shows the
        /// count text the caller passes in and does not read RespondentCountMatchingFilter itself.
        /// </summary>
        public override ObservableCollection<BasicSettingViewModel> GetExerciseSettingsSummary(string respondentCountMatchingFilter)
        {
            return new ObservableCollection<BasicSettingViewModel>
            {
                new BasicSettingViewModel{Label = "Exercise name", Value = GlobalVariablesSingleton.Study.CbcManager.ExerciseById(ExerciseId).Name },
                new BasicSettingViewModel{Label = "Filtered respondent count",  Value = respondentCountMatchingFilter},
                new BasicSettingViewModel{Label = "Respondent numbering",  Value = NumberingField}
            };
        }

        /// <summary>
        /// Returns true for logit, latent class and HB, and false for counts and interaction
        /// search. Any other value throws.
        /// </summary>
        public override bool GeneratesUtilities(AnalysisSettingsEnum selectedAnalysisType)
        {
            bool retBool = false;
            switch (selectedAnalysisType)
            {
                case AnalysisSettingsEnum.CBC_LOGIT:
                case AnalysisSettingsEnum.CBC_LATENTCLASS:
                case AnalysisSettingsEnum.CBC_HB:
                    retBool = true;
                    break;
                case AnalysisSettingsEnum.CBC_COUNTS:
                case AnalysisSettingsEnum.CBC_INTERACTION_SEARCH:
                    break;
                default:
                    throw new ArgumentOutOfRangeException("selectedAnalysisType");
            }
            return retBool;
        }

        /// <summary>
        /// Returns the stored model itself, so changes a caller makes to it change this analysis.
        /// The expand flag has no effect here.
        /// </summary>
        public override IAttributeModel GetAttributeModel(bool bExpandSummedPriceToPartWorth = false)
        {
            return AttributeModel;
        }

        /// <summary>
        /// Matches entries by position. Entry i's Key becomes the label of attribute i, and entry
        /// i's Value[j] becomes the label of its level j. The list must have at least as many
        /// entries as there are attributes, and each value list at least as many labels as that
        /// attribute has levels, or indexing throws. Extra entries are ignored.
        /// </summary>
        public override void SetAttributeModelLabels(List<KeyValuePair<string, List<string>>> attsAndLablesDictionary)
        {
            for (int i = 0; i < AttributeModel.Count; i++)
            {
                AttributeModel[i].Label = attsAndLablesDictionary[i].Key;
                for (int j = 0; j < AttributeModel[i].Count; j++)
                {
                    AttributeModel[i][j].Label = attsAndLablesDictionary[i].Value[j];
                }
            }
        }
        #endregion
        #region IPersistResults

        /// <summary>
        /// Returns true when any of the three file selections for the type is non-empty. Counts,
        /// latent class and HB read their selections from their settings objects, while logit and
        /// interaction search use the collections kept on this class.
        /// </summary>
        public override bool WritesAnyOutputFiles(AnalysisSettingsEnum analysisType)
        {
            switch (analysisType)
            {
                case AnalysisSettingsEnum.CBC_COUNTS:
                    return CountsReportSettings.SelectedReportFileOptions.Any() || CountsReportSettings.SelectedUtilityFileOptions.Any() || CountsReportSettings.SelectedMiscFileOptions.Any();
                case AnalysisSettingsEnum.CBC_LOGIT:
                    return LogitSelectedFileWriteReportOptions.Any() || LogitSelectedFileWriteUtilityOptions.Any() || LogitSelectedFileWriteMiscOptions.Any();
                case AnalysisSettingsEnum.CBC_LATENTCLASS:
                    return LatentClassSettings.SelectedReportFileOptions.Any() || LatentClassSettings.SelectedUtilityFileOptions.Any() || LatentClassSettings.SelectedMiscFileOptions.Any();
                case AnalysisSettingsEnum.CBC_HB:
                    return HBSettings.FileWriteReportOptions.Any() || HBSettings.FileWriteUtilityOptions.Any() || HBSettings.FileWriteMiscOptions.Any();
                case AnalysisSettingsEnum.CBC_INTERACTION_SEARCH:
                    return ISTSelectedFileWriteReportOptions.Any() || ISTSelectedFileWriteUtilityOptions.Any() || ISTSelectedFileWriteMiscOptions.Any();
                default:
                    throw new ArgumentOutOfRangeException("analysisType", analysisType, null);
            }
        }
        #endregion
        #region ISupportGetAttributeAverageHelper

        /// <summary>
        /// Returns true when Equals finds this analysis different from ana. Only in that case does
        /// it check every utility run of the same exercise, found by exercise name, and skip the
        /// run named strRunName. Each run whose attribute level values do not fit is added with its
        /// exclusion list and clears bCompatibleAttributeTables. When the two analyses are equal,
        /// the out values stay true and an empty list.
        /// </summary>
        public override bool IsDirty(IExerciseAna ana, string strRunName, out bool bCompatibleAttributeTables, out List<KeyValuePair<List<string>, List<KeyValuePair<string, List<double>>>>> runsAndLevelsNotCompatible)
        {
            bool retValAreSame = this.Equals(ana);
            bCompatibleAttributeTables = true;
            runsAndLevelsNotCompatible = new List<KeyValuePair<List<string>, List<KeyValuePair<string, List<double>>>>>();

            if (!retValAreSame)
            {
                IAttributeModel att = GetAttributeModel();

                //This checks to see that all the levelvalues in the attribute tab are compatible for the interaction search tool
                string sExName = GlobalVariablesSingleton.Study.CbcManager.ExerciseById(ExerciseId).Name;
                var exs = RespondentsDataTable.ActiveRespondentsDataTable.GetUtilityRunsByExerciseName(sExName, false);
                foreach (UtilityRunModel cRunModel in exs)
                {
                    List<KeyValuePair<string, List<double>>> lExclusion;
                    // The run being edited is skipped by name, so it is never reported as
                    // incompatible with itself.
                    if (cRunModel.RunName != strRunName && !att.NonPartworthAttributesHaveCompatibleLevelValues(cRunModel.Exercise.ExerciseAna.GetAttributeModel(), -1, out lExclusion))
                    {
                        bCompatibleAttributeTables = false;
                        runsAndLevelsNotCompatible.Add(new KeyValuePair<List<string>, List<KeyValuePair<string, List<double>>>>(new List<string>() { cRunModel.RunName }, lExclusion));
                    }
                }
            }
            return !retValAreSame;
        }

        /// <summary>
        /// Calls UpdateAttributeLevelValuesAndCount on newModel and passes this analysis's current
        /// model as the argument. That method decides which model is updated and how.
        /// </summary>
        public override void SetAttributeModelValues(IAttributeModel newModel)
        {
            IAttributeModel att = AttributeModel;
            newModel.UpdateAttributeLevelValuesAndCount(att);
        }
        #endregion
        #region Clicks
        #region ISupportLoad
        /// <summary>
        /// Reads the version line first and picks the matching reader. For example, a block
        /// starting with 4 goes to ReadStudyFileVersion4, but only after the user agrees to
        /// convert. An unknown number throws and the message names the stream's current line.
        /// </summary>
        public override void Load(StudyFile studyFile, IProjectConversion projectConversion, params object[] a)
        {
            int lStudyFileVersionNumber = studyFile.Stream.ReadLineInt32();
            Action<StudyFile, IProjectConversion> readStudyFileAction;
            var promptConversion = true;
            switch (lStudyFileVersionNumber)
            {
                case CurrentVersion:
                    readStudyFileAction = ReadStudyFileCurrentVersion;
                    promptConversion = false;
                    break;

                case 5:
                    readStudyFileAction = ReadStudyFileVersion5;
                    break;

                case 4:
                    readStudyFileAction = ReadStudyFileVersion4;
                    break;

                case 3:
                    readStudyFileAction = ReadStudyFileVersion3;
                    break;

                case 2:
                    readStudyFileAction = ReadStudyFileVersion2;
                    break;

                case 1:
                    readStudyFileAction = ReadStudyFileVersion1;
                    break;

                default:
                    throw new Exception(String.Format("Invalid study file version on line {0}.", studyFile.Stream.Line));
            }

            // The prompt comes before any field is read, so cancelling leaves this object with the
            // values it already had. The cancel exception lets the caller stop loading the whole
            // study.
            if (promptConversion && !studyFile.ShouldConvert(projectConversion))
            {
                throw new StudyConversionCancelException("The study load has been canceled.");
            }

            readStudyFileAction(studyFile, projectConversion);
        }
        #endregion
        #region ISupportSave
        /// <summary>
        /// The write order is version, ExerciseId, numbering, weight, filters, excluded tasks, then
        /// counts, logit XML, latent class, HB, the attribute model XML, the constraints XML, the
        /// utility file, the confidence interval and six option lists. ReadStudyFileCurrentVersion
        /// reads the same order line for line. A new field therefore needs a new CurrentVersion,
        /// with the old reader kept for existing files.
        /// </summary>
        public override void Save(StudyFile studyFile, params object[] a)
        {
            studyFile.Stream.WriteLine(CurrentVersion);
            studyFile.Stream.WriteLine(ExerciseId);

            studyFile.Stream.WriteLine(NumberingField);
            studyFile.Stream.WriteLine(WeightField);
            studyFile.Stream.WriteLineList(Filters);
            studyFile.Stream.WriteLineList(TasksNotIncluded);

            // The counts, latent class and HB settings write their own parts through their Save
            // methods. Their matching Load calls must sit at the same position when reading.
            CountsReportSettings.Save(studyFile);
            studyFile.Stream.WriteTextBlock(XmlSerializer<LogitProjectSettings>.WriteToString(LogitSettings, ""));
            LatentClassSettings.Save(studyFile);
            HBSettings.Save(studyFile);

            //Moving the AttributeModel serialization to the last block of the studyfile...to prevent gigantic lengths from writing out before the "real" study file is even started.
            //This was due to the Attribute Checker creating a temp CbcExerciseAna, then canceling, throwing away the temp CbcExerciseAna.
            studyFile.Stream.WriteTextBlock(XmlSerializer<AttributeModel>.WriteToString(AttributeModel, ""));
            // Constraints come right after the attribute model, matching the reader.
            studyFile.Stream.WriteTextBlock(XmlSerializer<ConstraintInfo>.WriteToString(Constraints, ""));
            studyFile.Stream.WriteLine(HbuFile);
            studyFile.Stream.WriteLine(ConfidenceInterval);
            // Each enum list is stored as a list of integer strings, so an option with underlying
            // value 3 becomes "3". Reading casts the numbers back, which means renumbering the
            // enum members would change what existing files select.
            studyFile.Stream.WriteLineList(LogitSelectedFileWriteReportOptions.Select(v => ((int)v).ToString()).ToList());
            studyFile.Stream.WriteLineList(LogitSelectedFileWriteUtilityOptions.Select(v => ((int)v).ToString()).ToList());
            studyFile.Stream.WriteLineList(LogitSelectedFileWriteMiscOptions.Select(v => ((int)v).ToString()).ToList());
            studyFile.Stream.WriteLineList(ISTSelectedFileWriteReportOptions.Select(v => ((int)v).ToString()).ToList());
            studyFile.Stream.WriteLineList(ISTSelectedFileWriteUtilityOptions.Select(v => ((int)v).ToString()).ToList());
            studyFile.Stream.WriteLineList(ISTSelectedFileWriteMiscOptions.Select(v => ((int)v).ToString()).ToList());
        }
        #endregion
        #region Static Versions ROSF
        /// <summary>
        /// Mirrors Save field for field. Counts, latent class and HB load into the objects that
        /// already exist, while the XML blocks replace the logit settings, the attribute model and
        /// the constraints with new objects.
        /// </summary>
        private void ReadStudyFileCurrentVersion(StudyFile oStudyFile, IProjectConversion projectConversion)
        {
            ExerciseId = oStudyFile.Stream.ReadLineInt32();

            NumberingField = oStudyFile.Stream.ReadLine();
            WeightField = oStudyFile.Stream.ReadLine();
            Filters = oStudyFile.Stream.ReadLineList();
            TasksNotIncluded = oStudyFile.Stream.ReadLineList();

            CountsReportSettings.Load(oStudyFile, projectConversion);
            LogitSettings = XmlSerializer<LogitProjectSettings>.ReadFromString(oStudyFile.Stream.ReadTextBlock());
            LatentClassSettings.Load(oStudyFile, projectConversion);
            HBSettings.Load(oStudyFile, projectConversion);

            AttributeModel = XmlSerializer<AttributeModel>.ReadFromString(oStudyFile.Stream.ReadTextBlock());
            Constraints = XmlSerializer<ConstraintInfo>.ReadFromString(oStudyFile.Stream.ReadTextBlock());
            HbuFile = oStudyFile.Stream.ReadLine();
            ConfidenceInterval = oStudyFile.Stream.ReadLineDouble();
            LogitSelectedFileWriteReportOptions = new ObservableCollection<ReportFileOptions>(oStudyFile.Stream.ReadLineList().Select(v => (ReportFileOptions)Convert.ToInt32(v)));
            LogitSelectedFileWriteUtilityOptions = new ObservableCollection<UtilityFileOptions>(oStudyFile.Stream.ReadLineList().Select(v => (UtilityFileOptions)Convert.ToInt32(v)));
            LogitSelectedFileWriteMiscOptions = new ObservableCollection<MiscFileOptions>(oStudyFile.Stream.ReadLineList().Select(v => (MiscFileOptions)Convert.ToInt32(v)));
            ISTSelectedFileWriteReportOptions = new ObservableCollection<ReportFileOptions>(oStudyFile.Stream.ReadLineList().Select(v => (ReportFileOptions)Convert.ToInt32(v)));
            ISTSelectedFileWriteUtilityOptions = new ObservableCollection<UtilityFileOptions>(oStudyFile.Stream.ReadLineList().Select(v => (UtilityFileOptions)Convert.ToInt32(v)));
            ISTSelectedFileWriteMiscOptions = new ObservableCollection<MiscFileOptions>(oStudyFile.Stream.ReadLineList().Select(v => (MiscFileOptions)Convert.ToInt32(v)));
        }

        /// <summary>
        /// Matches the current format except that the six file-option lists are absent. They keep
        /// their empty starting collections from the constructor.
        /// </summary>
        private void ReadStudyFileVersion5(StudyFile oStudyFile, IProjectConversion projectConversion)
        {

            ExerciseId = oStudyFile.Stream.ReadLineInt32();

            NumberingField = oStudyFile.Stream.ReadLine();
            WeightField = oStudyFile.Stream.ReadLine();
            Filters = oStudyFile.Stream.ReadLineList();
            TasksNotIncluded = oStudyFile.Stream.ReadLineList();

            CountsReportSettings.Load(oStudyFile, projectConversion);
            LogitSettings = XmlSerializer<LogitProjectSettings>.ReadFromString(oStudyFile.Stream.ReadTextBlock());
            LatentClassSettings.Load(oStudyFile, projectConversion);
            HBSettings.Load(oStudyFile, projectConversion);

            AttributeModel = XmlSerializer<AttributeModel>.ReadFromString(oStudyFile.Stream.ReadTextBlock());

            Constraints = XmlSerializer<ConstraintInfo>.ReadFromString(oStudyFile.Stream.ReadTextBlock());
            HbuFile = oStudyFile.Stream.ReadLine();
            ConfidenceInterval = oStudyFile.Stream.ReadLineDouble();
        }

        /// <summary>
        /// Same as version 5, except that the attribute block holds the older table XML, which is
        /// converted by AttributeModelFromString.
        /// </summary>
        private void ReadStudyFileVersion4(StudyFile oStudyFile, IProjectConversion projectConversion)
        {

            ExerciseId = oStudyFile.Stream.ReadLineInt32();

            NumberingField = oStudyFile.Stream.ReadLine();
            WeightField = oStudyFile.Stream.ReadLine();
            Filters = oStudyFile.Stream.ReadLineList();
            TasksNotIncluded = oStudyFile.Stream.ReadLineList();

            CountsReportSettings.Load(oStudyFile, projectConversion);
            LogitSettings = XmlSerializer<LogitProjectSettings>.ReadFromString(oStudyFile.Stream.ReadTextBlock());
            LatentClassSettings.Load(oStudyFile, projectConversion);
            HBSettings.Load(oStudyFile, projectConversion);

            string attTableString = oStudyFile.Stream.ReadTextBlock();
            AttributeModel = AttributeModelFromString(attTableString);

            Constraints = XmlSerializer<ConstraintInfo>.ReadFromString(oStudyFile.Stream.ReadTextBlock());
            HbuFile = oStudyFile.Stream.ReadLine();
            ConfidenceInterval = oStudyFile.Stream.ReadLineDouble();
        }

        /// <summary>
        /// Renames the tags so the text deserializes as AttributeTable2206 and is then converted to
        /// an AttributeModel. "&lt;AttributeTable" is matched without a closing bracket, so an
        /// opening tag that carries XML attributes or namespace declarations is renamed too.
        /// "&lt;Attribute&gt;" needs the bracket, so it does not hit the already renamed table tag
        /// or other element names that begin with Attribute.
        /// </summary>
        private AttributeModel AttributeModelFromString(string attTableString)
        {
            attTableString = attTableString.Replace("<AttributeTable", "<AttributeTable2206");
            attTableString = attTableString.Replace("</AttributeTable>", "</AttributeTable2206>");
            attTableString = attTableString.Replace("<Attribute>", "<Attribute2206>");
            attTableString = attTableString.Replace("</Attribute>", "</Attribute2206>");

            return XmlSerializer<AttributeTable2206>.ReadFromString(attTableString).ToAttributeModel();
        }

        /// <summary>
        /// The format ends after the constraints, so HbuFile and ConfidenceInterval keep their
        /// constructor values of "" and 0.05.
        /// </summary>
        private void ReadStudyFileVersion3(StudyFile oStudyFile, IProjectConversion projectConversion)
        {
            ExerciseId = oStudyFile.Stream.ReadLineInt32();

            NumberingField = oStudyFile.Stream.ReadLine();
            WeightField = oStudyFile.Stream.ReadLine();
            Filters = oStudyFile.Stream.ReadLineList();
            TasksNotIncluded = oStudyFile.Stream.ReadLineList();

            CountsReportSettings.Load(oStudyFile, projectConversion);
            LogitSettings = XmlSerializer<LogitProjectSettings>.ReadFromString(oStudyFile.Stream.ReadTextBlock());
            LatentClassSettings.Load(oStudyFile, projectConversion);
            HBSettings.Load(oStudyFile, projectConversion);

            string attTableString = oStudyFile.Stream.ReadTextBlock();
            AttributeModel = AttributeModelFromString(attTableString);

            Constraints = XmlSerializer<ConstraintInfo>.ReadFromString(oStudyFile.Stream.ReadTextBlock());
        }

        /// <summary>
        /// The integer after ExerciseId is read only to move past it. Logit, latent class, HB and
        /// constraints are not in this format and keep their constructor values.
        /// </summary>
        private void ReadStudyFileVersion2(StudyFile oStudyFile, IProjectConversion projectConversion)
        {
            ExerciseId = oStudyFile.Stream.ReadLineInt32();
            oStudyFile.Stream.ReadLineInt32();

            NumberingField = oStudyFile.Stream.ReadLine();
            WeightField = oStudyFile.Stream.ReadLine();
            Filters = oStudyFile.Stream.ReadLineList();
            TasksNotIncluded = oStudyFile.Stream.ReadLineList();

            CountsReportSettings.Load(oStudyFile, projectConversion);

            CbcExercise oEx;

            // The key joins the CBC exercise prefix with ExerciseId. The attribute model is
            // rebuilt from the cached exercise only when its labels are not yet set and an
            // exercise was found; otherwise it stays as constructed.
            projectConversion.TryGetConversionCacheItem(StudyConversionStrings.KeyCbcExercisePrefix + ExerciseId, out oEx);
            if (AttributeModel.AreAttributeLabelsInitialized() == false && oEx != null)
            {
                InitializeAttributeInfo(oEx);
            }
        }

        /// <summary>
        /// Reads ExerciseId and NumberingField and skips three integers in between. Every other
        /// setting keeps its constructor value, and the attribute model is then filled from the
        /// conversion cache in the same way as version 2.
        /// </summary>
        private void ReadStudyFileVersion1(StudyFile oStudyFile, IProjectConversion projectConversion)
        {
            ExerciseId = oStudyFile.Stream.ReadLineInt32();
            oStudyFile.Stream.ReadLineInt32();
            NumberingField = oStudyFile.Stream.ReadLine();
            oStudyFile.Stream.ReadLineInt32();
            oStudyFile.Stream.ReadLineInt32();

            CbcExercise oEx;

            projectConversion.TryGetConversionCacheItem(StudyConversionStrings.KeyCbcExercisePrefix + ExerciseId, out oEx);
            if (AttributeModel.AreAttributeLabelsInitialized() == false && oEx != null)
            {
                InitializeAttributeInfo(oEx);
            }
        }
        #endregion
        #endregion
        #endregion

        #region ICloneable
        public override object Clone()
        {
            return (this as ICloneable<CbcExerciseAna>).Clone();
        }

        /// <summary>
        /// Creates the copy with the same services and then replaces each part. The string lists
        /// are copied item by item and the settings objects through their own Clone. The enum
        /// selections go into new collections, so editing the copy's choices does not touch the
        /// original. m_bIsCreatingAna is not copied.
        /// </summary>
        CbcExerciseAna ICloneable<CbcExerciseAna>.Clone()
        {
            CbcExerciseAna cCloneMe = new CbcExerciseAna(DialogService,LicenseManager,EventManager,DataManager);

            cCloneMe.ExerciseId = ExerciseId;
            // Builds new lists, so adding or removing a filter on the copy leaves this list
            // unchanged.
            cCloneMe.Filters = Filters.Select(x => string.Copy(x)).ToList();
            cCloneMe.NumberingField = NumberingField;
            cCloneMe.WeightField = WeightField;
            
            cCloneMe.TasksNotIncluded = TasksNotIncluded.Select(x => string.Copy(x)).ToList();
            cCloneMe.CountsReportSettings = CountsReportSettings.Clone();
            cCloneMe.LogitSettings = LogitSettings.Clone();
            cCloneMe.LatentClassSettings = LatentClassSettings.Clone();
            cCloneMe.HBSettings = HBSettings.Clone();
            cCloneMe.AttributeModel = AttributeModel.Clone();
            cCloneMe.Constraints = Constraints.Clone();

            cCloneMe.ConfidenceInterval = ConfidenceInterval;
            cCloneMe.HbuFile = HbuFile;
            cCloneMe.LogitSelectedFileWriteMiscOptions = new ObservableCollection<MiscFileOptions>(LogitSelectedFileWriteMiscOptions);
            cCloneMe.LogitSelectedFileWriteReportOptions = new ObservableCollection<ReportFileOptions>(LogitSelectedFileWriteReportOptions);
            cCloneMe.LogitSelectedFileWriteUtilityOptions = new ObservableCollection<UtilityFileOptions>(LogitSelectedFileWriteUtilityOptions);
            cCloneMe.ISTSelectedFileWriteMiscOptions = new ObservableCollection<MiscFileOptions>(ISTSelectedFileWriteMiscOptions);
            cCloneMe.ISTSelectedFileWriteReportOptions = new ObservableCollection<ReportFileOptions>(ISTSelectedFileWriteReportOptions);
            cCloneMe.ISTSelectedFileWriteUtilityOptions = new ObservableCollection<UtilityFileOptions>(ISTSelectedFileWriteUtilityOptions);

            return cCloneMe;
        }
        #endregion
        #endregion Implemented Interfaces

        #region Overrides
        /// <summary>
        /// int.Parse throws on an ExerciseId that is not numeric, before anything but the creating
        /// flag has changed. The attribute model is then rebuilt from the exercise, which drops any
        /// earlier model.
        /// </summary>
        public void Initialize(CbcExercise oEx, bool bIsCreatingAna = false)
        {
            m_bIsCreatingAna = bIsCreatingAna;

            ExerciseId = int.Parse(oEx.ExerciseId);
            InitializeAttributeInfo(oEx);

            //Sets FixedTask Names list. 
            var qm = (QuestionManager)EventManager.GetListener("QuestionManager");
            string fixedPrefix = oEx.GetCbcQTypePrefix(EQuestionType.Enum.CBC_FIXED_TASK);
            // Keeps a question only when CbcManager.IsCBC accepts its type and its name starts
            // with the fixed-task prefix, so fixed tasks start out excluded from the analysis.
            TasksNotIncluded = qm == null ? new List<string>() : qm.Where(q => CbcManager.IsCBC(q.QuestionType) && q.Name.StartsWith(fixedPrefix)).Select(q => q.Name).ToList();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Replaces the whole attribute model. Every attribute is coded PartWorth, and levels are
        /// numbered from 1 in their order, so three levels get values 1, 2 and 3.
        /// </summary>
        public void InitializeAttributeInfo(CbcExercise oEx)
        {
            // Starts from an empty model, so attributes, interactions and coding methods from an
            // earlier model are not kept.
            AttributeModel = new AttributeModel { };
            for (int i = 0; i < oEx.AttManager.Count; i++)
            {
                AttributeModel.Add(new Attribute(oEx.AttManager[i].FriendlyLabelOrDisplayTextIfNone, oEx.AttManager[i].APrioriRanking, false));
                // Set by index right after the Add, so this depends on the coding list growing
                // together with the attributes.
                AttributeModel.AttributeCodingMethods[i] = AttributeCodingMethod.PartWorth;
                for (int j = 0; j < oEx.AttManager[i].LevelCount; j++)
                {
                    // j + 1 numbers the levels from 1, so the level with index 0 gets value 1.
                    AttributeModel[i].Add(new AttributeLevel(oEx.AttManager[i].GetLevel(j).FriendlyLabelOrDisplayTextIfNone, j + 1));
                }
            }
        }

        /// <summary>
        /// Inserts one attribute at lAttIdx, with levels numbered from 1 in their order. Unlike
        /// InitializeAttributeInfo, it sets no coding method here.
        /// </summary>
        internal void HandleInsertAtt(AttributeBase oAttribute, int lAttIdx, AttributeRankOrder enumAttRanking)
        {
            Attribute oAtt = new Attribute() { Label = oAttribute.FriendlyLabelOrDisplayTextIfNone, RankOrder = enumAttRanking };
            for (int j = 0; j < oAttribute.LevelCount; j++)
            {
                oAtt.Add(new AttributeLevel(oAttribute.GetLevel(j).FriendlyLabelOrDisplayTextIfNone, j + 1));
            }
            // The attribute indexes from lAttIdx onward shift up by one.
            AttributeModel.Insert(lAttIdx, oAtt);
        }

        /// <summary>
        /// The new level always gets value 0. The levels already present keep their values, so
        /// nothing is renumbered here.
        /// </summary>
        internal void HandleInsertLev(int iAttIdx, Level cLevel, int iInsertIdx)
        {
            AttributeLevel lev = new AttributeLevel(cLevel.FriendlyLabelOrDisplayTextIfNone, 0);
            AttributeModel[iAttIdx].Insert(iInsertIdx, lev);
        }

        #region Methods
        /// <summary>
        /// Adds Step size, Convergence limit and Best worst task type only when they differ from
        /// their defaults, so a step size left at its default produces no row. Maximum iterations
        /// and Estimate none are always listed.
        /// </summary>
        private static ObservableCollection<BasicSettingViewModel> GetSettingsSummary(LogitProjectSettings logitSettings)
        {
            var settingsList = new ObservableCollection<BasicSettingViewModel>();

            if (logitSettings.StepValue != logitSettings.StepValueDefaults.Value)
            {
                settingsList.Add(new BasicSettingViewModel { Label = "Step size", Value = logitSettings.StepValue.ToString() });
            }

            settingsList.Add(new BasicSettingViewModel { Label = "Maximum iterations", Value = logitSettings.MaxIterations.ToString() });

            if (logitSettings.ConvergenceLimit != logitSettings.ConvergenceLimitDefaults.Value)
            {
                settingsList.Add(new BasicSettingViewModel { Label = "Convergence limit", Value = logitSettings.ConvergenceLimit.ToString() });
            }

            settingsList.Add(new BasicSettingViewModel { Label = "Estimate none if available", Value = logitSettings.EstimateNoneIfPresent.ToString() });

            if (logitSettings.BestWorstTaskType != logitSettings.BestWorstTaskTypeDefault)
            {
                settingsList.Add(new BasicSettingViewModel { Label = "Best worst task type", Value = logitSettings.BestWorstTaskType.ToString() });
            }
            return settingsList;
        }
        #endregion

        #region equals and hash

        /// <summary>
        /// obj must be a CbcExerciseAna, because it is cast directly. Logit settings and
        /// constraints are compared through their serialized XML text. The lists are compared in
        /// order, so the same filters in a different order count as a change, and IsDirty builds on
        /// this result. ExerciseId and m_bIsCreatingAna are not part of the comparison.
        /// </summary>
        public override bool Equals(object obj)
        {
            CbcExerciseAna cbcex = (CbcExerciseAna)obj;

            return
                CountsReportSettings.Equals(cbcex.CountsReportSettings) &&
                XmlSerializer<LogitProjectSettings>.WriteToString(LogitSettings, "") == XmlSerializer<LogitProjectSettings>.WriteToString(cbcex.LogitSettings, "") &&
                LatentClassSettings.Equals(cbcex.LatentClassSettings) &&
                HBSettings.Equals(cbcex.HBSettings) &&
                AttributeModel.Equals(cbcex.AttributeModel) &&
                XmlSerializer<ConstraintInfo>.WriteToString(Constraints, "") == XmlSerializer<ConstraintInfo>.WriteToString(cbcex.Constraints, "") &&
                Filters.SequenceEqual(cbcex.Filters) &&
                NumberingField == cbcex.NumberingField &&
                WeightField == cbcex.WeightField &&
                ConfidenceInterval == cbcex.ConfidenceInterval &&
                HbuFile == cbcex.HbuFile &&
                TasksNotIncluded.SequenceEqual(cbcex.TasksNotIncluded) &&
                LogitSelectedFileWriteMiscOptions.SequenceEqual(cbcex.LogitSelectedFileWriteMiscOptions) &&
                LogitSelectedFileWriteReportOptions.SequenceEqual(cbcex.LogitSelectedFileWriteReportOptions) &&
                LogitSelectedFileWriteUtilityOptions.SequenceEqual(cbcex.LogitSelectedFileWriteUtilityOptions) &&
                ISTSelectedFileWriteMiscOptions.SequenceEqual(cbcex.ISTSelectedFileWriteMiscOptions) &&
                ISTSelectedFileWriteReportOptions.SequenceEqual(cbcex.ISTSelectedFileWriteReportOptions) &&
                ISTSelectedFileWriteUtilityOptions.SequenceEqual(cbcex.ISTSelectedFileWriteUtilityOptions);
        }

        /// <summary>
        /// Multiplies the member hash codes together, starting from 71. unchecked lets the product
        /// wrap on overflow instead of throwing, and a zero from any member makes the whole result
        /// zero.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 71;
                return hash * 
                       CountsReportSettings.GetHashCode() *
                        LogitSettings.GetHashCode() *
                        LatentClassSettings.GetHashCode() *
                        HBSettings.GetHashCode() *
                        AttributeModel.GetHashCode() *
                        Constraints.GetHashCode() *
                        Filters.GetHashCode() *
                        NumberingField.GetHashCode() *
                        WeightField.GetHashCode() *
                        ConfidenceInterval.GetHashCode() *
                        HbuFile.GetHashCode() *
                        TasksNotIncluded.GetHashCode() *
                        LogitSelectedFileWriteMiscOptions.GetHashCode() *
                        LogitSelectedFileWriteReportOptions.GetHashCode() *
                        LogitSelectedFileWriteUtilityOptions.GetHashCode() *
                        ISTSelectedFileWriteMiscOptions.GetHashCode() *
                        ISTSelectedFileWriteReportOptions.GetHashCode() *
                        ISTSelectedFileWriteUtilityOptions.GetHashCode();
            }
        }
        #endregion
        #endregion
    }
}
