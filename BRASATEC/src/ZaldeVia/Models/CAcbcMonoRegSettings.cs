/*
 * Holds the settings for an ACBC monotone regression run and moves them between three forms: the
 * line-based study file, clipboard XML and the IAcbcMonotoneRegressionSettings getters. Load reads
 * a version line, then four value lines in the order Save writes them; only version 1 is accepted,
 * and any other number throws. GetElement and SetElement carry the same four values under their
 * own clipboard version attribute. The three output-file collections are never saved to either
 * format; only Clone and Equals use them. The interface getters derive values from the stored
 * fields, and several return fixed constants.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;
using BRASATEC.Analysis.Acbc.MonotoneRegression.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.ViewModels;

namespace BRASATEC.ZaldeVia.Models
{
    public class CAcbcMonoRegSettings : DataClipboardModel<CAcbcMonoRegSettings>, IAcbcMonotoneRegressionSettings
    {
        #region Private Constant Fields
	    
        /// <summary>
        /// Study file format version that Save writes first; Load accepts a block only when its
        /// first line equals this value.
        /// </summary>
        private const int CurrentVersion = 1;

        /// <summary>
        /// Clipboard XML version, kept separate from the study file version; SetElement ignores XML
        /// whose version attribute differs from it.
        /// </summary>
        private const string ClipboardXmlCurrentVersion = "1";

        #endregion

        #region Public Constant Fields
	    
        public const string ClipboardXmlElementName = "cacbcmonoregsettings";

        #endregion

        #region Public Methods

        public override void Load(StudyFile studyFile, IProjectConversion projectConversion, params object[] a)
        {
            // The first line of this object's block is the format version, and it decides how
            // every following line is read.
            var nVersionID = studyFile.Stream.ReadLineInt32();

            bool converted = true;

            System.Action<StudyFile> fnReader;
            switch (nVersionID)
            {
                case CurrentVersion:
                    fnReader = ReadStudyFileCurrentVersion;
                    converted = false;
                    break;
                default:
                    throw new System.Exception(string.Format("Invalid study file version on line {0}.", studyFile.Stream.Line));
            }

            // Reading waits until after this check, so a declined conversion throws
            // StudyConversionCancelException before any value line is consumed.
            if (converted && !studyFile.ShouldConvert(projectConversion))
            {
                throw new StudyConversionCancelException("The study load has been canceled.");
            }

            fnReader(studyFile);
        }     

        /// <summary>
        /// Writes five lines: the version, then MissingLevels as an integer, the two numeric values
        /// and FitCriterion as an integer. This is the exact order ReadStudyFileCurrentVersion
        /// reads them in. The output-file collections are not written.
        /// </summary>
        public override void Save(StudyFile studyFile, params object[] a)
        {
            studyFile.Stream.WriteLine(CurrentVersion.ToString());
            studyFile.Stream.WriteLine((int)MissingLevels);
            studyFile.Stream.WriteLine(UnavailPartWorthValue);
            studyFile.Stream.WriteLine(InferiorExtrapolationPct);
            studyFile.Stream.WriteLine((int)FitCriterion);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Reads the four lines after the version in Save's order; changing one method without the
        /// other shifts every later value. The integer casts to the enum types are not
        /// range-checked, so an unknown number is kept as it is.
        /// </summary>
        private void ReadStudyFileCurrentVersion(StudyFile oStudyFile)
        {           
            MissingLevels = (EMissingLevels.Enum)oStudyFile.Stream.ReadLineInt32();
            UnavailPartWorthValue = oStudyFile.Stream.ReadLineDouble();
            InferiorExtrapolationPct = oStudyFile.Stream.ReadLineInt32();
            FitCriterion = (EMonoRegFitCriterion.Enum)oStudyFile.Stream.ReadLineInt32();
        }

        #endregion

        #region IAcbcMonotoneRegressionSettings Implementation

        public EMonoRegFitCriterion.Enum FitCriterion { get; set; }

        /// <summary>
        /// Stored as a whole percentage; InferiorExtrapPct turns it into a fraction for the
        /// regression settings.
        /// </summary>
        public int InferiorExtrapolationPct { get; set; }

        public EMissingLevels.Enum MissingLevels { get; set; }

        public double UnavailPartWorthValue { get; set; }

        #endregion

        #region Output Files Properties

        public ObservableCollection<ReportFileOptions> FileWriteReportOptions { get; set; }

        public ObservableCollection<UtilityFileOptions> FileWriteUtilityOptions { get; set; }

        public ObservableCollection<MiscFileOptions> FileWriteMiscOptions { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Defaults are a linear fit, UNDEFINED missing levels, -30.0 for unavailable levels and a
        /// 200 percent extrapolation, with empty output-file collections.
        /// </summary>
        public CAcbcMonoRegSettings()
        {
            FitCriterion = EMonoRegFitCriterion.Enum.LINEAR_THETA;
            MissingLevels = EMissingLevels.Enum.UNDEFINED;
            UnavailPartWorthValue = -30.0;
            InferiorExtrapolationPct = 200;

            FileWriteReportOptions = new ObservableCollection<ReportFileOptions>();
            FileWriteUtilityOptions = new ObservableCollection<UtilityFileOptions>();
            FileWriteMiscOptions = new ObservableCollection<MiscFileOptions>();
        }

        #endregion

        #region Clone Methods

        /// <summary>
        /// Each collection is a new list holding the same item references. Adding or removing items
        /// on the clone leaves this object's lists unchanged, but the items themselves are shared.
        /// </summary>
        public override CAcbcMonoRegSettings Clone()
        {
            return new Models.CAcbcMonoRegSettings
            {
                FitCriterion = this.FitCriterion,
                InferiorExtrapolationPct = this.InferiorExtrapolationPct,
                MissingLevels = this.MissingLevels,
                UnavailPartWorthValue = this.UnavailPartWorthValue,

                FileWriteReportOptions = new ObservableCollection<ReportFileOptions>(FileWriteReportOptions),
                FileWriteUtilityOptions = new ObservableCollection<UtilityFileOptions>(FileWriteUtilityOptions),
                FileWriteMiscOptions = new ObservableCollection<MiscFileOptions>(FileWriteMiscOptions)
            };
        }

        #endregion

        public override string ElementName
        {
            get { return ClipboardXmlElementName; }
        }

        public override XElement GetElement()
        {
            // The enums are stored as their integer values, and the output-file collections are
            // not part of the clipboard XML.
            XElement xml = new XElement(ClipboardXmlElementName, new XAttribute("version", ClipboardXmlCurrentVersion),
                new XElement("fitcriterion", (int)FitCriterion), new XElement("inferiorextrapolationpct", InferiorExtrapolationPct),
                new XElement("missinglevels", (int)MissingLevels), new XElement("unavailpartworthvalue", UnavailPartWorthValue));
            return xml;
        }

        public override void SetElement(XElement xml)
        {
            // XML with a different element name or version is ignored without error, and every
            // property keeps its value. The XElement casts parse text in XML schema format, so a
            // value like 2.5 uses a period whatever the current culture.
            if (xml.Name == ClipboardXmlElementName && xml.Attribute("version").Value == ClipboardXmlCurrentVersion)
            {
                this.FitCriterion = (EMonoRegFitCriterion.Enum)(int)xml.Element("fitcriterion");
                this.InferiorExtrapolationPct = (int)xml.Element("inferiorextrapolationpct");
                this.MissingLevels = (EMissingLevels.Enum)(int)xml.Element("missinglevels");
                this.UnavailPartWorthValue = (double)xml.Element("unavailpartworthvalue");
            }
        }

        #region IAcbcMonotoneRegressionSettings Implementation

        public bool ReportRespondentInfo { get { return false; } }

        /// <summary>
        /// Divides by 100.0 rather than 100, so the result keeps its fraction: 200 gives 2.0 and
        /// 150 gives 1.5.
        /// </summary>
        public double InferiorExtrapPct { get { return InferiorExtrapolationPct / 100.0; } }

        public double UnavailableUtility { get { return UnavailPartWorthValue; } }

        /// <summary>
        /// True only for QUADRATIC_THETA; any other FitCriterion, including the LINEAR_THETA
        /// default, gives false.
        /// </summary>
        public bool UseQuadraticFit { get { return FitCriterion == EMonoRegFitCriterion.Enum.QUADRATIC_THETA; } }

        /// <summary>
        /// ReplicationCount through RandomSeed return fixed values that no property or file format
        /// in this class can change.
        /// </summary>
        public int ReplicationCount { get { return 5; } }

        public int MaxIterations { get { return 1000; } }

        public int MaxSteps { get { return 100; } }

        public double GradientScaleFactor { get { return 10.0; } }

        public int RandomSeed { get { return 1; } }
        #endregion

        #region Analysis Settings Summary

        /// <summary>
        /// Builds the display rows in order: the missing-level mode first, then at most one row
        /// tied to that mode, then the fit criterion. For example, INFERIOR with 200 and the
        /// default fit gives three rows (Inferior, 200, Linear), while MISSING gives only two.
        /// </summary>
        public ObservableCollection<BasicSettingViewModel> GetAnalysisSettingsSummary()
        {
            var coll = new ObservableCollection<BasicSettingViewModel>
            {
                new BasicSettingViewModel {
                    // Any value other than INFERIOR or MISSING is labeled Unavailable.
                    Label = "Missing levels",
                    Value = MissingLevels == EMissingLevels.Enum.INFERIOR ? "Inferior" : (MissingLevels == EMissingLevels.Enum.MISSING ? "Missing" : "Unavailable")
                }
            };

            if (MissingLevels == EMissingLevels.Enum.UNAVAILABLE)
            {
                coll.Add(new BasicSettingViewModel
                {
                    Label = "Unavailable part-worth value",
                    Value = UnavailPartWorthValue.ToString()
                });
            }

            if (MissingLevels == EMissingLevels.Enum.INFERIOR)
            {
                coll.Add(new BasicSettingViewModel
                {
                    Label = "Inferior extrapolation percentage",
                    Value = InferiorExtrapolationPct.ToString()
                });
            }

            // Any criterion other than LINEAR_THETA is shown as Quadratic.
            coll.Add(new BasicSettingViewModel
            {
                Label = "Fit criterion",
                Value = FitCriterion == EMonoRegFitCriterion.Enum.LINEAR_THETA ? "Linear" : "Quadratic"
            });
            return coll;
        }
        #endregion

        #region HashCode and Equals
        /// <summary>
        /// If obj is null or of another type, this returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is CAcbcMonoRegSettings o)) return false;

            // An UNDEFINED missing-level setting is compared as
            // INFERIOR, so UNDEFINED and INFERIOR compare as equal.
            var thisMissingLevels = this.MissingLevels;
            var otherMissingLevels = o.MissingLevels;
            if (thisMissingLevels == EMissingLevels.Enum.UNDEFINED)
            {
                thisMissingLevels = EMissingLevels.Enum.INFERIOR;
            }
            if (otherMissingLevels == EMissingLevels.Enum.UNDEFINED)
            {
                otherMissingLevels = EMissingLevels.Enum.INFERIOR;
            }

            // SequenceEqual compares the collections item by item in order, so the same items in a
            // different order are unequal. The double UnavailPartWorthValue is compared for exact
            // equality.
            return this.FitCriterion == o.FitCriterion &&
                thisMissingLevels == otherMissingLevels &&
                this.UnavailPartWorthValue == o.UnavailPartWorthValue &&
                this.InferiorExtrapolationPct == o.InferiorExtrapolationPct &&
                this.FileWriteReportOptions.SequenceEqual(o.FileWriteReportOptions) &&
                this.FileWriteUtilityOptions.SequenceEqual(o.FileWriteUtilityOptions) &&
                this.FileWriteMiscOptions.SequenceEqual(o.FileWriteMiscOptions);
        }

        public override int GetHashCode()
        {
            // This hash uses the item counts of the collections and treats UNDEFINED as INFERIOR,
            // as Equals does, so two objects that are equal under Equals give the same hash. The
            // multiplication can overflow.
            return
                71 *
                FitCriterion.GetHashCode() *
                (MissingLevels == EMissingLevels.Enum.UNDEFINED ? EMissingLevels.Enum.INFERIOR : MissingLevels).GetHashCode() *
                UnavailPartWorthValue.GetHashCode() *
                InferiorExtrapolationPct.GetHashCode() *
                FileWriteReportOptions.Count.GetHashCode() *
                FileWriteUtilityOptions.Count.GetHashCode() *
                FileWriteMiscOptions.Count.GetHashCode();
        }

        #endregion
    }
}
