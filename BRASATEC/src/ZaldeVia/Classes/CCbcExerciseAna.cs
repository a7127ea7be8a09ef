/*
 * Holds the analysis settings of one CBC exercise for five analysis types (counts, HB, logit,
 * latent class and interaction search) and turns them into display summaries, a filtered
 * respondent count and output-file checks. The same state is persisted three ways: GetObjectData
 * with the serialization constructor, Save with the versioned Load readers for the line-based
 * study file, and the typed Clone; all three list the same members, so a new member has to be
 * added to each of them and to Equals. Load reads a version number first and hands the stream to a
 * reader that consumes exactly what that version wrote. Any member an older version lacks keeps
 * the value it held before loading. Equals compares every member, and IsDirty uses it to decide
 * when other utility runs must be checked for attribute-level conflicts. The attribute model is
 * built from the exercise's attributes by InitializeAttributeInfo and is then edited in place as
 * attributes and levels are inserted.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using ZalmeRex.Core;
using BRASATEC.Analysis.CBC;
using BRASATEC.Application;
using BRASATEC.Data;
using BRASATEC.Data.CBC;
using BRASATEC.Data.Conjoint;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Data.XmlSerializers.Core;
using BRASATEC.LighthouseStudio.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Models;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.ViewModels;
using WPF.Core;
using BRASATEC.Extensions.Core;
using ModelAttribute = BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute;
using ModelAttributeLevel = BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeLevel;
using ModelRankOrder = BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeRankOrder;
using LogitProjectSettings = BRASATEC.Desktop.Data.Cbc.Logit.Project.LogitProjectSettings;
using ConstraintInfo = BRASATEC.Desktop.Data.Cbc.Constraints.ConstraintInfo;

namespace BRASATEC.ZaldeVia.Classes
{
    [Serializable]
    public class CCbcExerciseAna : ExerciseAnaBase, ISerializable, ICloneable<CCbcExerciseAna>, ISupportInteractionSettings
    {
        #region Constructors

        /// <summary>
        /// Every list and settings object is created here, so the other members can use them
        /// without null checks. A study-file reader for an older version replaces only the members
        /// its version holds, so the rest keep the defaults set here.
        /// </summary>
        public CCbcExerciseAna(BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions.IDialogService dialogService, BRASATEC.Desktop.Licensing.LicenseManager.ILicenseManager licenseManager, Interfaces.IEventManager eventManager, DataManager dataManager) : base(dialogService, licenseManager, eventManager, dataManager)
        {
            TasksNotIncluded = new List<string>();
            ExerciseId = 0;
            // sys_RespNum is the starting numbering column; RespondentNumbering and
            // RespondentCountMatchingFilter both read it through NumberingField.
            NumberingField = "sys_RespNum";
            WeightField = "";
            Filters = new List<string>();
            CountsReportSettings = new CCbcCountsReportSettings();
            LogitSettings = new LogitProjectSettings();
            LatentClassSettings = new CLClassSettings();
            HBSettings = new CHbSettings(EAnalysisSettings.Enum.CBC_HB);
            // The burn-in and seed settings are replaced so this exercise starts at 10000 burn-in
            // iterations and seed 1, keeping the bounds of the default setting.
            HBSettings.NumBurnInIterations = new IntegerSetting(10000, HBSettings.NumBurnInIterations.Min, HBSettings.NumBurnInIterations.Max) { Value = 10000 };
            HBSettings.RandomSeed = new IntegerSetting(1, HBSettings.RandomSeed.Min, HBSettings.RandomSeed.Max) { Value = 1 };
            AttributeInfo = new AttributeModel();
            Constraints = new ConstraintInfo();
            ISTSelectedFileWriteReportOptions = new ObservableCollection<ReportFileOptions>();
            ISTSelectedFileWriteUtilityOptions = new ObservableCollection<UtilityFileOptions>();
            ISTSelectedFileWriteMiscOptions = new ObservableCollection<MiscFileOptions>();
            // 0.05 is one of the three values ConfidenceIntervalAsPercentage recognises, so a new
            // exercise shows 95% in the interaction search summary.
            ConfidenceInterval = 0.05;
            HbuFile = "";
            LogitSelectedFileWriteReportOptions = new ObservableCollection<ReportFileOptions>();
            LogitSelectedFileWriteUtilityOptions = new ObservableCollection<UtilityFileOptions>();
            LogitSelectedFileWriteMiscOptions = new ObservableCollection<MiscFileOptions>();
        }

        /// <summary>
        /// The base receives null for all four services here, unlike the other constructor, which
        /// passes on the services it is given.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "validated through deserialization")]
        [SuppressMessage("Microsoft.Security", "CA2102:CatchNonClsCompliantExceptionsInGeneralHandlers")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes")]
        public CCbcExerciseAna(SerializationInfo info, StreamingContext context)
            : base(null, null, null, null)
        {
            // Each key read here must have been written by GetObjectData; SerializationInfo throws
            // when a requested key is missing.
            TasksNotIncluded = (List<string>)info.GetValue("TasksNotIncluded", typeof(List<string>));
            ExerciseId = info.GetInt32("ExerciseId");
            NumberingField = info.GetString("NumberingField");
            WeightField = info.GetString("WeightField");
            Filters = (List<string>)info.GetValue("Filters", typeof(List<string>));
            CountsReportSettings = (CCbcCountsReportSettings)info.GetValue("CountsReportSettings", typeof(CCbcCountsReportSettings));
            LatentClassSettings = (CLClassSettings)info.GetValue("LatentClassSettings", typeof(CLClassSettings));
            HBSettings = (CHbSettings)info.GetValue("HBSettings", typeof(CHbSettings));
            // Logit settings, the attribute model and constraints are stored as XML strings,
            // matching GetObjectData; the other members are stored as objects.
            LogitSettings = XmlSerializer<LogitProjectSettings>.ReadFromString(info.GetString("LogitSettings"), String.Empty);
            AttributeInfo = XmlSerializer<AttributeModel>.ReadFromString(info.GetString("AttributeModel"), String.Empty);
            Constraints = XmlSerializer<ConstraintInfo>.ReadFromString(info.GetString("Constraints"), String.Empty);
            // ConfidenceInterval is stored as a double and compared exactly later, so the value
            // read back must be the same double that was written.
            ConfidenceInterval = info.GetDouble("ConfidenceInterval");
            HbuFile = info.GetString("HbuFile");

            // The six output-file lists are stored as whole collections, while Save writes them as
            // integer lists.
            LogitSelectedFileWriteReportOptions = (ObservableCollection<ReportFileOptions>)info.GetValue("LogitSelectedFileWriteReportOptions", typeof(ObservableCollection<ReportFileOptions>));
            LogitSelectedFileWriteUtilityOptions = (ObservableCollection<UtilityFileOptions>)info.GetValue("LogitSelectedFileWriteUtilityOptions", typeof(ObservableCollection<UtilityFileOptions>));
            LogitSelectedFileWriteMiscOptions = (ObservableCollection<MiscFileOptions>)info.GetValue("LogitSelectedFileWriteMiscOptions", typeof(ObservableCollection<MiscFileOptions>));
            ISTSelectedFileWriteReportOptions = (ObservableCollection<ReportFileOptions>)info.GetValue("ISTSelectedFileWriteReportOptions", typeof(ObservableCollection<ReportFileOptions>));
            ISTSelectedFileWriteUtilityOptions = (ObservableCollection<UtilityFileOptions>)info.GetValue("ISTSelectedFileWriteUtilityOptions", typeof(ObservableCollection<UtilityFileOptions>));
            ISTSelectedFileWriteMiscOptions = (ObservableCollection<MiscFileOptions>)info.GetValue("ISTSelectedFileWriteMiscOptions", typeof(ObservableCollection<MiscFileOptions>));
        }

        private void ObjectInvariant()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Replaced by InitializeAttributeInfo and by the study-file readers for version 3 and
        /// later; the version 1 and 2 readers replace it only under a condition, and
        /// HandleInsertAtt and HandleInsertLev change it in place.
        /// </summary>
        public AttributeModel AttributeInfo { get; set; }

        /// <summary>
        /// Listed in summaries only when Enabled is set and at least one constraint exists; stored
        /// as XML text in both persistence routes.
        /// </summary>
        public ConstraintInfo Constraints { get; set; }

        /// <summary>
        /// Used to look up the CBC exercise through the study's CbcManager, for the exercise name
        /// in summaries and IsDirty and for rebuilding attribute info in the oldest readers.
        /// </summary>
        public override int ExerciseId { get; set; }

        /// <summary>
        /// Filter expressions applied by RespondentCountMatchingFilter and joined with ", " for the
        /// summary; Equals compares them in order, so the same filters in another order count as a
        /// change.
        /// </summary>
        public List<string> Filters { get; set; }

        /// <summary>
        /// Significance level for interaction search, shown as its complement in percent: 0.01
        /// gives 99%.
        /// </summary>
        public double ConfidenceInterval { get; set; }

        /// <summary>
        /// Individual-level utility file for interaction search; when empty it is left out of the
        /// summary.
        /// </summary>
        public string HbuFile { get; set; }

        /// <summary>
        /// Output-file choices for interaction search; a non-empty list among these three makes
        /// WritesAnyOutputFiles return true for that type.
        /// </summary>
        public ObservableCollection<ReportFileOptions> ISTSelectedFileWriteReportOptions { get; set; }

        public ObservableCollection<UtilityFileOptions> ISTSelectedFileWriteUtilityOptions { get; set; }

        public ObservableCollection<MiscFileOptions> ISTSelectedFileWriteMiscOptions { get; set; }

        #endregion

        #region Overrides of ExerciseAnaBase

        /// <summary>
        /// Implemented explicitly, so this member is reached only through
        /// ISupportInteractionSettings and does not clash with the public ExerciseType override
        /// further down.
        /// </summary>
        EInteractionSearchToolExercise.Enum ISupportInteractionSettings.ExerciseType => EInteractionSearchToolExercise.Enum.CBC;

        public override string RespondentNumbering
        {
            get
            {
                // OTHER is always passed together with NumberingField, unlike
                // RespondentCountMatchingFilter, which derives a numbering enum from the field
                // first.
                return RespondentNumberingHelpers.EnumToRespondentNumberingColumnName(ERespondentNumbering.Enum.OTHER, NumberingField);
            }
        }

        #endregion

        #region ICCoreCbcModel Members

        /// <summary>
        /// Column used for respondent numbering; passed as is to RespondentNumbering and to the
        /// filter view, and shown in the exercise summary.
        /// </summary>
        public string NumberingField { get; set; }

        /// <summary>
        /// Empty means no weighting; a non-empty value is listed in summaries for every type except
        /// HB and interaction search.
        /// </summary>
        public string WeightField { get; set; }

        /// <summary>
        /// Names of excluded tasks; Initialize fills it with the fixed-task questions of the
        /// exercise, and the summary joins it with ", ".
        /// </summary>
        public List<string> TasksNotIncluded { get; set; }

        public CCbcCountsReportSettings CountsReportSettings { get; set; }

        /// <summary>
        /// Unlike the other settings objects, it is persisted as XML text and compared by that text
        /// in Equals.
        /// </summary>
        public LogitProjectSettings LogitSettings { get; set; }

        /// <summary>
        /// One of the three output-file lists for logit runs; Save writes them as integer lists
        /// right after ConfidenceInterval.
        /// </summary>
        public ObservableCollection<ReportFileOptions> LogitSelectedFileWriteReportOptions { get; set; }

        public ObservableCollection<UtilityFileOptions> LogitSelectedFileWriteUtilityOptions { get; set; }

        public ObservableCollection<MiscFileOptions> LogitSelectedFileWriteMiscOptions { get; set; }

        /// <summary>
        /// Written and read through its own Save and Load, between the logit block and HBSettings,
        /// so its position in the study file depends on the blocks before it.
        /// </summary>
        public CLClassSettings LatentClassSettings { get; set; }

        /// <summary>
        /// The constructor sets burn-in to 10000 and seed to 1; deserialization replaces the
        /// object, and Clone gives the copy a clone of it.
        /// </summary>
        public CHbSettings HBSettings { get; set; }

        /// <summary>
        /// Keys must stay the same as the ones read in the serialization constructor.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Plain members are added as objects; the serialization constructor casts them back
            // with the same types.
            info.AddValue("TasksNotIncluded", TasksNotIncluded);
            info.AddValue("ExerciseId", ExerciseId);
            info.AddValue("NumberingField", NumberingField);
            info.AddValue("WeightField", WeightField);
            info.AddValue("Filters", Filters);
            info.AddValue("CountsReportSettings", CountsReportSettings);
            info.AddValue("LatentClassSettings", LatentClassSettings);
            info.AddValue("HBSettings", HBSettings);
            info.AddValue("LogitSettings", XmlSerializer<LogitProjectSettings>.WriteToString(LogitSettings, String.Empty));
            // The key is AttributeModel although the property is AttributeInfo; the serialization
            // constructor reads the same key.
            info.AddValue("AttributeModel", XmlSerializer<AttributeModel>.WriteToString(AttributeInfo, String.Empty));
            info.AddValue("Constraints", XmlSerializer<ConstraintInfo>.WriteToString(Constraints, String.Empty));
            info.AddValue("ConfidenceInterval", ConfidenceInterval);
            info.AddValue("HbuFile", HbuFile);

            // The option lists come last here, but their position has no effect, since values are
            // matched by key and not by order.
            info.AddValue("LogitSelectedFileWriteReportOptions", LogitSelectedFileWriteReportOptions);
            info.AddValue("LogitSelectedFileWriteUtilityOptions", LogitSelectedFileWriteUtilityOptions);
            info.AddValue("LogitSelectedFileWriteMiscOptions", LogitSelectedFileWriteMiscOptions);
            info.AddValue("ISTSelectedFileWriteReportOptions", ISTSelectedFileWriteReportOptions);
            info.AddValue("ISTSelectedFileWriteUtilityOptions", ISTSelectedFileWriteUtilityOptions);
            info.AddValue("ISTSelectedFileWriteMiscOptions", ISTSelectedFileWriteMiscOptions);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Counts respondents that pass the filters; any error while applying them is shown as text
        /// instead of a number.
        /// </summary>
        public override string RespondentCountMatchingFilter
        {
            get
            {
                // A new view is built on every read, so each access applies the filters to the
                // data again; the numbering enum is derived from NumberingField by the helper.
                var dataView = new RespondentsDataView(LicenseManager)
                {
                    Numbering = RespondentNumberingHelpers.NumberingVarToRespondentNumberingEnum(NumberingField),
                    NumberingField = NumberingField,
                };

                string respondentCount;
                try
                {
                    // The sample-study check is evaluated inside the try, so an exception from it
                    // also ends in the error text below.
                    dataView.SetView(Filters, DataManager, DialogService, SampleChecker.IsSampleCbcStudy(LicenseManager, DialogService, DataManager, true));

                    // Reached only when SetView returned, so the count reflects the applied
                    // filters.
                    respondentCount = dataView.Count.ToString();
                }
                catch
                {
                    respondentCount = "N/A (Filter errors)";
                }

                return respondentCount;
            }
        }

        public override ExerciseType ExerciseType => ExerciseType.CBC;

        public override List<KeyValuePair<string, AnalysisSettingsEnum>> GetAnalysisOptions()
        {
            // These five types are the only ones GetTypeSpecificSettingsSummary,
            // GeneratesUtilities and WritesAnyOutputFiles accept; each of them throws
            // ArgumentOutOfRangeException for any other value.
            return new List<KeyValuePair<string, AnalysisSettingsEnum>>
                {
                    new KeyValuePair<string, AnalysisSettingsEnum>("Counts", AnalysisSettingsEnum.CBC_COUNTS),
                    new KeyValuePair<string, AnalysisSettingsEnum>("HB", AnalysisSettingsEnum.CBC_HB),
                    new KeyValuePair<string, AnalysisSettingsEnum>("Logit", AnalysisSettingsEnum.CBC_LOGIT),
                    new KeyValuePair<string, AnalysisSettingsEnum>("Latent Class", AnalysisSettingsEnum.CBC_LATENTCLASS),
                    new KeyValuePair<string, AnalysisSettingsEnum>("Interaction Search", AnalysisSettingsEnum.CBC_INTERACTION_SEARCH),
                };
        }

        /// <summary>
        /// Builds the settings summary shown for one analysis type; shared rows come first, then
        /// the rows specific to the type.
        /// </summary>
        public override ObservableCollection<BasicSettingViewModel> GetTypeSpecificSettingsSummary(AnalysisSettingsEnum selectedAnalysisType)
        {
            var settingsSummary = new ObservableCollection<BasicSettingViewModel>();
            // sep is empty before the first entry and a newline after it, so three attributes A, B
            // and C give "A\nB\nC" with no trailing newline.
            var sbAttSummary = new StringBuilder();
            var sep = "";

            for (var i = 0; i < AttributeInfo.AttributeCount; i++)
            {
                sbAttSummary.Append(sep);
                sbAttSummary.Append(AttributeInfo.GetAttributeSummary(i));
                sep = "\n";
            }

            // Both summary strings are built for every analysis type, even for counts, which does
            // not show them.
            var sbIntSummary = new StringBuilder();
            sep = "";

            for (var i = 0; i < AttributeInfo.InteractionCount; i++)
            {
                sbIntSummary.Append(sep);
                // Both indices start at 0 and are filled by GetInteraction through ref; indices 0
                // and 2 with labels Brand and Price give "Brand x Price".
                int iatt1 = 0, iatt2 = 0;

                AttributeInfo.GetInteraction(i, ref iatt1, ref iatt2);
                sbIntSummary.Append(AttributeInfo.GetAttributeLabel(iatt1) + " x " +
                                    AttributeInfo.GetAttributeLabel(iatt2));
                sep = "\n";
            }

            // Weighting is not listed for HB and interaction search runs.
            switch (selectedAnalysisType)
            {
                case AnalysisSettingsEnum.CBC_HB:
                case AnalysisSettingsEnum.CBC_INTERACTION_SEARCH:
                    break;
                default:
                    if (!String.IsNullOrEmpty(WeightField))
                    {
                        settingsSummary.Add(new BasicSettingViewModel { Label = "Weighting variable", Value = WeightField });
                    }
                    break;
            }

            // A null list is treated like an empty one, so no row is added.
            if (TasksNotIncluded != null && TasksNotIncluded.Count > 0)
            {
                settingsSummary.Add(new BasicSettingViewModel { Label = "Excluded tasks", Value = String.Join(", ", TasksNotIncluded) });
            }

            // Filters is used without a null check, unlike TasksNotIncluded above.
            if (Filters.Count > 0)
            {
                // All filters share one row, joined with ", ".
                settingsSummary.Add(new BasicSettingViewModel { Label = "Respondent filter", Value = String.Join(", ", Filters) });
            }

            // Constraints are not listed for counts or interaction search.
            switch (selectedAnalysisType)
            {
                case AnalysisSettingsEnum.CBC_COUNTS:
                case AnalysisSettingsEnum.CBC_INTERACTION_SEARCH:
                    break;
                default:
                    // A disabled constraint set adds no row even when it holds constraints.
                    if (Constraints.Enabled && Constraints.ConstraintCount > 0)
                    {
                        settingsSummary.Add(new BasicSettingViewModel { Label = "Number of constraints", Value = Constraints.ConstraintCount.ToString() });
                    }
                    break;
            }

            // Counts runs do not list attribute or interaction information.
            if (selectedAnalysisType != AnalysisSettingsEnum.CBC_COUNTS)
            {
                // This row is added even when the model has no attributes, with an empty value.
                settingsSummary.Add(new BasicSettingViewModel { Label = "Attribute information", Value = sbAttSummary.ToString() });

                // The interaction row appears only when at least one interaction is defined.
                if (AttributeInfo.InteractionCount > 0)
                {
                    settingsSummary.Add(new BasicSettingViewModel { Label = "Interactions summary", Value = sbIntSummary.ToString() });
                }
            }
            
            // Type-specific rows come after all shared rows, so the order in the summary is
            // weighting, tasks, filter, constraints, attributes, then these.
            switch (selectedAnalysisType)
            {
                case AnalysisSettingsEnum.CBC_COUNTS:
                    // The new collection copies the rows returned by the settings object; those
                    // rows are then added here one by one.
                    foreach (BasicSettingViewModel setting in new ObservableCollection<BasicSettingViewModel>(CountsReportSettings.GetAnalysisSettingsSummary()))
                    {
                        settingsSummary.Add(setting);
                    }
                    break;
                case AnalysisSettingsEnum.CBC_LOGIT:
                    // Logit rows come from the static helper below, which lists only settings that
                    // differ from their defaults plus the two it always adds.
                    foreach (BasicSettingViewModel setting in GetSettingsSummary(LogitSettings))
                    {
                        settingsSummary.Add(setting);
                    }
                    break;
                case AnalysisSettingsEnum.CBC_LATENTCLASS:
                    // The false argument is passed through to the latent class settings as is.
                    foreach (BasicSettingViewModel setting in new ObservableCollection<BasicSettingViewModel>(LatentClassSettings.GetAnalysisSettingsSummary(false)))
                    {
                        settingsSummary.Add(setting);
                    }
                    break;
                case AnalysisSettingsEnum.CBC_HB:
                    foreach (BasicSettingViewModel setting in new ObservableCollection<BasicSettingViewModel>(HBSettings.GetAnalysisSettingsSummary()))
                    {
                        settingsSummary.Add(setting);
                    }
                    break;
                case AnalysisSettingsEnum.CBC_INTERACTION_SEARCH:
                    // The confidence interval row is always added for interaction search, with an
                    // empty value when the stored level is not one of the three recognised ones.
                    settingsSummary.Add(new BasicSettingViewModel { Label = "Confidence interval", Value = ConfidenceIntervalAsPercentage() });                    
                    if (!String.IsNullOrEmpty(HbuFile))
                    {
                        settingsSummary.Add(new BasicSettingViewModel { Label = "Individual-level utility file", Value = HbuFile });
                    }
                    break;
                // Types outside the five CBC analyses throw here, after the shared rows were
                // already built.
                default:
                    throw new ArgumentOutOfRangeException("Invalid analysis type");
            }

            return settingsSummary;
        }

        /// <summary>
        /// Turns the significance level into the confidence shown: 0.05 gives "95%", because 1 −
        /// 0.05 = 0.95.
        /// </summary>
        private string ConfidenceIntervalAsPercentage()
        {
            var percentage = String.Empty;
            // Exact comparison works only for the three values the setting is expected to hold;
            // any other value gives an empty string in the summary.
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

        public override ObservableCollection<BasicSettingViewModel> GetExerciseSettingsSummary(string respondentCountMatchingFilter)
        {
            // The exercise name is looked up by ExerciseId each time; the count string is shown as
            // given, so the error text from RespondentCountMatchingFilter appears as is.
            return new ObservableCollection<BasicSettingViewModel>
            {
                new BasicSettingViewModel{Label = "Exercise name", Value = GlobalVariablesSingleton.Study.CbcManager.ExerciseById(ExerciseId).Name},
                new BasicSettingViewModel{Label = "Filtered respondent count", Value = respondentCountMatchingFilter},
                new BasicSettingViewModel{Label = "Respondent numbering", Value = NumberingField},
            };
        }

        /// <summary>
        /// Only logit, latent class and HB produce utilities; counts and interaction search return
        /// false.
        /// </summary>
        public override bool GeneratesUtilities(AnalysisSettingsEnum selectedAnalysisType)
        {
            var generateUtilities = false;

            switch (selectedAnalysisType)
            {
                case AnalysisSettingsEnum.CBC_LOGIT:
                case AnalysisSettingsEnum.CBC_LATENTCLASS:
                case AnalysisSettingsEnum.CBC_HB:
                    generateUtilities = true;
                    break;
                case AnalysisSettingsEnum.CBC_COUNTS:
                case AnalysisSettingsEnum.CBC_INTERACTION_SEARCH:
                    break;
                default:
                    throw new ArgumentOutOfRangeException("selectedAnalysisType");
            }

            return generateUtilities;
        }

        /// <summary>
        /// The flag has no effect here; the stored AttributeInfo instance itself is returned, so
        /// changes a caller makes to it change this object.
        /// </summary>
        public override BRASATEC.Data.Conjoint.Attributes.Abstractions.IAttributeModel GetAttributeModel(bool bExpandSummedPriceToPartWorth = false)
        {
            return AttributeInfo;
        }

        /// <summary>
        /// Each entry pairs an attribute label (Key) with its level labels (Value), matched by
        /// position to the model's attributes; entries beyond the model's attribute count are
        /// ignored.
        /// </summary>
        public override void SetAttributeModelLabels(List<KeyValuePair<string, List<string>>> attsAndLablesDictionary)
        {
            for (int iAttribute = 0; iAttribute < AttributeInfo.AttributeCount; iAttribute++)
            {
                // The label list is indexed by attribute and then by level, so it must have at
                // least as many entries as the attribute model at each level.
                AttributeInfo.SetAttributeLabel(iAttribute, attsAndLablesDictionary[iAttribute].Key);

                // The level count comes from the model, not from the label list, so extra level
                // labels are ignored.
                for (int iLevel = 0; iLevel < AttributeInfo.GetAttributeLevelCount(iAttribute); iLevel++)
                {
                    AttributeInfo.SetAttributeLevelLabel(iAttribute, iLevel, attsAndLablesDictionary[iAttribute].Value[iLevel]);
                }
            }
        }

        /// <summary>
        /// A run writes output files when any of its report, utility or misc option lists is
        /// non-empty; each analysis type keeps its own lists.
        /// </summary>
        public override bool WritesAnyOutputFiles(AnalysisSettingsEnum analysisType)
        {
            // Starts false so that a type with all three lists empty reports no output files.
            bool bWritesAnyOutputFiles = false;

            switch (analysisType)
            {
                case AnalysisSettingsEnum.CBC_COUNTS:
                    // Counts and latent class keep their lists inside their settings objects,
                    // while logit and interaction search use the lists on this object.
                    bWritesAnyOutputFiles = CountsReportSettings.SelectedReportFileOptions.Any() || CountsReportSettings.SelectedUtilityFileOptions.Any() ||
                                            CountsReportSettings.SelectedMiscFileOptions.Any();
                    break;
                case AnalysisSettingsEnum.CBC_LOGIT:
                    bWritesAnyOutputFiles = LogitSelectedFileWriteReportOptions.Any() || LogitSelectedFileWriteUtilityOptions.Any() ||
                                            LogitSelectedFileWriteMiscOptions.Any();
                    break;
                case AnalysisSettingsEnum.CBC_LATENTCLASS:
                    bWritesAnyOutputFiles = LatentClassSettings.SelectedReportFileOptions.Any() || LatentClassSettings.SelectedUtilityFileOptions.Any() ||
                                            LatentClassSettings.SelectedMiscFileOptions.Any();
                    break;
                case AnalysisSettingsEnum.CBC_HB:
                    // HB uses its own FileWrite lists, which have different names from the other
                    // settings objects.
                    bWritesAnyOutputFiles = (HBSettings.FileWriteReportOptions.Any() || HBSettings.FileWriteUtilityOptions.Any() || HBSettings.FileWriteMiscOptions.Any());
                    break;
                case AnalysisSettingsEnum.CBC_INTERACTION_SEARCH:
                    bWritesAnyOutputFiles = ISTSelectedFileWriteReportOptions.Any() || ISTSelectedFileWriteUtilityOptions.Any() ||
                                            ISTSelectedFileWriteMiscOptions.Any();
                    break;
                default:
                    // Unlike the summary method, this throw names the parameter and passes the
                    // offending value.
                    throw new ArgumentOutOfRangeException("analysisType", analysisType, null);
            }

            return bWritesAnyOutputFiles;
        }

        public override bool IsDirty(IExerciseAna ana, string strRunName, out bool bCompatibleAttributeTables, out List<KeyValuePair<List<string>, List<KeyValuePair<string, List<double>>>>> runsAndLevelsNotCompatible)
        {
            // Equals drives dirtiness: any difference from the stored analysis marks it dirty, and
            // only then are other runs checked.
            bool bIsDirty = !Equals(ana);

            // Both out values are set before the dirty check, so a clean analysis returns them as
            // true and an empty list.
            bCompatibleAttributeTables = true;
            runsAndLevelsNotCompatible = new List<KeyValuePair<List<string>, List<KeyValuePair<string, List<double>>>>>();

            if (bIsDirty)
            {
                // The current attribute model is what every other run of this exercise is compared
                // against.
                var model = GetAttributeModel();

                var exName = GlobalVariablesSingleton.Study.CbcManager.ExerciseById(ExerciseId).Name;
                // Utility runs are found by the exercise's name, not by its id, through the active
                // respondents data table.
                var utilRuns = RespondentsDataTable.ActiveRespondentsDataTable.GetUtilityRunsByExerciseName(exName, false);

                foreach (UtilityRunModel runModel in utilRuns)
                {
                    List<KeyValuePair<string, List<double>>> atts;
                    // The run being saved is skipped; every other utility run of this exercise
                    // whose non-part-worth level values differ from the current attribute model is
                    // reported, each with its offending attributes.
                    if (runModel.RunName != strRunName && !model.NonPartworthAttributesHaveCompatibleLevelValues(runModel.Exercise.ExerciseAna.GetAttributeModel(), -1, out atts))
                    {
                        // A single incompatible run is enough to turn the flag false; every such
                        // run is still collected.
                        bCompatibleAttributeTables = false;
                        // Each entry pairs a one-element list holding the run name with the
                        // attributes whose level values conflict.
                        runsAndLevelsNotCompatible.Add(new KeyValuePair<List<string>, List<KeyValuePair<string, List<double>>>>(new List<string> { runModel.RunName }, atts));
                    }
                }
            }

            return bIsDirty;
        }

        public override void SetAttributeModelValues(BRASATEC.Data.Conjoint.Attributes.Abstractions.IAttributeModel newModel)
        {
            // newModel is updated from this model; the direction runs from this object to
            // newModel, and nothing here changes.
            IAttributeModel oldModel = AttributeInfo;
            // The new model takes level values and counts from the current one; AttributeInfo
            // itself is not replaced.
            newModel.UpdateAttributeLevelValuesAndCount(oldModel);
        }

        public override void Load(ZaldeVia.Classes.StudyFile studyFile, BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IProjectConversion projectConversion, params object[] p2)
        {
            // The first line of the block is the format version; it picks the reader below, and
            // each reader must consume exactly the lines that version's Save wrote, in the same
            // order, or every later section of the study file is misread.
            int iStudyFileVersion = studyFile.Stream.ReadLineInt32();

            Action<ZaldeVia.Classes.StudyFile> loadAction;
            // Only the current version skips the conversion prompt; every older version asks
            // first.
            bool promptOnVersionMismatch = true;

            switch (iStudyFileVersion)
            {
                // A file written by the current Save reads 6 here and is loaded without a prompt;
                // a version 4 file reads 4, prompts and then goes through the attribute table
                // conversion.
                case CurrentVersion:
                    loadAction = ReadStudyFileCurrentVersion;
                    promptOnVersionMismatch = false;
                    break;
                case 5:
                    loadAction = ReadStudyFileVersion5;
                    break;
                case 4:
                    loadAction = ReadStudyFileVersion4;
                    break;
                case 3:
                    loadAction = ReadStudyFileVersion3;
                    break;
                case 2:
                    loadAction = ReadStudyFileVersion2;
                    break;
                case 1:
                    loadAction = ReadStudyFileVersion1;
                    break;
                default:
                    // The error message carries the stream's line position to help locate the bad
                    // block.
                    throw new Exception(String.Format("Invalid study file version on line {0}.", studyFile.Stream.Line));
            }

            // Any older version asks the user before converting; declining throws and leaves this
            // object partly unchanged only in the sense that no reader has run yet, since the
            // version line is already consumed.
            if (promptOnVersionMismatch && !studyFile.ShouldConvert())
            {
                throw new StudyConversionCancelException("The study load has been canceled.");
            }

            // The chosen reader runs only after the prompt was accepted or skipped.
            loadAction(studyFile);
        }

        /// <summary>
        /// Write order here is the format of version 6 and must match ReadStudyFileCurrentVersion
        /// line for line; adding, removing or reordering a field needs a new CurrentVersion and a
        /// new reader case in Load.
        /// </summary>
        public override void Save(StudyFile studyFile, params object[] p1)
        {
            // The version goes first, because Load reads it before anything else to pick the
            // reader.
            studyFile.Stream.WriteLine(CurrentVersion);
            studyFile.Stream.WriteLine(ExerciseId);
            studyFile.Stream.WriteLine(NumberingField);
            studyFile.Stream.WriteLine(WeightField);
            // Filters and TasksNotIncluded are each written as a single list line, in this order.
            studyFile.Stream.WriteLineList(Filters);
            studyFile.Stream.WriteLineList(TasksNotIncluded);
            // The counts settings write their own lines into the same stream, so the next block
            // starts wherever they stop.
            CountsReportSettings.Save(studyFile);
            // XML is written as a text block because it may span several lines, unlike the
            // single-line values around it.
            studyFile.Stream.WriteTextBlock(XmlSerializer<LogitProjectSettings>.WriteToString(LogitSettings, String.Empty));
            LatentClassSettings.Save(studyFile);
            HBSettings.Save(studyFile);
            studyFile.Stream.WriteTextBlock(XmlSerializer<AttributeModel>.WriteToString(AttributeInfo, String.Empty));
            studyFile.Stream.WriteTextBlock(XmlSerializer<ConstraintInfo>.WriteToString(Constraints, String.Empty));
            // HbuFile comes before ConfidenceInterval; the readers for versions 4 to 6 read them
            // in that order.
            studyFile.Stream.WriteLine(HbuFile);
            studyFile.Stream.WriteLine(ConfidenceInterval);
            // File options are stored as their integer enum values, one list per line, so
            // renumbering those enums would change what older files load as.
            studyFile.Stream.WriteLineList(LogitSelectedFileWriteReportOptions.Select(v => ((int)v).ToString()).ToList());
            // Each enum value is written as its integer, so a list holding the member numbered 3
            // is written as "3".
            studyFile.Stream.WriteLineList(LogitSelectedFileWriteUtilityOptions.Select(v => ((int)v).ToString()).ToList());
            studyFile.Stream.WriteLineList(LogitSelectedFileWriteMiscOptions.Select(v => ((int)v).ToString()).ToList());
            studyFile.Stream.WriteLineList(ISTSelectedFileWriteReportOptions.Select(v => ((int)v).ToString()).ToList());
            studyFile.Stream.WriteLineList(ISTSelectedFileWriteUtilityOptions.Select(v => ((int)v).ToString()).ToList());
            studyFile.Stream.WriteLineList(ISTSelectedFileWriteMiscOptions.Select(v => ((int)v).ToString()).ToList());
        }

        #region Version switch methods

        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ReadStudyFileCurrentVersion(ZaldeVia.Classes.StudyFile oStudyFile)
        {
            // Reads fields in exactly the order Save writes them after the version line, which
            // Load has already read.
            ExerciseId = oStudyFile.Stream.ReadLineInt32();
            NumberingField = oStudyFile.Stream.ReadLine();
            WeightField = oStudyFile.Stream.ReadLine();
            Filters = oStudyFile.Stream.ReadLineList();
            TasksNotIncluded = oStudyFile.Stream.ReadLineList();
            // The counts, latent class and HB settings load into their existing objects, while the
            // XML blocks produce new objects.
            CountsReportSettings.Load(oStudyFile);
            LogitSettings = XmlSerializer<LogitProjectSettings>.ReadFromString(oStudyFile.Stream.ReadTextBlock(), String.Empty);
            LatentClassSettings.Load(oStudyFile);
            HBSettings.Load(oStudyFile);
            // Coding methods are set after each XML read, so the loaded model always offers
            // categorical, linear and quadratic coding, whatever the XML held.
            AttributeInfo = XmlSerializer<AttributeModel>.ReadFromString(oStudyFile.Stream.ReadTextBlock(), String.Empty);
            ((IAttributeModel)AttributeInfo).AvailableCodingMethods = new[] { AttributeCodingMethod.Categorical, AttributeCodingMethod.Linear, AttributeCodingMethod.Quadratic };
            // Constraints are read before HbuFile and ConfidenceInterval, matching the write
            // order.
            Constraints = XmlSerializer<ConstraintInfo>.ReadFromString(oStudyFile.Stream.ReadTextBlock(), String.Empty);
            HbuFile = oStudyFile.Stream.ReadLine();
            ConfidenceInterval = oStudyFile.Stream.ReadLineDouble();

            // The six option lists are read back in the same order Save wrote them: Logit report,
            // utility, misc, then IST report, utility, misc.
            LogitSelectedFileWriteReportOptions = new ObservableCollection<ReportFileOptions>(oStudyFile.Stream.ReadLineList().Select(v => (ReportFileOptions)Convert.ToInt32(v)));
            // Each item is parsed with Convert.ToInt32 and cast to the enum, so the text "2"
            // becomes the member numbered 2.
            LogitSelectedFileWriteUtilityOptions = new ObservableCollection<UtilityFileOptions>(oStudyFile.Stream.ReadLineList().Select(v => (UtilityFileOptions)Convert.ToInt32(v)));
            LogitSelectedFileWriteMiscOptions = new ObservableCollection<MiscFileOptions>(oStudyFile.Stream.ReadLineList().Select(v => (MiscFileOptions)Convert.ToInt32(v)));
            ISTSelectedFileWriteReportOptions = new ObservableCollection<ReportFileOptions>(oStudyFile.Stream.ReadLineList().Select(v => (ReportFileOptions)Convert.ToInt32(v)));
            ISTSelectedFileWriteUtilityOptions = new ObservableCollection<UtilityFileOptions>(oStudyFile.Stream.ReadLineList().Select(v => (UtilityFileOptions)Convert.ToInt32(v)));
            ISTSelectedFileWriteMiscOptions = new ObservableCollection<MiscFileOptions>(oStudyFile.Stream.ReadLineList().Select(v => (MiscFileOptions)Convert.ToInt32(v)));
        }

        /// <summary>
        /// Version 5 has everything version 6 has except the six file-option lists, so those keep
        /// whatever values they held before loading.
        /// </summary>
        private void ReadStudyFileVersion5(ZaldeVia.Classes.StudyFile oStudyFile)
        {
            // Up to ConfidenceInterval this matches the current reader line for line.
            ExerciseId = oStudyFile.Stream.ReadLineInt32();
            NumberingField = oStudyFile.Stream.ReadLine();
            WeightField = oStudyFile.Stream.ReadLine();
            Filters = oStudyFile.Stream.ReadLineList();
            TasksNotIncluded = oStudyFile.Stream.ReadLineList();
            CountsReportSettings.Load(oStudyFile);
            LogitSettings = XmlSerializer<LogitProjectSettings>.ReadFromString(oStudyFile.Stream.ReadTextBlock(), String.Empty);
            LatentClassSettings.Load(oStudyFile);
            HBSettings.Load(oStudyFile);
            // Version 5 already stores the attribute model as XML, so no renaming of tags is
            // needed.
            AttributeInfo = XmlSerializer<AttributeModel>.ReadFromString(oStudyFile.Stream.ReadTextBlock(), String.Empty);
            ((IAttributeModel)AttributeInfo).AvailableCodingMethods = new[] { AttributeCodingMethod.Categorical, AttributeCodingMethod.Linear, AttributeCodingMethod.Quadratic };
            Constraints = XmlSerializer<ConstraintInfo>.ReadFromString(oStudyFile.Stream.ReadTextBlock(), String.Empty);
            HbuFile = oStudyFile.Stream.ReadLine();
            ConfidenceInterval = oStudyFile.Stream.ReadLineDouble();
        }

        /// <summary>
        /// Version 4 has the same fields as version 5 except the attribute block, which holds the
        /// older table shape and is converted.
        /// </summary>
        private void ReadStudyFileVersion4(ZaldeVia.Classes.StudyFile oStudyFile)
        {
            ExerciseId = oStudyFile.Stream.ReadLineInt32();
            NumberingField = oStudyFile.Stream.ReadLine();
            WeightField = oStudyFile.Stream.ReadLine();
            Filters = oStudyFile.Stream.ReadLineList();
            TasksNotIncluded = oStudyFile.Stream.ReadLineList();
            CountsReportSettings.Load(oStudyFile);
            LogitSettings = XmlSerializer<LogitProjectSettings>.ReadFromString(oStudyFile.Stream.ReadTextBlock(), String.Empty);
            LatentClassSettings.Load(oStudyFile);
            HBSettings.Load(oStudyFile);

            // Version 3 and 4 files hold the attribute table in an older XML shape; renaming its
            // elements lets it deserialize as AttributeTable2206 before conversion to
            // AttributeModel.
            const string from = "</AttributeTable>";
            const string to = "</AttributeTable2206>";

            // The replacements run in order: "<AttributeTable" is renamed first, and "<Attribute>"
            // and "</Attribute>" then cannot match the renamed table tags, so
            // "<AttributeTable><Attribute></Attribute></AttributeTable>" becomes
            // "<AttributeTable2206><Attribute2206></Attribute2206></AttributeTable2206>".
            const string from2 = "<Attribute>";
            const string to2 = "<Attribute2206>";

            const string from3 = "</Attribute>";
            const string to3 = "</Attribute2206>";

            // The opening-tag replace has no closing bracket so it also renames tags that carry
            // attributes; the closing tag needs its own replace because it starts with "</".
            var at2206 =
                XmlSerializer<global::BRASATEC.ZaldeVia.ConversionClasses.AttributeTable2206>.ReadFromString(
                    oStudyFile.Stream.ReadTextBlock()
                        .Replace("<AttributeTable", "<AttributeTable2206")
                        .Replace(from, to)
                        .Replace(from2, to2)
                        .Replace(from3, to3)
                    , String.Empty);

            // The converted model is passed to the AttributeModel constructor, and the result
            // becomes the new AttributeInfo.
            AttributeInfo = new AttributeModel(ConversionClasses.AttributeTable2206Extensions.ToAttributeModel(at2206));
            ((IAttributeModel)AttributeInfo).AvailableCodingMethods = new[] { AttributeCodingMethod.Categorical, AttributeCodingMethod.Linear, AttributeCodingMethod.Quadratic };
            // After the attribute block, version 4 continues like version 5 with constraints,
            // HbuFile and ConfidenceInterval.
            Constraints = XmlSerializer<ConstraintInfo>.ReadFromString(oStudyFile.Stream.ReadTextBlock(), String.Empty);
            HbuFile = oStudyFile.Stream.ReadLine();
            ConfidenceInterval = oStudyFile.Stream.ReadLineDouble();
        }

        /// <summary>
        /// Version 3 stops after the constraints, so HbuFile and ConfidenceInterval keep their
        /// constructor defaults ("" and 0.05).
        /// </summary>
        private void ReadStudyFileVersion3(ZaldeVia.Classes.StudyFile oStudyFile)
        {
            // The fields up to HBSettings are read as in version 4.
            ExerciseId = oStudyFile.Stream.ReadLineInt32();
            NumberingField = oStudyFile.Stream.ReadLine();
            WeightField = oStudyFile.Stream.ReadLine();
            Filters = oStudyFile.Stream.ReadLineList();
            TasksNotIncluded = oStudyFile.Stream.ReadLineList();
            CountsReportSettings.Load(oStudyFile);
            LogitSettings = XmlSerializer<LogitProjectSettings>.ReadFromString(oStudyFile.Stream.ReadTextBlock(), String.Empty);
            LatentClassSettings.Load(oStudyFile);
            HBSettings.Load(oStudyFile);

            // Uses the same tag renaming as version 4, because both versions store the same older
            // table shape.
            const string from = "</AttributeTable>";
            const string to = "</AttributeTable2206>";

            const string from2 = "<Attribute>";
            const string to2 = "<Attribute2206>";

            const string from3 = "</Attribute>";
            const string to3 = "</Attribute2206>";

            var at2206 =
                XmlSerializer<global::BRASATEC.ZaldeVia.ConversionClasses.AttributeTable2206>.ReadFromString(
                    oStudyFile.Stream.ReadTextBlock()
                        .Replace("<AttributeTable", "<AttributeTable2206")
                        .Replace(from, to)
                        .Replace(from2, to2)
                        .Replace(from3, to3)
                    , String.Empty);

            AttributeInfo = new AttributeModel(ConversionClasses.AttributeTable2206Extensions.ToAttributeModel(at2206));
            ((IAttributeModel)AttributeInfo).AvailableCodingMethods = new[] { AttributeCodingMethod.Categorical, AttributeCodingMethod.Linear, AttributeCodingMethod.Quadratic };
            // This is the last read; nothing follows the constraints in a version 3 block.
            Constraints = XmlSerializer<ConstraintInfo>.ReadFromString(oStudyFile.Stream.ReadTextBlock(), String.Empty);
        }

        /// <summary>
        /// Version 2 holds no logit, latent class, HB, attribute, constraint or output-file data,
        /// so those members keep their current values.
        /// </summary>
        [SuppressMessage("Microsoft.Compatibility", "CA1416:This call site is reachable on all platforms. 'Exercise.BlndStyle' is unsupported on: 'ios', 'maccatalyst', 'android', 'tvos'")]
        private void ReadStudyFileVersion2(ZaldeVia.Classes.StudyFile oStudyFile)
        {
            // An integer follows the exercise id and is skipped before the numbering field.
            ExerciseId = oStudyFile.Stream.ReadLineInt32();
            // This integer is read only to skip it; it is not kept.
            oStudyFile.Stream.ReadLineInt32();
            NumberingField = oStudyFile.Stream.ReadLine();
            WeightField = oStudyFile.Stream.ReadLine();
            Filters = oStudyFile.Stream.ReadLineList();
            TasksNotIncluded = oStudyFile.Stream.ReadLineList();
            // The counts settings are the last block in version 2.
            CountsReportSettings.Load(oStudyFile);

            // Attribute info is rebuilt from the exercise only when labels are not yet set and the
            // exercise exists; otherwise it stays as it was.
            var cbcEx = GlobalVariablesSingleton.Study.CbcManager.ExerciseById(ExerciseId);

            // Attribute info is rebuilt only when labels are still unset and the exercise is
            // found; an already labelled model is kept.
            if (!AttributeInfo.AreAttributeLabelsInitialized() && cbcEx != null)
            {
                InitializeAttributeInfo(cbcEx);
            }
        }

        /// <summary>
        /// Version 1 has no weight field, filter or task lists or counts settings: after the
        /// exercise id it holds one skipped integer, the numbering field and two more skipped
        /// integers.
        /// </summary>
        [SuppressMessage("Microsoft.Compatibility", "CA1416:This call site is reachable on all platforms. 'Exercise.BlndStyle' is unsupported on: 'ios', 'maccatalyst', 'android', 'tvos'")]
        private void ReadStudyFileVersion1(ZaldeVia.Classes.StudyFile oStudyFile)
        {
            ExerciseId = oStudyFile.Stream.ReadLineInt32();
            // This integer is skipped in the same position as the one in version 2.
            oStudyFile.Stream.ReadLineInt32();
            NumberingField = oStudyFile.Stream.ReadLine();

            // These two integers are read only to advance past them.
            oStudyFile.Stream.ReadLineInt32();
            oStudyFile.Stream.ReadLineInt32();

            // Like version 2, version 1 rebuilds attribute info from the exercise when its labels
            // are not yet set.
            var cbcEx = GlobalVariablesSingleton.Study.CbcManager.ExerciseById(ExerciseId);

            if (!AttributeInfo.AreAttributeLabelsInitialized() && cbcEx != null)
            {
                InitializeAttributeInfo(cbcEx);
            }
        }

        #endregion Version switch methods
        #endregion Methods

        #region ICloneable Members

        public override object Clone()
        {
            // Goes through the typed explicit implementation so both Clone calls return the same
            // kind of copy.
            return ((ICloneable<CCbcExerciseAna>)this).Clone();
        }

        /// <summary>
        /// Lists and settings objects are copied so edits to the clone do not reach this instance;
        /// the dialog service and license manager are shared.
        /// </summary>
        CCbcExerciseAna ICloneable<CCbcExerciseAna>.Clone()
        {
            // The object initializer runs after the constructor, so the HB defaults set there are
            // replaced by the copied HBSettings, and every other member is overwritten the same
            // way.
            return new CCbcExerciseAna(DialogService, LicenseManager, EventManager, DataManager)
            {
                ExerciseId = ExerciseId,
                Filters = Filters.Clone(),
                NumberingField = NumberingField,
                WeightField = WeightField,
                TasksNotIncluded = TasksNotIncluded.Clone(),
                CountsReportSettings = CountsReportSettings.Clone(),
                LogitSettings = LogitSettings.Clone(),
                LatentClassSettings = LatentClassSettings.Clone(),
                HBSettings = HBSettings.Clone(),
                AttributeInfo = new AttributeModel(AttributeInfo),
                Constraints = Constraints.Clone(),
                ConfidenceInterval = ConfidenceInterval,
                HbuFile = HbuFile,

                LogitSelectedFileWriteMiscOptions = new ObservableCollection<MiscFileOptions>(LogitSelectedFileWriteMiscOptions),
                LogitSelectedFileWriteReportOptions = new ObservableCollection<ReportFileOptions>(LogitSelectedFileWriteReportOptions),
                LogitSelectedFileWriteUtilityOptions = new ObservableCollection<UtilityFileOptions>(LogitSelectedFileWriteUtilityOptions),
                ISTSelectedFileWriteMiscOptions = new ObservableCollection<MiscFileOptions>(ISTSelectedFileWriteMiscOptions),
                ISTSelectedFileWriteReportOptions = new ObservableCollection<ReportFileOptions>(ISTSelectedFileWriteReportOptions),
                ISTSelectedFileWriteUtilityOptions = new ObservableCollection<UtilityFileOptions>(ISTSelectedFileWriteUtilityOptions),
            };
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Sets the exercise, rebuilds attribute info from it and excludes every fixed CBC task by
        /// default.
        /// </summary>
        public void Initialize(CbcExercise oEx, bool bIsCreatingAna = false)
        {
            // The flag is stored on the instance for later use.
            m_bIsCreatingAna = bIsCreatingAna;
            // The exercise id is stored as text on the exercise; int.Parse throws when that text
            // is not a whole number.
            ExerciseId = int.Parse(oEx.ExerciseId);
            InitializeAttributeInfo(oEx);

            // initialize tasks not included
            QuestionManager qMan = (QuestionManager)GlobalVariablesSingleton.EventManager.GetListener("QuestionManager");

            // A question is excluded when it is a CBC question and its name starts with this
            // fixed-task prefix.
            string strFixedPrefix = oEx.GetCbcQTypePrefix(EQuestionType.Enum.CBC_FIXED_TASK);

            // Without a question manager no tasks are excluded.
            TasksNotIncluded = qMan == null
                ? new List<string>()
                : qMan.Where(q => CbcManager.IsCBC(q.QuestionType) && q.Name.StartsWith(strFixedPrefix)).Select(q => q.Name).ToList();
        }

        /// <summary>
        /// Levels get values 1, 2, 3 … in level order, so an attribute with three levels gets
        /// values 1 to 3.
        /// </summary>
        public void InitializeAttributeInfo(CbcExercise oEx)
        {
            // The old model is discarded, so labels and level values set earlier are lost.
            AttributeInfo = new AttributeModel();
            ((IAttributeModel)AttributeInfo).AvailableCodingMethods = new[] { AttributeCodingMethod.Categorical, AttributeCodingMethod.Linear, AttributeCodingMethod.Quadratic };

            // Every attribute is added as categorical data with categorical coding; its rank order
            // comes from the a priori ranking through the helper below.
            for (int lID = 0; lID < oEx.AttManager.Count; lID++)
            {
                ((IAttributeModel)AttributeInfo).AddAttribute(oEx.AttManager[lID].FriendlyLabelOrDisplayTextIfNone,
                    VariableDataType.Categorical, AttributeCodingMethod.Categorical, AttributeRankOrderFromAPrioriRanking(oEx.AttManager[lID].APrioriRanking), false);

                // Level values are the level's position plus one, so the first level gets 1.
                for (int iLevelIndex = 0; iLevelIndex < oEx.AttManager[lID].LevelCount; iLevelIndex++)
                {
                    ((IAttributeModel)AttributeInfo).AddAttributeLevel(lID, oEx.AttManager[lID].GetLevel(iLevelIndex).FriendlyLabelOrDisplayTextIfNone, iLevelIndex + 1);
                }
            }
        }

        /// <summary>
        /// Rankings outside the three listed values give NONE.
        /// </summary>
        private AttributeRankOrder AttributeRankOrderFromAPrioriRanking(global::BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeRankOrder apriori)
        {
            AttributeRankOrder rankOrder = AttributeRankOrder.None;

            // Translates between two rank-order types: WorstToBest becomes Ascending and
            // BestToWorst becomes Descending.
            switch (apriori)
            {
                case global::BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeRankOrder.None:
                    rankOrder = AttributeRankOrder.None;
                    break;
                case global::BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeRankOrder.WorstToBest:
                    rankOrder = AttributeRankOrder.Ascending;
                    break;
                case global::BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeRankOrder.BestToWorst:
                    rankOrder = AttributeRankOrder.Descending;
                    break;
               
            }
            return rankOrder;
        }

        /// <summary>
        /// The new attribute's levels are numbered from 1 in order, and it is inserted at the given
        /// index among existing attributes.
        /// </summary>
        internal void HandleInsertAtt(AttributeBase oAttribute, int lAttIdx, EAprioriRanking.Enum enumAttRanking)
        {
            // The label comes from the source attribute, and the rank order starts at None before
            // the switch.
            var attribute = new ModelAttribute { Label = oAttribute.FriendlyLabelOrDisplayTextIfNone, RankOrder = ModelRankOrder.None };

            // Any ranking other than the three listed keeps None.
            switch (enumAttRanking)
            {
                case EAprioriRanking.Enum.WORST_TO_BEST:
                    attribute.RankOrder = ModelRankOrder.WorstToBest;
                    break;
                case EAprioriRanking.Enum.BEST_TO_WORST:
                    attribute.RankOrder = ModelRankOrder.BestToWorst;
                    break;
                case EAprioriRanking.Enum.NONE:
                    attribute.RankOrder = ModelRankOrder.None;
                    break;
               
            }

            // Levels are added in source order, with values equal to their position plus one.
            for (int lLevelIndex = 0; lLevelIndex < oAttribute.LevelCount; lLevelIndex++)
            {
                attribute.Add(new ModelAttributeLevel(oAttribute.GetLevel(lLevelIndex).FriendlyLabelOrDisplayTextIfNone, lLevelIndex + 1));
            }

            // Insert shifts the attribute at lAttIdx and every later one up by one position.
            AttributeInfo.Insert(lAttIdx, attribute);
        }
        /// <summary>
        /// After insertion every level is renumbered 1..n, so inserting into levels valued 1,2,3 at
        /// index 1 gives four levels valued 1,2,3,4.
        /// </summary>
        internal void HandleInsertLev(int iAttIdx, Level cLevel, int iInsertIdx)
        {
            // levs is the attribute stored in the model, so the insert and renumbering below
            // change AttributeInfo directly.
            var levs = AttributeInfo[iAttIdx];
            // The new level is added without a value; the loop below gives it one.
            levs.Insert(iInsertIdx, new ModelAttributeLevel { Label = cLevel.FriendlyLabelOrDisplayTextIfNone });

            //update all values first
            for (int i = 1; i <= levs.Count; i++)
            {
                // i starts at 1, so the level at index 0 gets value 1 and the last gets the count.
                levs[i - 1].Value = i;
            }
        }

        /// <summary>
        /// Step size, convergence limit and best-worst type are listed only when they differ from
        /// their defaults; iterations and the none option are always listed.
        /// </summary>
        private static ObservableCollection<BasicSettingViewModel> GetSettingsSummary(LogitProjectSettings logitSettings)
        {
            var settingsSummary = new ObservableCollection<BasicSettingViewModel>();
            // Compared with the default's value, so a step size equal to the default adds no row.
            if (logitSettings.StepValue != logitSettings.StepValueDefaults.Value)
            {
                settingsSummary.Add(new BasicSettingViewModel { Label = "Step size", Value = logitSettings.StepValue.ToString() });
            }
            // Maximum iterations are listed whatever their value.
            settingsSummary.Add(new BasicSettingViewModel { Label = "Maximum iterations", Value = logitSettings.MaxIterations.ToString() });
            if (logitSettings.ConvergenceLimit != logitSettings.ConvergenceLimitDefaults.Value)
            {
                settingsSummary.Add(new BasicSettingViewModel { Label = "Convergence limit", Value = logitSettings.ConvergenceLimit.ToString() });
            }
            // The none option is shown as the text of its value.
            settingsSummary.Add(new BasicSettingViewModel { Label = "Estimate none if available", Value = logitSettings.EstimateNoneIfPresent.ToString() });
            if (logitSettings.BestWorstTaskType != logitSettings.BestWorstTaskTypeDefault)
            {
                settingsSummary.Add(new BasicSettingViewModel { Label = "Best worst task type", Value = logitSettings.BestWorstTaskType.ToString() });
            }

            return settingsSummary;
        }

        #region Equatable/Hashable/Sortable
        /// <summary>
        /// Logit settings, the attribute model and constraints are compared by their XML text, so
        /// two objects match when they serialize the same.
        /// </summary>
        public override bool Equals(Object obj)
        {
            // The cast throws for an object of another type and a null argument fails on member
            // access.
            var cbcObj = (CCbcExerciseAna)obj;
            // The && chain stops at the first difference, so the XML comparisons run only when the
            // settings before them match; the lists are compared in order by SequenceEqual.
            return CountsReportSettings.Equals(cbcObj.CountsReportSettings) &&
                   XmlSerializer<LogitProjectSettings>.WriteToString(LogitSettings, String.Empty) == XmlSerializer<LogitProjectSettings>.WriteToString(cbcObj.LogitSettings, String.Empty) &&
                   LatentClassSettings.Equals(cbcObj.LatentClassSettings) &&
                   HBSettings.Equals(cbcObj.HBSettings) &&
                   XmlSerializer<AttributeModel>.WriteToString(AttributeInfo, String.Empty) == XmlSerializer<AttributeModel>.WriteToString(cbcObj.AttributeInfo, String.Empty) &&
                   XmlSerializer<ConstraintInfo>.WriteToString(Constraints, String.Empty) == XmlSerializer<ConstraintInfo>.WriteToString(cbcObj.Constraints, String.Empty) &&
                   Filters.SequenceEqual(cbcObj.Filters) &&
                   NumberingField == cbcObj.NumberingField &&
                   WeightField == cbcObj.WeightField &&
                   ConfidenceInterval == cbcObj.ConfidenceInterval &&
                   HbuFile == cbcObj.HbuFile &&
                   TasksNotIncluded.SequenceEqual(cbcObj.TasksNotIncluded) &&
                   LogitSelectedFileWriteMiscOptions.SequenceEqual(cbcObj.LogitSelectedFileWriteMiscOptions) &&
                   LogitSelectedFileWriteReportOptions.SequenceEqual(cbcObj.LogitSelectedFileWriteReportOptions) &&
                   LogitSelectedFileWriteUtilityOptions.SequenceEqual(cbcObj.LogitSelectedFileWriteUtilityOptions) &&
                   ISTSelectedFileWriteMiscOptions.SequenceEqual(cbcObj.ISTSelectedFileWriteMiscOptions) &&
                   ISTSelectedFileWriteReportOptions.SequenceEqual(cbcObj.ISTSelectedFileWriteReportOptions) &&
                   ISTSelectedFileWriteUtilityOptions.SequenceEqual(cbcObj.ISTSelectedFileWriteUtilityOptions);
        }

        /// <summary>
        /// Hash codes of all members are multiplied together, so a zero from any member makes the
        /// result zero.
        /// </summary>
        public override int GetHashCode()
        {
            // Products wrap on overflow in C#'s default unchecked context, so the result can be
            // any int, including a negative one.
            return 71 * CountsReportSettings.GetHashCode() *
                   LogitSettings.GetHashCode() *
                   LatentClassSettings.GetHashCode() *
                   HBSettings.GetHashCode() *
                   AttributeInfo.GetHashCode() *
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
        #endregion

        #region Fields
        /// <summary>
        /// Set by Initialize from its optional argument; false unless the caller passes true.
        /// </summary>
        private bool m_bIsCreatingAna;
        /// <summary>
        /// Raising this needs a matching case in Load that reads the previous layout.
        /// </summary>
        private const int CurrentVersion = 6;

        #endregion
        #endregion
    }
}
