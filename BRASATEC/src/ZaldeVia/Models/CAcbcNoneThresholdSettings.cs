/*
 * Holds the threshold and the chosen utility run for ACBC "None" threshold estimation, and moves
 * them between the study file, clipboard XML and a display summary. Load reads a version line and
 * picks a reader: version 3 is current, and versions 2 and 1 are older layouts. Once the user
 * accepts conversion, an older layout is read and leaves a note in the project conversion. Save
 * always writes the version 3 layout, so a converted study is stored in the current layout when it
 * is next saved. The output-file collections take part only in Clone and Equals.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.ViewModels;

namespace BRASATEC.ZaldeVia.Models
{
    public class CAcbcNoneThresholdSettings : DataClipboardModel<CAcbcNoneThresholdSettings>
    {
        #region Private Constant Fields
	    
        /// <summary>
        /// Study file version that Save writes; Load reads a block with this version without asking
        /// to convert, while versions 1 and 2 go through their own readers.
        /// </summary>
        private const int CurrentVersion = 3;

        private const string ClipboardXmlCurrentVersion = "1";

        #endregion

        #region Public Constant Fields

        public const string ClipboardXmlElementName = "cacbcnonethresholdsettings"; 

        #endregion

        #region Public Methods

        public override void Load(StudyFile studyFile, IProjectConversion projectConversion, params object[] a)
        {
            var nVersionID = studyFile.Stream.ReadLineInt32();

            bool converted = true;

            // Every reader takes the conversion object so that the older readers can record notes;
            // the current reader ignores it.
            System.Action<StudyFile, IProjectConversion> fnReader;
            switch (nVersionID)
            {
                case CurrentVersion:
                    fnReader = ReadStudyFileCurrentVersion;
                    converted = false;
                    break;
                case 2:
                    fnReader = ReadStudyFileVersion2;
                    break;
                case 1:
                    fnReader = ReadStudyFileVersion1;
                    break;
                default:
                    throw new System.Exception(string.Format("Invalid study file version on line {0}.", studyFile.Stream.Line));
            }

            // For versions 1 and 2 the user is asked first. Declining throws
            // StudyConversionCancelException before any value line is read.
            if (converted && !studyFile.ShouldConvert(projectConversion))
            {
                throw new StudyConversionCancelException("The study load has been canceled.");
            }

            fnReader(studyFile, projectConversion);
        }        

        /// <summary>
        /// Writes three lines, the version, Threshold and UtilityRunName, in the order
        /// ReadStudyFileCurrentVersion reads them.
        /// </summary>
        public override void Save(StudyFile studyFile, params object[] a)
        {
            studyFile.Stream.WriteLine(CurrentVersion);
            studyFile.Stream.WriteLine(Threshold);
            studyFile.Stream.WriteLine(UtilityRunName);
        }

        #endregion

        #region Private Methods

        private void ReadStudyFileCurrentVersion(StudyFile oStudyFile, IProjectConversion projectConversion)
        {
            this.Threshold = oStudyFile.Stream.ReadLineDouble();
            this.UtilityRunName = oStudyFile.Stream.ReadLine();
        }

        /// <summary>
        /// Version 2 held an integer line after the threshold; it is read and discarded to keep the
        /// stream aligned. UtilityRunName is not read, so it keeps its current value, which is ""
        /// on a new object.
        /// </summary>
        private void ReadStudyFileVersion2(StudyFile oStudyFile, IProjectConversion projectConversion)
        {
            Threshold = oStudyFile.Stream.ReadLineDouble();
            oStudyFile.Stream.ReadLineInt32();
            projectConversion.AddConversionNote(
                "Utility type is no longer specified in ACBC \"None\" Threshold estimation. With the new Utility Manager, you are now able to select a particular HB or Monotone Regression utility run from a list.");
        }

        /// <summary>
        /// Version 1 held two text lines after the threshold, which are skipped the same way, so
        /// only Threshold is restored.
        /// </summary>
        private void ReadStudyFileVersion1(StudyFile oStudyFile, IProjectConversion projectConversion)
        {
            Threshold = oStudyFile.Stream.ReadLineDouble();
            oStudyFile.Stream.ReadLine();
            oStudyFile.Stream.ReadLine();
            projectConversion.AddConversionNote(
                "Source and Destination files are no longer specified in ACBC \"None\" Threshold estimation. The default source is now HB estimation output files.");
        }

        #endregion

        #region Properties
            public double Threshold { get; set; }

            public string UtilityRunName { get; set; }
        #endregion
    
        #region Output Files Properties

        public ObservableCollection<ReportFileOptions> FileWriteReportOptions { get; set; }

        public ObservableCollection<UtilityFileOptions> FileWriteUtilityOptions { get; set; }

        public ObservableCollection<MiscFileOptions> FileWriteMiscOptions { get; set; }
        #endregion
        
        #region Constructor
        /// <summary>
        /// Defaults are a threshold of 3.0 and an empty run name; the summary shows the empty name
        /// as a prompt to choose a run.
        /// </summary>
        public CAcbcNoneThresholdSettings()
        {
            Threshold = 3.0;
            UtilityRunName = "";

            FileWriteReportOptions = new ObservableCollection<ReportFileOptions>();
            FileWriteUtilityOptions = new ObservableCollection<UtilityFileOptions>();
            FileWriteMiscOptions = new ObservableCollection<MiscFileOptions>();
        } 
        #endregion

        private void ObjectInvariant()
        {
        }

        #region Clone Methods
        /// <summary>
        /// Each collection is a new list holding the same item references, so list changes on the
        /// clone do not reach this object, but the items are shared.
        /// </summary>
        public override CAcbcNoneThresholdSettings Clone()
        {
            return new Models.CAcbcNoneThresholdSettings
            {
                Threshold = this.Threshold,
                UtilityRunName = this.UtilityRunName,         

                FileWriteReportOptions = new ObservableCollection<ReportFileOptions>(FileWriteReportOptions),
                FileWriteUtilityOptions = new ObservableCollection<UtilityFileOptions>(FileWriteUtilityOptions),
                FileWriteMiscOptions = new ObservableCollection<MiscFileOptions>(FileWriteMiscOptions)
            };
        }
        #endregion

        #region Xml Methods

        public override string ElementName
        {
            get { return ClipboardXmlElementName; }
        }

        public override XElement GetElement()
        {
            // Clipboard version "1" is independent of study file version 3, and the output-file
            // collections are not included.
            XElement xml = new XElement(ClipboardXmlElementName, new XAttribute("version", ClipboardXmlCurrentVersion),
                new XElement("utilityrunname", UtilityRunName), new XElement("threshold", Threshold));
            return xml;
        }

        public override void SetElement(XElement xml)
        {
            // A mismatched name or version is ignored without error. Casting a missing
            // utilityrunname element to string gives null, while casting a missing threshold
            // element to double throws.
            if(xml.Name == ClipboardXmlElementName && xml.Attribute("version").Value == ClipboardXmlCurrentVersion)
            {
                this.UtilityRunName = (string)xml.Element("utilityrunname");
                this.Threshold = (double)xml.Element("threshold");
            }
        } 
        #endregion

        #region Analysis Settings Summary

        /// <summary>
        /// The run-name row falls back to a prompt text when the name is null or empty.
        /// </summary>
        public ObservableCollection<BasicSettingViewModel> GetAnalysisSettingsSummary()
        {
            return new ObservableCollection<BasicSettingViewModel> 
            {
                new BasicSettingViewModel { Label = "Threshold", Value = Threshold.ToString() },
                new BasicSettingViewModel { Label = "Utility run name", Value = string.IsNullOrEmpty(UtilityRunName) ? "Open analysis settings to choose an analysis run" : UtilityRunName }
            };
        }

        #endregion

        #region HashCode and Equals
        /// <summary>
        /// If obj is null or of another type, this returns false. Threshold values are
        /// compared for exact equality as doubles.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is CAcbcNoneThresholdSettings o)) return false;

            // The string == operator compares ordinally, and two null names count as equal. The
            // collections must match item by item in the same order.
            return
                this.Threshold == o.Threshold &&
                this.UtilityRunName == o.UtilityRunName &&
                this.FileWriteReportOptions.SequenceEqual(o.FileWriteReportOptions) &&
                this.FileWriteUtilityOptions.SequenceEqual(o.FileWriteUtilityOptions) &&
                this.FileWriteMiscOptions.SequenceEqual(o.FileWriteMiscOptions);
        }

        /// <summary>
        /// Multiplication binds tighter than addition, so the three counts are added to the product
        /// of 71, the threshold hash and the name hash. For example, counts of 1, 0 and 2 add 3 to
        /// that product.
        /// </summary>
        public override int GetHashCode()
        {
            // This uses the item counts of the collections, so two settings that are equal under
            // Equals give the same hash. A null UtilityRunName throws an exception.
            return
                71 *
                Threshold.GetHashCode() *
                UtilityRunName.GetHashCode() +
                FileWriteReportOptions.Count +
                FileWriteUtilityOptions.Count +
                FileWriteMiscOptions.Count;
        }
        #endregion
    }
}
