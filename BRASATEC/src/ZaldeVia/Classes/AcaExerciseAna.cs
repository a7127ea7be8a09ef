/*
 * Holds the analysis settings for one ACA exercise, identified by ExerciseId, and exposes them to
 * the analysis screens and to the study file. The summary and model methods look the exercise up
 * through GlobalVariablesSingleton.Study.AcaManager and build label/value rows for the HB or OLS
 * analysis type, and the type-specific methods throw on any other type. Save writes a versioned,
 * line-per-value record, and Load reads it back by dispatching on the leading version number,
 * asking for conversion before reading an older layout. Clone, Equals and IsDirty copy or compare
 * the settings so an edited copy can be checked against the stored one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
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
using BRASATEC.ZaldeVia.ViewModels;
using RespondentNumberingEnum = BRASATEC.ZaldeVia.Modules.ERespondentNumbering.Enum;

namespace BRASATEC.ZaldeVia.Classes
{
    public class AcaExerciseAna : ExerciseAnaBase, ICloneable<AcaExerciseAna>
    {
        /// <summary>
        /// Save writes this number first, and Load needs a case that matches it, or files written
        /// by Save cannot be read back. Load treats 3 as the layout that needs no conversion
        /// prompt.
        /// </summary>
        private const int CurrentVersion = 3;

        /// <summary>
        /// HB-specific settings. Their own Save and Load run after this class's fields, so their
        /// block follows those fields in the study file.
        /// </summary>
        public AcaHbSettings AcaHbSettings { get; set; }

        public bool CalibrateUtilities { get; set; }

        public override int ExerciseId { get; set; }

        /// <summary>
        /// Respondent filter entries. An empty list adds no filter row to the exercise summary.
        /// Equals compares the entries in order.
        /// </summary>
        public List<string> RespFilter { get; set; }

        public RespondentNumberingEnum RespNumbering { get; set; }

        public string RespNumVar { get; set; }

        public bool ShowAdvanced { get; set; }

        public bool UseImpsAsConstraints { get; set; }

        #region OLS Settings

        /// <summary>
        /// OLS output file selections. WritesAnyOutputFiles checks them for the OLS type, and Clone
        /// gives the copy new collections holding the same items.
        /// </summary>
        public ObservableCollection<ReportFileOptions> SelectedOlsFileWriteReportOptions { get; set; }

        public ObservableCollection<UtilityFileOptions> SelectedOlsFileWriteUtilityOptions { get; set; }

        public ObservableCollection<MiscFileOptions> SelectedOlsFileWriteMiscOptions { get; set; }


        #endregion OLS Settings

        /// <summary>
        /// Builds a new respondent view from the current numbering and filter on every read, so
        /// each read applies the filter again. Any exception while applying the filter is caught
        /// and turned into a fixed message in place of a count, so callers get text rather than a
        /// number.
        /// </summary>
        public override string RespondentCountMatchingFilter
        {
            get
            {
                var rdv = new RespondentsDataView(LicenseManager)
                {
                    Numbering = this.RespNumbering,
                    NumberingField = this.RespNumVar
                };

                string respCountMatchingFilter;
                try
                {
                    rdv.SetView(this.RespFilter, DataManager, DialogService, SampleChecker.IsSampleAcaStudy(LicenseManager, DialogService, DataManager, true));
                    respCountMatchingFilter = rdv.Count.ToString();
                }
                catch
                {
                    respCountMatchingFilter = "N/A (Filter errors)";
                }

                return respCountMatchingFilter;
            }
        }

        public override string RespondentNumbering
        {
            get
            {
                return RespondentNumberingHelpers.EnumToRespondentNumberingColumnName(RespNumbering, RespNumVar);
            }
        }

        public override ExerciseType ExerciseType => ExerciseType.ACA;

        /// <summary>
        /// Lists the two analysis types this exercise supports, keyed by display name. These two
        /// values are the only ones the type-specific methods below accept without throwing.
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
        /// For HB the rows come in this order: the constraint status, the HB settings' own summary
        /// rows, and the importances flag. The calibration row is added only when calibration is
        /// on, so when it appears it reads Yes. OLS returns an empty collection, and any other type
        /// throws.
        /// </summary>
        public override ObservableCollection<BasicSettingViewModel> GetTypeSpecificSettingsSummary(AnalysisSettingsEnum selectedAnalysisType)
        {
            ObservableCollection<BasicSettingViewModel> settings = null;

            switch (selectedAnalysisType)
            {
                case AnalysisSettingsEnum.ACA_HB:
                    settings = new ObservableCollection<BasicSettingViewModel>
                    {
                        new BasicSettingViewModel { Label = "Constraints", Value = GetConstraintsStatus() }
                    };
                    foreach (var setting in this.AcaHbSettings.GetAnalysisSettingsSummary())
                    {
                        settings.Add(setting);
                    }
                    settings.Add(new BasicSettingViewModel { Label = "Use importances as constraints", Value = this.UseImpsAsConstraints ? "Yes" : "No" });
                    if (this.CalibrateUtilities)
                    {
                        settings.Add(new BasicSettingViewModel { Label = "Calibrate utilities", Value = this.CalibrateUtilities ? "Yes" : "No" });
                    }
                    break;
                case AnalysisSettingsEnum.ACA_OLS:
                    settings = new ObservableCollection<BasicSettingViewModel>();
                    break;
                default:
                    throw new ArgumentOutOfRangeException("Invalid analysis type");
            }


            return settings;
        }

        /// <summary>
        /// Counts the constrained attributes against the exercise's attribute manager and phrases
        /// the result. The all-attributes test runs first, so an exercise with zero attributes
        /// reports "All attributes constrained." rather than no constraints. For example, 3
        /// constrained attributes out of 5 give "There are 3 constraints.", and 1 out of 5 takes
        /// the singular branch.
        /// </summary>
        private string GetConstraintsStatus()
        {
            var constraintString = "";
            var exercise = GlobalVariablesSingleton.Study.AcaManager.ExerciseById(this.ExerciseId);
            var constrainedAttCount = this.AcaHbSettings.GetConstrainedAtts(exercise.AttManager).Count;

            if (constrainedAttCount == exercise.AttManager.Count)
            {
                constraintString = "All attributes constrained.";
            }
            else if (constrainedAttCount == 0)
            {
                constraintString = "There are no constraints.";
            }
            else if (constrainedAttCount == 1)
            {
                constraintString = "There is 1 constraint.";
            }
            else
            {
                constraintString = "There are " + constrainedAttCount.ToString() + " constraints.";
            }

            return constraintString;
        }

        /// <summary>
        /// The respondent count string is shown as passed in and is not recomputed here. For
        /// SEQUENTIAL and INTERNAL numbering the shown variable is replaced by a fixed system
        /// column name, and any other choice shows RespNumVar as stored. The filter row is added
        /// only when at least one filter exists, with entries joined by a comma and a space, so
        /// filters a and b show "a, b".
        /// </summary>
        public override ObservableCollection<BasicSettingViewModel> GetExerciseSettingsSummary(string respondentCountMatchingFilter)
        {
            var filteredRespondentCountString = respondentCountMatchingFilter;
            var newRespNumVar = this.RespNumVar;
            if (RespNumbering == RespondentNumberingEnum.SEQUENTIAL)
            {
                newRespNumVar = "sys_SequentialRespNum";
            }
            else if (RespNumbering == RespondentNumberingEnum.INTERNAL)
            {
                newRespNumVar = "sys_RespNum";
            }
            var summaryStrings = new ObservableCollection<BasicSettingViewModel>
                {
                    new BasicSettingViewModel { Label = "Exercise name", Value = GlobalVariablesSingleton.Study.AcaManager.ExerciseById(this.ExerciseId).Name },
                    new BasicSettingViewModel { Label = "Filtered respondent count", Value = filteredRespondentCountString},
                    new BasicSettingViewModel { Label = "Respondent numbering", Value = newRespNumVar }
                };
            if (this.RespFilter.Count > 0)
            {
                summaryStrings.Add(new BasicSettingViewModel { Label = "Respondent filter", Value = string.Join(", ", this.RespFilter) });
            }

            return summaryStrings;
        }

        /// <summary>
        /// Both supported analysis types produce utilities, so HB and OLS return true. Any other
        /// type throws rather than returning false.
        /// </summary>
        public override bool GeneratesUtilities(AnalysisSettingsEnum selectedAnalysisType)
        {
            var retValue = false;
            if (selectedAnalysisType == AnalysisSettingsEnum.ACA_HB || selectedAnalysisType == AnalysisSettingsEnum.ACA_OLS)
            {
                retValue = true;
            }
            else
            {
                throw new ArgumentOutOfRangeException("Invalid analysis type");
            }

            return retValue;
        }

        /// <summary>
        /// Always reads the attribute model from the study's ACA exercise that ExerciseId selects,
        /// so the result reflects the exercise definition rather than any state held by this
        /// object.
        /// </summary>
        public override IAttributeModel GetAttributeModel(bool bExpandSummedPriceToPartWorth = false)
        {
            var exercise = GlobalVariablesSingleton.Study.AcaManager.ExerciseById(this.ExerciseId);
            return exercise.GetAttributeModel();
        }

        public override void SetAttributeModelLabels(List<KeyValuePair<string, List<string>>> attsAndLablesDictionary)
        {
            
        }

        /// <summary>
        /// HB checks the option lists held in AcaHbSettings, and OLS checks this class's own OLS
        /// selections. The result is true if any one of the three lists has an entry.
        /// </summary>
        public override bool WritesAnyOutputFiles(AnalysisSettingsEnum analysisType)
        {
            var retVal = false;
            switch (analysisType)
            {
                case AnalysisSettingsEnum.ACA_HB:
                    retVal = this.AcaHbSettings.FileWriteReportOptions.Any() ||
                            this.AcaHbSettings.FileWriteUtilityOptions.Any() ||
                            this.AcaHbSettings.FileWriteMiscOptions.Any();
                    break;
                case AnalysisSettingsEnum.ACA_OLS:
                    retVal = this.SelectedOlsFileWriteReportOptions.Any() ||
                            this.SelectedOlsFileWriteUtilityOptions.Any() ||
                            this.SelectedOlsFileWriteMiscOptions.Any();
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(analysisType), analysisType, null);
            }
            return retVal;
        }

        /// <summary>
        /// Dirtiness is plain inequality through Equals. Attribute tables are always reported as
        /// compatible, and the list of incompatible runs is always returned empty.
        /// </summary>
        public override bool IsDirty(IExerciseAna ana, string strRunName, out bool bCompatibleAttributeTables, out List<KeyValuePair<List<string>, List<KeyValuePair<string, List<double>>>>> runsAndLevelsNotCompatible)
        {
            bCompatibleAttributeTables = true;
            runsAndLevelsNotCompatible = new List<KeyValuePair<List<string>, List<KeyValuePair<string, List<double>>>>>();
            return !this.Equals(ana);
        }

        /// <summary>
        /// Updates newModel in place with the level values and counts of the exercise's current
        /// attribute model.
        /// </summary>
        public override void SetAttributeModelValues(IAttributeModel newModel)
        {
            var originModel = GlobalVariablesSingleton.Study.AcaManager.ExerciseById(this.ExerciseId).GetAttributeModel();
            newModel.UpdateAttributeLevelValuesAndCount(originModel);
        }

        /// <summary>
        /// ACA analyses report no None parameter.
        /// </summary>
        public bool ContainsNoneParameter()
        {
            return false;
        }

        /// <summary>
        /// Reads the version line first and chooses the matching reader. Version 3 is read
        /// directly. For versions 1 and 2, studyFile.ShouldConvert must approve first, otherwise
        /// loading stops with StudyConversionCancelException before any field is assigned. An
        /// unknown version throws, and the message includes the stream's current line.
        /// </summary>
        public override void Load(StudyFile studyFile, IProjectConversion projectConversion, params object[] a)
        {
            var version = studyFile.Stream.ReadLineInt32();

            Action<StudyFile, IProjectConversion> reader;
            var confirmLoad = true;
            switch (version)
            {
                case 3:
                    reader = ReadStudyFileCurrentVersion;
                    confirmLoad = false;
                    break;
                case 2:
                    reader = ReadStudyFileVersion2;
                    break;
                case 1:
                    reader = ReadStudyFileVersion1;
                    break;
                default:
                    throw new Exception($"Invalid study file version on line {studyFile.Stream.Line}.");
            }

            if (confirmLoad && !studyFile.ShouldConvert(projectConversion))
            {
                throw new StudyConversionCancelException("The study load has been canceled.");
            }

            reader(studyFile , projectConversion);
        }

        /// <summary>
        /// Writes one value per line in exactly the order ReadStudyFileCurrentVersion reads them,
        /// then lets AcaHbSettings append its own block. Any change to this order needs the same
        /// change in the reader. The numbering is written as its numeric value, and on load
        /// Enum.Parse accepts that numeric string.
        /// </summary>
        public override void Save(StudyFile studyFile, params object[] a)
        {
            studyFile.Stream.WriteLine(CurrentVersion);

            studyFile.Stream.WriteLine(ExerciseId);
            studyFile.Stream.WriteLine(CalibrateUtilities);
            studyFile.Stream.WriteLine(UseImpsAsConstraints);
            studyFile.Stream.WriteLine((int)RespNumbering);
            studyFile.Stream.WriteLine(RespNumVar);
            studyFile.Stream.WriteLine(ShowAdvanced);
            studyFile.Stream.WriteLineList(RespFilter);

            AcaHbSettings.Save(studyFile);
        }

        /// <summary>
        /// Reads fields in the order Save writes them. Unlike the older layouts, this layout stores
        /// the respondent filter list before the HB block.
        /// </summary>
        private void ReadStudyFileCurrentVersion(StudyFile oStudyFile, IProjectConversion projectConversion)
        {
            ExerciseId = oStudyFile.Stream.ReadLineInt32();
            CalibrateUtilities = oStudyFile.Stream.ReadLineBoolean();
            UseImpsAsConstraints = oStudyFile.Stream.ReadLineBoolean();
            RespNumbering = (RespondentNumberingEnum)Enum.Parse(typeof(RespondentNumberingEnum), oStudyFile.Stream.ReadLine());
            RespNumVar = oStudyFile.Stream.ReadLine();
            ShowAdvanced = oStudyFile.Stream.ReadLineBoolean();
            RespFilter = oStudyFile.Stream.ReadLineList();

            AcaHbSettings.Load(oStudyFile);
        }

        /// <summary>
        /// Same field order as version 3 up to ShowAdvanced.
        /// </summary>
        private void ReadStudyFileVersion2(StudyFile oStudyFile, IProjectConversion projectConversion)
        {
            ExerciseId = oStudyFile.Stream.ReadLineInt32();
            CalibrateUtilities = oStudyFile.Stream.ReadLineBoolean();
            UseImpsAsConstraints = oStudyFile.Stream.ReadLineBoolean();
            RespNumbering = (RespondentNumberingEnum)Enum.Parse(typeof(RespondentNumberingEnum), oStudyFile.Stream.ReadLine());
            RespNumVar = oStudyFile.Stream.ReadLine();
            ShowAdvanced = oStudyFile.Stream.ReadLineBoolean();

            // Version 2 has an integer in the slot where version 3 stores the filter list. It is
            // read only to advance the stream, and RespFilter keeps the value it held before Load,
            // which is an empty list for a new instance.
            _ = oStudyFile.Stream.ReadLineInt32();

            AcaHbSettings.Load(oStudyFile);
        }

        /// <summary>
        /// Version 1 stores the numbering and variable like later versions, except for two
        /// numbering values that are handled below.
        /// </summary>
        private void ReadStudyFileVersion1(StudyFile oStudyFile, IProjectConversion projectConversion)
        {
            ExerciseId = oStudyFile.Stream.ReadLineInt32();
            CalibrateUtilities = oStudyFile.Stream.ReadLineBoolean();
            UseImpsAsConstraints = oStudyFile.Stream.ReadLineBoolean();
            RespNumbering = (RespondentNumberingEnum)Enum.Parse(typeof(RespondentNumberingEnum), oStudyFile.Stream.ReadLine());
            // Each of the two version 1 numbering values NOT_USED1 and NOT_USED2 is mapped to
            // OTHER. Its stored variable line is read and dropped, and RespNumVar is set to a
            // fixed name from StudyConversionStrings. The variable line must still be consumed so
            // that ShowAdvanced is read from the right line.
            if (RespNumbering == RespondentNumberingEnum.NOT_USED1)
            {
                RespNumbering = RespondentNumberingEnum.OTHER;
                _ = oStudyFile.Stream.ReadLine();
                RespNumVar = StudyConversionStrings.AsteriskUserName;
            }
            else if (RespNumbering == RespondentNumberingEnum.NOT_USED2)
            {
                RespNumbering = RespondentNumberingEnum.OTHER;
                _ = oStudyFile.Stream.ReadLine();
                RespNumVar = StudyConversionStrings.AsteriskPassword;
            }
            else
            {
                RespNumVar = oStudyFile.Stream.ReadLine();
            }

            ShowAdvanced = oStudyFile.Stream.ReadLineBoolean();

            // Skips the same integer slot that version 2 skips, so the HB block starts on the
            // right line.
            _ = oStudyFile.Stream.ReadLineInt32();

            AcaHbSettings.Load(oStudyFile);
        }

        /// <summary>
        /// Delegates to the typed clone so that both clone entry points return the same kind of
        /// copy.
        /// </summary>
        public override object Clone()
        {
            return ((ICloneable<AcaExerciseAna>)this).Clone();
        }

        /// <summary>
        /// Creates a new instance that shares the same services. HB settings go through their own
        /// Clone. The filter strings are copied into a new list and the OLS selections into new
        /// collections, so adding or removing items on the clone's lists does not change this
        /// instance.
        /// </summary>
        AcaExerciseAna ICloneable<AcaExerciseAna>.Clone()
        {
            return new AcaExerciseAna(DialogService, LicenseManager, EventManager, DataManager)
            {
                AcaHbSettings = this.AcaHbSettings.Clone(),
                CalibrateUtilities = this.CalibrateUtilities,
                ExerciseId = this.ExerciseId,
                RespFilter = this.RespFilter.Select(x => string.Copy(x)).ToList(),
                RespNumbering = this.RespNumbering,
                RespNumVar = this.RespNumVar,
                ShowAdvanced = this.ShowAdvanced,
                UseImpsAsConstraints = this.UseImpsAsConstraints,
                SelectedOlsFileWriteMiscOptions = new ObservableCollection<MiscFileOptions>(this.SelectedOlsFileWriteMiscOptions),
                SelectedOlsFileWriteReportOptions = new ObservableCollection<ReportFileOptions>(this.SelectedOlsFileWriteReportOptions),
                SelectedOlsFileWriteUtilityOptions = new ObservableCollection<UtilityFileOptions>(this.SelectedOlsFileWriteUtilityOptions)
            };
        }

        /// <summary>
        /// Defaults are internal numbering with an empty variable name, no filter, importances used
        /// as constraints, calibration and the advanced view off, and empty OLS selections.
        /// ExerciseId stays 0 until Load or the caller sets it.
        /// </summary>
        public AcaExerciseAna(IDialogService dialogService, ILicenseManager licenseManager, IEventManager eventManager, DataManager dataManager) : base(dialogService, licenseManager, eventManager, dataManager)
        {
            this.CalibrateUtilities = false;
            this.ShowAdvanced = false;
            this.UseImpsAsConstraints = true;
            this.RespFilter = new List<string>();
            this.RespNumbering = RespondentNumberingEnum.INTERNAL;
            this.ExerciseId = 0;
            this.AcaHbSettings = new AcaHbSettings();
            this.RespNumVar = "";

            this.SelectedOlsFileWriteReportOptions = new ObservableCollection<ReportFileOptions>();
            this.SelectedOlsFileWriteUtilityOptions = new ObservableCollection<UtilityFileOptions>();
            this.SelectedOlsFileWriteMiscOptions = new ObservableCollection<MiscFileOptions>();
        }

        /// <summary>
        /// Compares every setting. Lists are compared element by element in order, so the same
        /// filters in a different order count as different. obj must be an AcaExerciseAna: the
        /// direct cast throws for any other type, and a null obj throws when its members are read.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = (AcaExerciseAna)obj;
            return this.AcaHbSettings.Equals(other.AcaHbSettings) &&
                   this.CalibrateUtilities == other.CalibrateUtilities &&
                   this.ExerciseId == other.ExerciseId &&
                   this.RespFilter.SequenceEqual(other.RespFilter) &&
                   this.RespNumbering == other.RespNumbering &&
                   this.RespNumVar == other.RespNumVar &&
                   this.ShowAdvanced == other.ShowAdvanced &&
                   this.UseImpsAsConstraints == other.UseImpsAsConstraints &&
                   this.SelectedOlsFileWriteMiscOptions.SequenceEqual(other.SelectedOlsFileWriteMiscOptions) &&
                   this.SelectedOlsFileWriteReportOptions.SequenceEqual(other.SelectedOlsFileWriteReportOptions) &&
                   this.SelectedOlsFileWriteUtilityOptions.SequenceEqual(other.SelectedOlsFileWriteUtilityOptions);
        }

        public override int GetHashCode()
        {
            return 71 * this.AcaHbSettings.GetHashCode() *
                this.CalibrateUtilities.GetHashCode() *
                this.ExerciseId.GetHashCode() *
                this.RespFilter.GetHashCode() *
                this.RespNumbering.GetHashCode() *
                this.RespNumVar.GetHashCode() *
                this.ShowAdvanced.GetHashCode() *
                this.UseImpsAsConstraints.GetHashCode() *
                this.SelectedOlsFileWriteMiscOptions.GetHashCode() *
                this.SelectedOlsFileWriteReportOptions.GetHashCode() *
                this.SelectedOlsFileWriteUtilityOptions.GetHashCode();
        }
    }
}
