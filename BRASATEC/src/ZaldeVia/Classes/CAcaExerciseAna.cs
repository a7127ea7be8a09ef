/*
 * Holds the analysis settings for one ACA exercise and supplies them to the analysis screens, to
 * the study file and to .NET serialization. The settings summaries, the constraint count and the
 * attribute models all look up the exercise by ExerciseId in the global study's ACA manager, so
 * ExerciseId must name an AcaExercise before those calls. Save writes a version number followed by
 * lines in a fixed order. Load reads that number and hands the rest of the stream to one of three
 * readers, each of which takes values by position. Clone, serialization, Equals and GetHashCode
 * each cover the same eleven settings, and IsDirty rests on Equals, so a setting added to one
 * should be added to all.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using BRASATEC.LighthouseStudio.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.ViewModels;
using ERespondentNumbering = BRASATEC.ZaldeVia.Modules.ERespondentNumbering;
using BRASATEC.Extensions.Core;

namespace BRASATEC.ZaldeVia.Classes
{
    [Serializable]
    public class CAcaExerciseAna : ExerciseAnaBase, ICloneable<CAcaExerciseAna>, ICloneable, ISerializable
    {
        /// <summary>
        /// Version tag that Save writes as the first line; Load maps 3 to
        /// ReadStudyFileCurrentVersion, maps 2 and 1 to the older readers, and throws on any other
        /// number.
        /// </summary>
        private const int CurrentVersion = 3;

        /// <summary>
        /// HB run settings. GetConstraintsStatus and WritesAnyOutputFiles also read them, and Save
        /// appends their lines to the study file after this class's own lines.
        /// </summary>
        public CAcaHbSettings AcaHbSettings { get; set; }
        public bool CalibrateUtilities { get; set; }
        public override int ExerciseId { get; set; }
        /// <summary>
        /// Filter expressions applied when counting respondents. Equals compares them in order, so
        /// the same expressions in a different order count as a change.
        /// </summary>
        public List<string> RespFilter { get; set; }
        public ERespondentNumbering.Enum RespNumbering { get; set; }
        /// <summary>
        /// Column used for respondent numbers when RespNumbering is neither SEQUENTIAL nor
        /// INTERNAL; for those two modes the summary shows a fixed system column name instead.
        /// </summary>
        public string RespNumVar { get; set; }
        /// <summary>
        /// Saved, cloned and compared like the analysis settings, so changing only this value still
        /// makes IsDirty report a change.
        /// </summary>
        public bool ShowAdvanced { get; set; }
        public bool UseImpsAsConstraints { get; set; }

        /// <summary>
        /// Output choices for OLS runs, kept apart from the HB choices in AcaHbSettings. They are
        /// cloned, serialized and compared, but they are not among the lines Save writes.
        /// </summary>
        public ObservableCollection<ReportFileOptions> SelectedOlsFileWriteReportOptions { get; set; }
        public ObservableCollection<UtilityFileOptions> SelectedOlsFileWriteUtilityOptions { get; set; }
        public ObservableCollection<MiscFileOptions> SelectedOlsFileWriteMiscOptions { get; set; }

        public override string RespondentCountMatchingFilter
        {
            // Recomputed on every read: builds a respondent view with the current numbering mode
            // and column, applies RespFilter, and returns the count as text.
            get
            {
                var view = new RespondentsDataView(LicenseManager)
                {
                    Numbering = RespNumbering,
                    NumberingField = RespNumVar
                };

                string strActiveRespondentCount;

                // The last argument tells SetView whether this is a sample ACA study. Any
                // exception from the check or the filtering is caught and reported as the N/A
                // text, so callers always receive a string.
                try
                {
                    view.SetView(RespFilter, DataManager, DialogService, SampleChecker.IsSampleAcaStudy(LicenseManager, DialogService, DataManager, true));
                    strActiveRespondentCount = view.Count.ToString();
                }
                catch
                {
                    // Filter messed up or other non-fatal error.
                    strActiveRespondentCount = "N/A (Filter errors)";
                }

                return strActiveRespondentCount;
            }
        }

        public override string RespondentNumbering
        {
            // The helper turns the numbering mode and the variable name into the column name used
            // for respondent numbers.
            get { return RespondentNumberingHelpers.EnumToRespondentNumberingColumnName(RespNumbering, RespNumVar); }
        }

        public override ExerciseType ExerciseType
        {
            get { return ExerciseType.ACA; }
        }

        /// <summary>
        /// Offers two analysis types, HB and OLS; the summary, utility and output methods below
        /// accept only these two and throw for anything else.
        /// </summary>
        public override List<KeyValuePair<string, AnalysisSettingsEnum>> GetAnalysisOptions()
        {
            return new List<KeyValuePair<string, AnalysisSettingsEnum>>
            {
                new KeyValuePair<string, AnalysisSettingsEnum>("HB", AnalysisSettingsEnum.ACA_HB),
                new KeyValuePair<string, AnalysisSettingsEnum>("OLS", AnalysisSettingsEnum.ACA_OLS)
            };
        }

        /// <summary>
        /// Builds the rows for the chosen analysis type. HB gets the constraint status first, then
        /// the HB settings' own rows, then the importance row. OLS gets an empty collection.
        /// </summary>
        public override ObservableCollection<BasicSettingViewModel> GetTypeSpecificSettingsSummary(AnalysisSettingsEnum selectedAnalysisType)
        {
            var items = new ObservableCollection<BasicSettingViewModel>();

            switch (selectedAnalysisType)
            {
                case AnalysisSettingsEnum.ACA_HB:
                    items = new ObservableCollection<BasicSettingViewModel>();

                    items.Add(new BasicSettingViewModel() { Label = "Constraints", Value = GetConstraintsStatus() });

                    foreach (var item in AcaHbSettings.GetAnalysisSettingsSummary())
                    {
                        items.Add(item);
                    }

                    items.Add(new BasicSettingViewModel() { Label = "Use importances as constraints", Value = UseImpsAsConstraints ? "Yes" : "No" });

                    // The calibration row appears only when calibration is on, so whenever it is
                    // shown its value is Yes.
                    if (CalibrateUtilities)
                    {
                        items.Add(new BasicSettingViewModel() { Label = "Calibrate utilities", Value = CalibrateUtilities ? "Yes" : "No" });
                    }

                    break;
                case AnalysisSettingsEnum.ACA_OLS:
                    items = new ObservableCollection<BasicSettingViewModel>();
                    // no settings to show for OLS for ACA
                    break;
                default:
                    // Any type other than HB or OLS is rejected rather than answered with an empty
                    // list.
                    throw new ArgumentOutOfRangeException("Invalid analysis type");
            }

            return items;
        }

        /// <summary>
        /// Compares the number of attributes the HB settings constrain with the exercise's
        /// attribute total. The all-constrained test runs first, so an exercise with no attributes
        /// reports all constrained. With 5 attributes, 2 constrained gives "There are 2
        /// constraints." and 1 constrained gives the singular form.
        /// </summary>
        private string GetConstraintsStatus()
        {
            string constraintTxt = "";
            // The cast throws if the exercise stored under ExerciseId is not an AcaExercise.
            var exercise = (AcaExercise)GlobalVariablesSingleton.Study.AcaManager.ExerciseById(this.ExerciseId);
            int cnt = this.AcaHbSettings.GetConstrainedAtts(exercise.AttManager).Count;
            if (cnt == exercise.AttManager.Count)
            {
                constraintTxt = "All attributes constrained.";
            }
            else if (cnt == 0)
            {
                constraintTxt = "There are no constraints.";
            }
            else if (cnt == 1)
            {
                constraintTxt = "There is 1 constraint.";
            }
            else
            {
                constraintTxt = "There are " + cnt + " constraints.";
            }

            return constraintTxt;
        }

        /// <summary>
        /// Returns the general rows: the exercise name, the filtered count passed in by the caller,
        /// the numbering column and, only when filters exist, the filter list.
        /// </summary>
        public override ObservableCollection<BasicSettingViewModel> GetExerciseSettingsSummary(string respondentCountMatchingFilter)
        {
            var items = new ObservableCollection<BasicSettingViewModel>();
            string strRespNumVar = RespNumVar;
            // Sequential and internal numbering show the system column name; any other mode shows
            // RespNumVar as stored.
            if(RespNumbering == ERespondentNumbering.Enum.SEQUENTIAL)
            {
                strRespNumVar = "sys_SequentialRespNum";
            }
            else if (RespNumbering == ERespondentNumbering.Enum.INTERNAL)
            {
                strRespNumVar = "sys_RespNum";
            }

            items.Add(new BasicSettingViewModel() { Label = "Exercise name", Value = GlobalVariablesSingleton.Study.AcaManager.ExerciseById(ExerciseId).Name });
            items.Add(new BasicSettingViewModel() { Label = "Filtered respondent count", Value = respondentCountMatchingFilter.ToString() });
            items.Add(new BasicSettingViewModel() { Label = "Respondent numbering", Value = strRespNumVar});
            // Filters are joined with a comma and a space, so Q1=2 and Q3>4 show as "Q1=2, Q3>4";
            // an empty list adds no row.
            if (RespFilter.Count > 0)
            {
                items.Add(new BasicSettingViewModel() { Label = "Respondent filter", Value = string.Join(", ", RespFilter)});
            }

            return items;
        }

        /// <summary>
        /// Both supported types produce utilities, so this either returns true or throws; it never
        /// returns false.
        /// </summary>
        public override bool GeneratesUtilities(AnalysisSettingsEnum selectedAnalysisType)
        {
            bool bGenerateUtilities = false;

            if (selectedAnalysisType == AnalysisSettingsEnum.ACA_HB 
             || selectedAnalysisType == AnalysisSettingsEnum.ACA_OLS)
            {
                bGenerateUtilities = true;
            }
            else
            {
                throw new ArgumentOutOfRangeException("Invalid analysis type");
            }

            return bGenerateUtilities;
        }

        /// <summary>
        /// Reads the model from the ACA exercise found by ExerciseId rather than from this object's
        /// own settings.
        /// </summary>
        public override BRASATEC.Data.Conjoint.Attributes.Abstractions.IAttributeModel GetAttributeModel(bool bExpandSummedPriceToPartWorth = false)
        {
            AcaExercise acaEx = (AcaExercise)GlobalVariablesSingleton.Study.AcaManager.ExerciseById(ExerciseId);
            return acaEx.GetAttributeModel();
        }

        public override void SetAttributeModelLabels(List<KeyValuePair<string, List<string>>> attsAndLablesDictionary)
        {
        }

        /// <summary>
        /// HB checks the three file-option lists held in AcaHbSettings, while OLS checks this
        /// object's own three collections; one non-empty list is enough to return true.
        /// </summary>
        public override bool WritesAnyOutputFiles(AnalysisSettingsEnum analysisType)
        {
            bool bWritesAnyOutputFiles = false;

            switch (analysisType)
            {
                case AnalysisSettingsEnum.ACA_HB:
                    bWritesAnyOutputFiles = this.AcaHbSettings.FileWriteReportOptions.Any() ||
                                            this.AcaHbSettings.FileWriteUtilityOptions.Any() ||
                                            this.AcaHbSettings.FileWriteMiscOptions.Any();
                    break;
                case AnalysisSettingsEnum.ACA_OLS:
                    bWritesAnyOutputFiles = this.SelectedOlsFileWriteReportOptions.Any() ||
                                            this.SelectedOlsFileWriteUtilityOptions.Any() ||
                                            this.SelectedOlsFileWriteMiscOptions.Any();
                    break;
                default:
                    throw new ArgumentOutOfRangeException("analysisType", analysisType, null);
            }

            return bWritesAnyOutputFiles;
        }

        /// <summary>
        /// Always reports the attribute tables as compatible, with an empty incompatibility list.
        /// The run counts as dirty whenever Equals finds any differing setting.
        /// </summary>
        public override bool IsDirty(IExerciseAna ana, string strRunName, out bool bCompatibleAttributeTables, out List<KeyValuePair<List<string>, List<KeyValuePair<string, List<double>>>>> runsAndLevelsNotCompatible)
        {
            bCompatibleAttributeTables = true;
            runsAndLevelsNotCompatible = new List<KeyValuePair<List<string>, List<KeyValuePair<string, List<double>>>>>();
            return !this.Equals(ana);
        }

        /// <summary>
        /// Copies level values and counts from the ACA exercise's current model into newModel, so
        /// the target follows the exercise's attribute definitions.
        /// </summary>
        public override void SetAttributeModelValues(BRASATEC.Data.Conjoint.Attributes.Abstractions.IAttributeModel newModel)
        {
            var acaMdl = ((AcaExercise)GlobalVariablesSingleton.Study.AcaManager.ExerciseById(ExerciseId)).GetAttributeModel();
            newModel.UpdateAttributeLevelValuesAndCount(acaMdl);
        }

        public bool ContainsNoneParameter()
        {
            bool bRtn = false;

            return bRtn;
        }

        /// <summary>
        /// Reads the version line first, picks the matching reader, then runs that reader on the
        /// rest of the stream.
        /// </summary>
        public override void Load(StudyFile studyFile, BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IProjectConversion projectConversion, params object[] p2)
        {
            int iVersion = studyFile.Stream.ReadLineInt32();

            Action<StudyFile> readStudyAction;
            var bIsCurrentVersion = true;
            switch (iVersion)
            {
                case CurrentVersion:
                    readStudyAction = ReadStudyFileCurrentVersion;
                    // Only the current version clears this flag. Versions 1 and 2 therefore go
                    // through the ShouldConvert check below, and a false answer cancels the load
                    // with StudyConversionCancelException before any setting is read.
                    bIsCurrentVersion = false;
                    break;
                case 2:
                    readStudyAction = ReadStudyFileVersion2;
                    break;
                case 1:
                    readStudyAction = ReadStudyFileVersion1;
                    break;
                default:
                    // The message includes the stream's current line so a bad version can be
                    // located in the file.
                    throw new Exception(string.Format("Invalid study file version on line {0}.", studyFile.Stream.Line));
            }

            if (bIsCurrentVersion && !studyFile.ShouldConvert())
            {
                throw new StudyConversionCancelException("The study load has been canceled.");
            }

            readStudyAction(studyFile);
        }

        /// <summary>
        /// The line order here must match ReadStudyFileCurrentVersion exactly, because the reader
        /// takes values by position. AcaHbSettings writes its own lines last.
        /// </summary>
        public override void Save(StudyFile studyFile, params object[] p1)
        {
            studyFile.Stream.WriteLine(CurrentVersion);
            studyFile.Stream.WriteLine(ExerciseId);
            studyFile.Stream.WriteLine(CalibrateUtilities);
            studyFile.Stream.WriteLine(UseImpsAsConstraints);
            // The numbering mode is written as its integer value; the reader turns it back with
            // Enum.Parse, which accepts numeric strings.
            studyFile.Stream.WriteLine((int)RespNumbering);
            studyFile.Stream.WriteLine(RespNumVar);
            studyFile.Stream.WriteLine(ShowAdvanced);
            // Written with the stream's list helper, which ReadLineList reads back in the current
            // format.
            studyFile.Stream.WriteLineList(RespFilter);
            AcaHbSettings.Save(studyFile);
        }

        private void ReadStudyFileCurrentVersion(StudyFile oStudyFile)
        {
            ExerciseId = oStudyFile.Stream.ReadLineInt32();
            CalibrateUtilities = oStudyFile.Stream.ReadLineBoolean();
            UseImpsAsConstraints = oStudyFile.Stream.ReadLineBoolean();
            RespNumbering = (ERespondentNumbering.Enum)Enum.Parse(typeof(ERespondentNumbering.Enum), oStudyFile.Stream.ReadLine());
            RespNumVar = oStudyFile.Stream.ReadLine();
            ShowAdvanced = oStudyFile.Stream.ReadLineBoolean();
            RespFilter = oStudyFile.Stream.ReadLineList();
            AcaHbSettings.Load(oStudyFile);
        }

        /// <summary>
        /// Version 2 has the same layout as version 3, except that an integer sits where the filter
        /// list now is. That integer is read and discarded, which leaves RespFilter unchanged.
        /// </summary>
        private void ReadStudyFileVersion2(StudyFile oStudyFile)
        {
            ExerciseId = oStudyFile.Stream.ReadLineInt32();
            CalibrateUtilities = oStudyFile.Stream.ReadLineBoolean();
            UseImpsAsConstraints = oStudyFile.Stream.ReadLineBoolean();
            RespNumbering = (ERespondentNumbering.Enum)Enum.Parse(typeof(ERespondentNumbering.Enum), oStudyFile.Stream.ReadLine());
            RespNumVar = oStudyFile.Stream.ReadLine();
            ShowAdvanced = oStudyFile.Stream.ReadLineBoolean();
            oStudyFile.Stream.ReadLineInt32(); // RespFilterMinimum, deprecated
            AcaHbSettings.Load(oStudyFile);
        }

        /// <summary>
        /// Version 1 also carries the discarded integer, and in addition remaps two retired
        /// numbering values to OTHER.
        /// </summary>
        private void ReadStudyFileVersion1(StudyFile oStudyFile)
        {
            ExerciseId = oStudyFile.Stream.ReadLineInt32();
            CalibrateUtilities = oStudyFile.Stream.ReadLineBoolean();
            UseImpsAsConstraints = oStudyFile.Stream.ReadLineBoolean();
            RespNumbering = (ERespondentNumbering.Enum)Enum.Parse(typeof(ERespondentNumbering.Enum), oStudyFile.Stream.ReadLine());
            // For NOT_USED1 and NOT_USED2 the stored variable line is still read, to keep the
            // stream aligned, but RespNumVar is set from the conversion strings instead. Any other
            // mode keeps the stored variable name.
            switch (RespNumbering)
            {
                case ERespondentNumbering.Enum.NOT_USED1:
                    RespNumbering = ERespondentNumbering.Enum.OTHER;
                    oStudyFile.Stream.ReadLine();
                    RespNumVar = StudyConversionStrings.AsteriskUserName;
                    break;
                case ERespondentNumbering.Enum.NOT_USED2:
                    RespNumbering = ERespondentNumbering.Enum.OTHER;
                    oStudyFile.Stream.ReadLine();
                    RespNumVar = StudyConversionStrings.AsteriskPassword;
                    break;
                default:
                    RespNumVar = oStudyFile.Stream.ReadLine();
                    break;
            }
            ShowAdvanced = oStudyFile.Stream.ReadLineBoolean();
            oStudyFile.Stream.ReadLineInt32(); // RespFilterMinimum, deprecated
            AcaHbSettings.Load(oStudyFile);
        }

        /// <summary>
        /// Routes the untyped Clone to the typed one, so both return the same kind of copy.
        /// </summary>
        public override object Clone()
        {
            return ((ICloneable<CAcaExerciseAna>)this).Clone();
        }

        #region ICloneable<CAcaExerciseAna> Members
        /// <summary>
        /// Builds a new instance with the same services. AcaHbSettings and RespFilter go through
        /// their own Clone, and each OLS collection is a new collection holding the same elements,
        /// so adding to or removing from the copy's lists leaves the original's lists as they are.
        /// </summary>
        CAcaExerciseAna ICloneable<CAcaExerciseAna>.Clone()
        {
            return new CAcaExerciseAna(DialogService, LicenseManager, EventManager, DataManager)
            {
                AcaHbSettings = AcaHbSettings.Clone(),
                CalibrateUtilities = CalibrateUtilities,
                ExerciseId = ExerciseId,
                RespFilter = RespFilter.Clone(),
                RespNumbering = RespNumbering,
                RespNumVar = RespNumVar,
                ShowAdvanced = ShowAdvanced,
                UseImpsAsConstraints = UseImpsAsConstraints,
                SelectedOlsFileWriteMiscOptions = new ObservableCollection<MiscFileOptions>(SelectedOlsFileWriteMiscOptions),
                SelectedOlsFileWriteReportOptions = new ObservableCollection<ReportFileOptions>(SelectedOlsFileWriteReportOptions),
                SelectedOlsFileWriteUtilityOptions = new ObservableCollection<UtilityFileOptions>(SelectedOlsFileWriteUtilityOptions),
            };
        }
        #endregion
        /// <summary>
        /// Defaults are internal numbering, no filters, importances used as constraints,
        /// calibration and advanced view off, empty OLS choices, and ExerciseId 0.
        /// </summary>
        public CAcaExerciseAna(BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions.IDialogService dialogService, BRASATEC.Desktop.Licensing.LicenseManager.ILicenseManager licenseManager, Interfaces.IEventManager eventManager, DataManager dataManager)
            : base(dialogService, licenseManager, eventManager, dataManager)
        {
            CalibrateUtilities = false;
            ShowAdvanced = false;
            UseImpsAsConstraints = true;
            RespFilter = new List<string>();
            RespNumbering = ERespondentNumbering.Enum.INTERNAL;
            ExerciseId = 0;
            AcaHbSettings = new CAcaHbSettings();
            RespNumVar = "";
            SelectedOlsFileWriteReportOptions = new ObservableCollection<ReportFileOptions>();
            SelectedOlsFileWriteUtilityOptions = new ObservableCollection<UtilityFileOptions>();
            SelectedOlsFileWriteMiscOptions = new ObservableCollection<MiscFileOptions>();
        }

        /// <summary>
        /// Deserialization constructor. The base receives null for every service, so a deserialized
        /// instance holds no dialog service, license manager, event manager or data manager. The
        /// keys read here must match those written by GetObjectData.
        /// </summary>
        public CAcaExerciseAna(SerializationInfo info, StreamingContext context)
            : base(null, null, null, null)
        {
            CalibrateUtilities = info.GetBoolean("CalibrateUtilities");
            ShowAdvanced = info.GetBoolean("ShowAdvanced");
            UseImpsAsConstraints = info.GetBoolean("UseImpsAsConstraints");
            RespFilter = (List<string>)info.GetValue("RespFilter", typeof(List<string>));
            RespNumbering = (ERespondentNumbering.Enum)info.GetValue("RespNumbering", typeof(ERespondentNumbering.Enum));
            ExerciseId = info.GetInt32("ExerciseId");
            AcaHbSettings = (CAcaHbSettings)info.GetValue("AcaHbSettings", typeof(CAcaHbSettings));
            RespNumVar = info.GetString("RespNumVar");
            SelectedOlsFileWriteReportOptions = (ObservableCollection<ReportFileOptions>)info.GetValue("SelectedOlsFileWriteReportOptions", typeof(ObservableCollection<ReportFileOptions>));
            SelectedOlsFileWriteUtilityOptions = (ObservableCollection<UtilityFileOptions>)info.GetValue("SelectedOlsFileWriteUtilityOptions", typeof(ObservableCollection<UtilityFileOptions>));
            SelectedOlsFileWriteMiscOptions = (ObservableCollection<MiscFileOptions>)info.GetValue("SelectedOlsFileWriteMiscOptions", typeof(ObservableCollection<MiscFileOptions>));
        }

        /// <summary>
        /// Stores each setting under the key the deserialization constructor reads. Values are
        /// looked up by key, so the order here can differ from the reader's order.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("CalibrateUtilities", CalibrateUtilities);
            info.AddValue("ShowAdvanced", ShowAdvanced);
            info.AddValue("UseImpsAsConstraints", UseImpsAsConstraints);
            info.AddValue("RespFilter", RespFilter);
            info.AddValue("RespNumbering", RespNumbering);
            info.AddValue("ExerciseId", ExerciseId);
            info.AddValue("AcaHbSettings", AcaHbSettings);
            info.AddValue("RespNumVar", RespNumVar);
            info.AddValue("SelectedOlsFileWriteMiscOptions", SelectedOlsFileWriteMiscOptions);
            info.AddValue("SelectedOlsFileWriteReportOptions", SelectedOlsFileWriteReportOptions);
            info.AddValue("SelectedOlsFileWriteUtilityOptions", SelectedOlsFileWriteUtilityOptions);
        }
        /// <summary>
        /// Compares all eleven settings. RespFilter and the three OLS collections are compared
        /// element by element in order, and AcaHbSettings uses its own Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            CAcaExerciseAna a = (CAcaExerciseAna)obj;
            return AcaHbSettings.Equals(a.AcaHbSettings)
                && CalibrateUtilities.Equals(a.CalibrateUtilities)
                && ExerciseId.Equals(a.ExerciseId)
                && RespFilter.SequenceEqual(a.RespFilter)
                && RespNumbering.Equals(a.RespNumbering)
                && RespNumVar == a.RespNumVar
                && ShowAdvanced.Equals(a.ShowAdvanced)
                && UseImpsAsConstraints.Equals(a.UseImpsAsConstraints)
                && SelectedOlsFileWriteMiscOptions.SequenceEqual(a.SelectedOlsFileWriteMiscOptions)
                && SelectedOlsFileWriteReportOptions.SequenceEqual(a.SelectedOlsFileWriteReportOptions)
                && SelectedOlsFileWriteUtilityOptions.SequenceEqual(a.SelectedOlsFileWriteUtilityOptions);
        }
        public override int GetHashCode()
        {
            return 71
                * AcaHbSettings.GetHashCode()
                * CalibrateUtilities.GetHashCode()
                * ExerciseId.GetHashCode()
                * RespFilter.GetHashCode()
                * RespNumbering.GetHashCode()
                * RespNumVar.GetHashCode()
                * ShowAdvanced.GetHashCode()
                * UseImpsAsConstraints.GetHashCode()
                * SelectedOlsFileWriteMiscOptions.GetHashCode()
                * SelectedOlsFileWriteReportOptions.GetHashCode()
                * SelectedOlsFileWriteUtilityOptions.GetHashCode();
        }
    }
}
