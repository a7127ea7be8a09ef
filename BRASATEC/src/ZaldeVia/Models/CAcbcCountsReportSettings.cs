/*
 * Holds the settings for a counts report: four include flags and six choices of how missing levels
 * or attributes are treated for the BYO, Must Haves/Unacceptables and Tournament groups. The
 * settings are written to and read from a line-based study file under a version number, and to and
 * from an XML element for the clipboard under a separate version string. Load reads the version
 * line first and sends the rest of the stream to the matching reader. The three file-write option
 * collections appear only in the constructor, Clone and Equals; neither the study file nor the XML
 * carries them. GetAnalysisSettingsSummary turns the ten scalar settings into label/value rows for
 * display.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;

using BRASATEC.Extensions.Core;

using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.ViewModels;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Models
{
    /// <summary>
    /// Derives from DataClipboardModel of its own type, so Load, Save, Clone, ElementName,
    /// GetElement and SetElement are overrides that the base class and its callers reach through
    /// that type.
    /// </summary>
    public class CAcbcCountsReportSettings: DataClipboardModel<CAcbcCountsReportSettings>
    {
        #region Public Constructors

        // default constructor
        public CAcbcCountsReportSettings()
        {
            // A new instance includes all four groups by default.
            IncludeByo = true;
            IncludeMhUnacc = true;
            IncludeScreeners = true;
            IncludeTournament = true;
            // Partially missing levels default to ZERO for BYO and Tournament but to UNACCEPTABLE
            // for Must Haves/Unacceptables, while entirely missing attributes default to MISSING
            // for all three groups.
            ByoPartiallyMissingLevs = EAcbcReportMissingCode.Enum.ZERO;
            ByoEntirelyMissingAtts = EAcbcReportMissingCode.Enum.MISSING;
            MhUnaccPartiallyMissingLevs = EAcbcReportMissingCode.Enum.UNACCEPTABLE;
            MhUnaccEntirelyMissingAtts = EAcbcReportMissingCode.Enum.MISSING;
            TournamentPartiallyMissingLevs = EAcbcReportMissingCode.Enum.ZERO;
            TournamentEntirelyMissingAtts = EAcbcReportMissingCode.Enum.MISSING;
            // The collections start empty, not null, so Equals and GetHashCode can call
            // SequenceEqual and Count on them without a null check.
            FileWriteReportOptions = new ObservableCollection<ReportFileOptions>();
            FileWriteUtilityOptions = new ObservableCollection<UtilityFileOptions>();
            FileWriteMiscOptions = new ObservableCollection<MiscFileOptions>();
        }

        #endregion Public Constructors

        #region Private Fields

        /// <summary>
        /// Save writes this number as the first line of the study file, and Load's case 2 reads the
        /// layout it belongs to, so the value and that case must change together.
        /// </summary>
        private const int CurrentVersion = 2;

        /// <summary>
        /// Clipboard XML versioning is separate from the study file version: SetElement only
        /// accepts elements whose version attribute equals this string.
        /// </summary>
        private const string ClipboardXmlCurrentVersion = "1";
        /// <summary>
        /// Public, unlike the other names, so it can be read from outside the class as well as
        /// through ElementName.
        /// </summary>
        public const string ClipboardXmlElementName = "cacbccountsreportsettings";
        /// <summary>
        /// Child element names for the clipboard XML; GetElement writes and SetElement reads each
        /// one, so renaming a constant changes the format on both sides at once.
        /// </summary>
        private const string XmlIncludedByo = "includebyo";
        private const string XmlIncludedMhUnacc = "includemhunacc";
        private const string XmlIncludedScreeners = "includescreeners";
        private const string XmlIncludedTournament = "includetournament";
        private const string XmlByoPartiallyMissingLevs = "byopartiallymissinglevs";
        private const string XmlByoEntirelyMissingAtts = "byoentirelymissingatts";
        private const string XmlMhUnaccPartiallyMissingLevs = "mhunaccpartiallymissinglevs";
        private const string XmlMhUnaccEntirelyMissingAtts = "mhunaccentirelymissingatts";
        private const string XmlTournamentPartiallyMissingLevs = "tournamentpartiallymissinglevs";
        private const string XmlTournamentEntirelyMissingAtts = "tournamententirelymissingatts";

        #endregion Private Fields

        #region Public Methods
        public override void Load(StudyFile studyFile, IProjectConversion projectConversion, params object[] a)
        {
            // The version line is read before anything else, which leaves the stream on the first
            // setting line when the chosen reader runs.
            int iVersion = studyFile.Stream.ReadLineInt32();
            Action<StudyFile> action;

            // Only the current version skips the conversion prompt; any older layout asks
            // studyFile.ShouldConvert first.
            bool bSkipStudyConversionCheck = false;

            switch (iVersion)
            {
                case 1:
                    action = ReadStudyFileVersion1;
                    break;
                case 2:
                    action = ReadStudyFileCurrentVersion;
                    bSkipStudyConversionCheck = true;
                    break;
                default:
                    // Any version other than 1 or 2 stops the load with an exception that names
                    // the stream's current line.
                    throw new Exception(string.Format("Invalid study file version on line {0}.", studyFile.Stream.Line));
            }
                        
            // For version 1 a false ShouldConvert answer throws StudyConversionCancelException
            // before any property is changed, so a cancelled load leaves this object as it was.
            if (!bSkipStudyConversionCheck && !studyFile.ShouldConvert(projectConversion))
            {
                throw new StudyConversionCancelException("The study load has been canceled.");
            }

            // The reader is called only after the version and the conversion check have passed.
            action(studyFile);
        }
        public override void Save(StudyFile studyFile, params object[] a)
        {
            // Writes eleven lines in a fixed order: the version, the four include flags, then the
            // six missing-code enums as integers; ReadStudyFileCurrentVersion reads them back in
            // exactly this order.
            studyFile.Stream.WriteLine(CurrentVersion);
            studyFile.Stream.WriteLine(IncludeByo);
            studyFile.Stream.WriteLine(IncludeMhUnacc);
            studyFile.Stream.WriteLine(IncludeScreeners);
            studyFile.Stream.WriteLine(IncludeTournament);
            // Enums are stored by their integer value, so changing the numbers behind
            // EAcbcReportMissingCode.Enum would change how saved files read back.
            studyFile.Stream.WriteLine((int)ByoPartiallyMissingLevs);
            studyFile.Stream.WriteLine((int)ByoEntirelyMissingAtts);
            studyFile.Stream.WriteLine((int)MhUnaccPartiallyMissingLevs);
            studyFile.Stream.WriteLine((int)MhUnaccEntirelyMissingAtts);
            studyFile.Stream.WriteLine((int)TournamentPartiallyMissingLevs);
            studyFile.Stream.WriteLine((int)TournamentEntirelyMissingAtts);
        }

        /// <summary>
        /// Expects Load to have already consumed the version line; it reads ten lines, the same
        /// order Save writes after the version.
        /// </summary>
        private void ReadStudyFileCurrentVersion(StudyFile oStudyFile)
        {
            IncludeByo = oStudyFile.Stream.ReadLineBoolean();
            IncludeMhUnacc = oStudyFile.Stream.ReadLineBoolean();
            IncludeScreeners = oStudyFile.Stream.ReadLineBoolean();
            IncludeTournament = oStudyFile.Stream.ReadLineBoolean();
            // The cast does not check the integer, so a number with no matching enum member is
            // stored as it is.
            ByoPartiallyMissingLevs = (EAcbcReportMissingCode.Enum)oStudyFile.Stream.ReadLineInt32();
            ByoEntirelyMissingAtts = (EAcbcReportMissingCode.Enum)oStudyFile.Stream.ReadLineInt32();
            MhUnaccPartiallyMissingLevs = (EAcbcReportMissingCode.Enum)oStudyFile.Stream.ReadLineInt32();
            MhUnaccEntirelyMissingAtts = (EAcbcReportMissingCode.Enum)oStudyFile.Stream.ReadLineInt32();
            TournamentPartiallyMissingLevs = (EAcbcReportMissingCode.Enum)oStudyFile.Stream.ReadLineInt32();
            TournamentEntirelyMissingAtts = (EAcbcReportMissingCode.Enum)oStudyFile.Stream.ReadLineInt32();
        }

        /// <summary>
        /// Reads the same ten values in the same order as the current layout.
        /// </summary>
        private void ReadStudyFileVersion1(StudyFile oStudyFile)
        {
            IncludeByo = oStudyFile.Stream.ReadLineBoolean();
            IncludeMhUnacc = oStudyFile.Stream.ReadLineBoolean();
            IncludeScreeners = oStudyFile.Stream.ReadLineBoolean();
            IncludeTournament = oStudyFile.Stream.ReadLineBoolean();
            ByoPartiallyMissingLevs = (EAcbcReportMissingCode.Enum)oStudyFile.Stream.ReadLineInt32();
            ByoEntirelyMissingAtts = (EAcbcReportMissingCode.Enum)oStudyFile.Stream.ReadLineInt32();
            MhUnaccPartiallyMissingLevs = (EAcbcReportMissingCode.Enum)oStudyFile.Stream.ReadLineInt32();
            MhUnaccEntirelyMissingAtts = (EAcbcReportMissingCode.Enum)oStudyFile.Stream.ReadLineInt32();
            TournamentPartiallyMissingLevs = (EAcbcReportMissingCode.Enum)oStudyFile.Stream.ReadLineInt32();
            TournamentEntirelyMissingAtts = (EAcbcReportMissingCode.Enum)oStudyFile.Stream.ReadLineInt32();
            // version 1 stored one more line that is read and discarded
            oStudyFile.Stream.ReadLine();
        }

        #endregion Public Methods

        #region Public Properties
        public bool IncludeByo { get; set; }
        public bool IncludeMhUnacc { get; set; }
        public bool IncludeScreeners { get; set; }
        public bool IncludeTournament { get; set; }
        public EAcbcReportMissingCode.Enum ByoPartiallyMissingLevs { get; set; }
        public EAcbcReportMissingCode.Enum ByoEntirelyMissingAtts { get; set; }
        public EAcbcReportMissingCode.Enum MhUnaccPartiallyMissingLevs { get; set; }
        public EAcbcReportMissingCode.Enum MhUnaccEntirelyMissingAtts { get; set; }
        public EAcbcReportMissingCode.Enum TournamentPartiallyMissingLevs { get; set; }
        public EAcbcReportMissingCode.Enum TournamentEntirelyMissingAtts { get; set; }

        /// <summary>
        /// These three collections are compared by Equals and copied by Clone but are not part of
        /// Save, Load, GetElement or SetElement.
        /// </summary>
        public ObservableCollection<ReportFileOptions> FileWriteReportOptions { get; set; }
        public ObservableCollection<UtilityFileOptions> FileWriteUtilityOptions { get; set; }
        public ObservableCollection<MiscFileOptions> FileWriteMiscOptions { get; set; }
        #endregion Public Properties

        /// <summary>
        /// The clone gets new collections filled with the same elements, so adding or removing
        /// items on either object leaves the other's collections as they were.
        /// </summary>
        public override CAcbcCountsReportSettings Clone()
        {
            return new CAcbcCountsReportSettings
            {
                IncludeByo = IncludeByo,
                IncludeMhUnacc = IncludeMhUnacc,
                IncludeScreeners = IncludeScreeners,
                IncludeTournament = IncludeTournament,
                ByoPartiallyMissingLevs = ByoPartiallyMissingLevs,
                ByoEntirelyMissingAtts = ByoEntirelyMissingAtts,
                MhUnaccPartiallyMissingLevs = MhUnaccPartiallyMissingLevs,
                MhUnaccEntirelyMissingAtts = MhUnaccEntirelyMissingAtts,
                TournamentPartiallyMissingLevs = TournamentPartiallyMissingLevs,
                TournamentEntirelyMissingAtts = TournamentEntirelyMissingAtts,
                FileWriteReportOptions = new ObservableCollection<ReportFileOptions>(FileWriteReportOptions),
                FileWriteUtilityOptions = new ObservableCollection<UtilityFileOptions>(FileWriteUtilityOptions),
                FileWriteMiscOptions = new ObservableCollection<MiscFileOptions>(FileWriteMiscOptions)
            };

        }

        public override string ElementName => ClipboardXmlElementName;
        public override XElement GetElement()
        {
            // Builds a root element with a version attribute and one child per scalar setting; the
            // booleans become their text form and the enums their integer values.
            return new XElement(ClipboardXmlElementName,
                new XAttribute("version", ClipboardXmlCurrentVersion),
                new XElement(XmlIncludedByo, IncludeByo),
                new XElement(XmlIncludedMhUnacc, IncludeMhUnacc),
                new XElement(XmlIncludedScreeners, IncludeScreeners),
                new XElement(XmlIncludedTournament, IncludeTournament),
                new XElement(XmlByoPartiallyMissingLevs, (int)ByoPartiallyMissingLevs),
                new XElement(XmlByoEntirelyMissingAtts, (int)ByoEntirelyMissingAtts),
                new XElement(XmlMhUnaccPartiallyMissingLevs, (int)MhUnaccPartiallyMissingLevs),
                new XElement(XmlMhUnaccEntirelyMissingAtts, (int)MhUnaccEntirelyMissingAtts),
                new XElement(XmlTournamentPartiallyMissingLevs, (int)TournamentPartiallyMissingLevs),
                new XElement(XmlTournamentEntirelyMissingAtts, (int)TournamentEntirelyMissingAtts)
            );
        }

        public override void SetElement(XElement xml)
        {
            // If the name or version does not match, the method returns without changing anything
            // and without reporting it.
            if (xml.Name == ClipboardXmlElementName && xml.Attribute("version").Value == ClipboardXmlCurrentVersion)
            {
                // The explicit XElement-to-bool and XElement-to-int conversions parse the
                // element's text, so each child written by GetElement must be present and
                // well-formed.
                IncludeByo = (bool)xml.Element(XmlIncludedByo);
                IncludeMhUnacc = (bool)xml.Element(XmlIncludedMhUnacc);
                IncludeScreeners = (bool)xml.Element(XmlIncludedScreeners);
                IncludeTournament = (bool)xml.Element(XmlIncludedTournament);
                ByoPartiallyMissingLevs = (EAcbcReportMissingCode.Enum)(int)xml.Element(XmlByoPartiallyMissingLevs);
                ByoEntirelyMissingAtts = (EAcbcReportMissingCode.Enum)(int)xml.Element(XmlByoEntirelyMissingAtts);
                MhUnaccPartiallyMissingLevs = (EAcbcReportMissingCode.Enum)(int)xml.Element(XmlMhUnaccPartiallyMissingLevs);
                MhUnaccEntirelyMissingAtts = (EAcbcReportMissingCode.Enum)(int)xml.Element(XmlMhUnaccEntirelyMissingAtts);
                TournamentPartiallyMissingLevs = (EAcbcReportMissingCode.Enum)(int)xml.Element(XmlTournamentPartiallyMissingLevs);
                TournamentEntirelyMissingAtts = (EAcbcReportMissingCode.Enum)(int)xml.Element(XmlTournamentEntirelyMissingAtts);
            }
        }

        /// <summary>
        /// Returns a new collection on each call with ten rows in a fixed order: the four include
        /// flags shown as "Yes" or "No", then the six missing-code settings shown through
        /// ToDescription.
        /// </summary>
        public ObservableCollection<BasicSettingViewModel> GetAnalysisSettingsSummary()
        {
            return new ObservableCollection<BasicSettingViewModel>()
            {
                new BasicSettingViewModel
                {
                    // Each label is a literal string, so these rows have to be updated by hand
                    // when a setting is added or renamed.
                    Label = "Include BYO",
                    Value = IncludeByo ? "Yes" : "No"
                },
                new BasicSettingViewModel
                {
                    Label = "Include Must Haves and Unacceptables",
                    Value = IncludeMhUnacc ? "Yes" : "No"
                },
                new BasicSettingViewModel
                {
                    Label = "Include Screeners",
                    Value = IncludeScreeners ? "Yes" : "No"
                },
                new BasicSettingViewModel
                {
                    Label = "Include Tournament",
                    Value = IncludeTournament ? "Yes" : "No"
                },
               new BasicSettingViewModel
                {
                    Label = "BYO partially missing levels behavior",
                    Value = ByoPartiallyMissingLevs.ToDescription()
                },
               new BasicSettingViewModel
                {
                    Label = "BYO entirely missing attributes behavior",
                    Value = ByoEntirelyMissingAtts.ToDescription()
                },
               new BasicSettingViewModel
                {
                    Label = "Must Haves and Unacceptables partially missing levels behavior",
                    Value = MhUnaccPartiallyMissingLevs.ToDescription()
                },
               new BasicSettingViewModel
                {
                    Label = "Must Haves and Unacceptables entirely missing attributes behavior",
                    Value = MhUnaccEntirelyMissingAtts.ToDescription()
                },
               new BasicSettingViewModel
                {
                    Label = "Tournament partially missing levels behavior",
                    Value = TournamentPartiallyMissingLevs.ToDescription()
                },
               new BasicSettingViewModel
                {
                    Label = "Tournament entirely missing attributes behavior",
                    Value = TournamentEntirelyMissingAtts.ToDescription()
                }

            };
        }

        /// <summary>
        /// Two settings are equal when all ten scalar values match and each collection holds equal
        /// elements in the same order, as SequenceEqual checks with each element type's default
        /// equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Anything that is not a CAcbcCountsReportSettings compares as unequal.
            if (!(obj is CAcbcCountsReportSettings oOther)) return false;

            return IncludeByo == oOther.IncludeByo &&
                   IncludeMhUnacc == oOther.IncludeMhUnacc &&
                   IncludeScreeners == oOther.IncludeScreeners &&
                   IncludeTournament == oOther.IncludeTournament &&
                   ByoPartiallyMissingLevs == oOther.ByoPartiallyMissingLevs &&
                   ByoEntirelyMissingAtts == oOther.ByoEntirelyMissingAtts &&
                   MhUnaccPartiallyMissingLevs == oOther.MhUnaccPartiallyMissingLevs &&
                   MhUnaccEntirelyMissingAtts == oOther.MhUnaccEntirelyMissingAtts &&
                   TournamentPartiallyMissingLevs == oOther.TournamentPartiallyMissingLevs &&
                   TournamentEntirelyMissingAtts == oOther.TournamentEntirelyMissingAtts &&
                   FileWriteReportOptions.SequenceEqual(oOther.FileWriteReportOptions) &&
                   FileWriteUtilityOptions.SequenceEqual(oOther.FileWriteUtilityOptions) && 
                   FileWriteMiscOptions.SequenceEqual(oOther.FileWriteMiscOptions);
        }
        
        /// <summary>
        /// Multiplies 71 by the hash of each scalar and by the count of each collection; using
        /// counts instead of elements keeps the result consistent with Equals, because equal
        /// sequences always have equal counts.
        /// </summary>
        public override int GetHashCode()
        {
            return 71 *
                   IncludeByo.GetHashCode() *
                   IncludeMhUnacc.GetHashCode() *
                   IncludeScreeners.GetHashCode() *
                   IncludeTournament.GetHashCode() *
                   ByoPartiallyMissingLevs.GetHashCode() *
                   ByoEntirelyMissingAtts.GetHashCode() *
                   MhUnaccPartiallyMissingLevs.GetHashCode() *
                   MhUnaccEntirelyMissingAtts.GetHashCode() *
                   TournamentPartiallyMissingLevs.GetHashCode() *
                   TournamentEntirelyMissingAtts.GetHashCode() *
                   FileWriteReportOptions.Count.GetHashCode() *
                   FileWriteUtilityOptions.Count.GetHashCode() *
                   FileWriteMiscOptions.Count.GetHashCode();
            
        }
    }
}
