using BRASATEC.LighthouseStudio.Extensions;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BRASATEC.LighthouseStudio.BinaryFormatter
{
    /// <summary>
    /// Counts are available for 3 groups:
    ///  (1) Byo   (2) Must-Have/Unacceptable   (3) Tournament Holdout-- and 2 choices are available for missing data for both Byo and Tournament groups:    
    ///     (a) just display the counts with the missing levels and xcode the entirely-missing attributes with "9999"
    ///     (b) just display the counts with the missing levels and also not show attributes that have ALL levels missing     
    /// </summary>
    [Serializable()]
    public class AcbcCountsReportSettingsBinaryFormatter : ISerializable
    {
        /// <summary>
        /// Same versioning rule as the other settings classes. Version 2 added the file-option
        /// lists.
        /// </summary>
        private const int CurrentVersion = 2;

        public AcbcCountsReportSettingsBinaryFormatter()
        {
        }

        /// <summary>
        /// Reads the include flags and six missing-data codes. There is one pair of codes,
        /// partially missing levels and entirely missing attributes, for each of the Byo,
        /// Must-Have/Unacceptable and Tournament groups.
        /// </summary>
        public AcbcCountsReportSettingsBinaryFormatter(SerializationInfo info, StreamingContext context) : this()
        {
            int version;

            // A missing "version" entry makes GetInt32 throw. The catch then takes the stream as
            // version 1.
            try
            {
                version = info.GetInt32("version");
            }
            catch
            {
                version = 1;
            }

            // Reads an entry named "IncludeScreeners" even though the groups listed in the summary
            // do not include screeners. The name must still match GetObjectData exactly.
            IncludeByo = info.GetBoolean("IncludeByo");
            IncludeMhUnacc = info.GetBoolean("IncludeMhUnacc");
            IncludeScreeners = info.GetBoolean("IncludeScreeners");
            IncludeTournament = info.GetBoolean("IncludeTournament");
            // Enum values are stored as their enum type and cast back here. Renaming or moving the
            // enum type can stop older files from loading.
            ByoPartiallyMissingLevs = (EAcbcReportMissingCodeBinaryFormatter.Enum)info.GetValue("ByoPartiallyMissingLevs", typeof(EAcbcReportMissingCodeBinaryFormatter.Enum));
            ByoEntirelyMissingAtts = (EAcbcReportMissingCodeBinaryFormatter.Enum)info.GetValue("ByoEntirelyMissingAtts", typeof(EAcbcReportMissingCodeBinaryFormatter.Enum));
            MhUnaccPartiallyMissingLevs = (EAcbcReportMissingCodeBinaryFormatter.Enum)info.GetValue("MhUnaccPartiallyMissingLevs", typeof(EAcbcReportMissingCodeBinaryFormatter.Enum));
            MhUnaccEntirelyMissingAtts = (EAcbcReportMissingCodeBinaryFormatter.Enum)info.GetValue("MhUnaccEntirelyMissingAtts", typeof(EAcbcReportMissingCodeBinaryFormatter.Enum));
            TournamentPartiallyMissingLevs = (EAcbcReportMissingCodeBinaryFormatter.Enum)info.GetValue("TournamentPartiallyMissingLevs", typeof(EAcbcReportMissingCodeBinaryFormatter.Enum));
            TournamentEntirelyMissingAtts = (EAcbcReportMissingCodeBinaryFormatter.Enum)info.GetValue("TournamentEntirelyMissingAtts", typeof(EAcbcReportMissingCodeBinaryFormatter.Enum));

            // Version 1 streams hold no file-option entries, so the lists keep their empty
            // defaults.
            if (version > 1)
            {
                (FileWriteReportOptions, FileWriteUtilityOptions, FileWriteMiscOptions) = FileOptionsExtensions.DeserializeFileOptions(info);
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether [include byo].
        /// </summary>
        /// <value>
        /// <c>true</c> if [include byo]; otherwise, <c>false</c>.
        /// </value>
        public bool IncludeByo { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [include mh unacc].
        /// </summary>
        /// <value>
        /// <c>true</c> if [include mh unacc]; otherwise, <c>false</c>.
        /// </value>
        public bool IncludeMhUnacc { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [include screeners].
        /// </summary>
        /// <value>
        /// <c>true</c> if [include screeners]; otherwise, <c>false</c>.
        /// </value>
        public bool IncludeScreeners { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [include tournament].
        /// </summary>
        /// <value>
        /// <c>true</c> if [include tournament]; otherwise, <c>false</c>.
        /// </value>
        public bool IncludeTournament { get; set; }

        /// <summary>
        /// Gets or sets the byo partially missing levs.
        /// </summary>
        /// <value>
        /// The byo partially missing levs.
        /// </value>
        public EAcbcReportMissingCodeBinaryFormatter.Enum ByoPartiallyMissingLevs { get; set; }

        /// <summary>
        /// Gets or sets the byo entirely missing atts.
        /// </summary>
        /// <value>
        /// The byo entirely missing atts.
        /// </value>
        public EAcbcReportMissingCodeBinaryFormatter.Enum ByoEntirelyMissingAtts { get; set; }

        /// <summary>
        /// Gets or sets the mh unacc partially missing levs.
        /// </summary>
        /// <value>
        /// The mh unacc partially missing levs.
        /// </value>
        public EAcbcReportMissingCodeBinaryFormatter.Enum MhUnaccPartiallyMissingLevs { get; set; }

        /// <summary>
        /// Gets or sets the mh unacc entirely missing atts.
        /// </summary>
        /// <value>
        /// The mh unacc entirely missing atts.
        /// </value>
        public EAcbcReportMissingCodeBinaryFormatter.Enum MhUnaccEntirelyMissingAtts { get; set; }
        /// <summary>
        /// Gets or sets the tournament partially missing levs.
        /// </summary>
        /// <value>
        /// The tournament partially missing levs.
        /// </value>
        public EAcbcReportMissingCodeBinaryFormatter.Enum TournamentPartiallyMissingLevs { get; set; }
        /// <summary>
        /// Gets or sets the tournament entirely missing atts.
        /// </summary>
        /// <value>
        /// The tournament entirely missing atts.
        /// </value>
        public EAcbcReportMissingCodeBinaryFormatter.Enum TournamentEntirelyMissingAtts { get; set; }

        /// <summary>
        /// Gets or sets the report file writing settings.
        /// </summary>
        /// <value>
        /// The report settings.
        /// </value>
        public List<ReportFileOptionsBinaryFormatter> FileWriteReportOptions { get; set; } = new List<ReportFileOptionsBinaryFormatter>();

        /// <summary>
        /// Gets or sets the utility file writing settings.
        /// </summary>
        /// <value>
        /// The utility settings.
        /// </value>
        public List<UtilityFileOptionsBinaryFormatter> FileWriteUtilityOptions { get; set; } = new List<UtilityFileOptionsBinaryFormatter>();

        /// <summary>
        /// Gets or sets the misc file writing settings.
        /// </summary>
        /// <value>
        /// The misc settings.
        /// </value>
        public List<MiscFileOptionsBinaryFormatter> FileWriteMiscOptions { get; set; } = new List<MiscFileOptionsBinaryFormatter>();

        /// <summary>
        /// Every one of the six missing-code entries must be written. The constructor reads all six
        /// without checking the version.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("version", CurrentVersion);

            info.AddValue("IncludeByo", IncludeByo);
            info.AddValue("IncludeMhUnacc", IncludeMhUnacc);
            info.AddValue("IncludeScreeners", IncludeScreeners);
            info.AddValue("IncludeTournament", IncludeTournament);
            info.AddValue("ByoPartiallyMissingLevs", ByoPartiallyMissingLevs);
            info.AddValue("ByoEntirelyMissingAtts", ByoEntirelyMissingAtts);
            info.AddValue("MhUnaccPartiallyMissingLevs", MhUnaccPartiallyMissingLevs);
            info.AddValue("MhUnaccEntirelyMissingAtts", MhUnaccEntirelyMissingAtts);
            info.AddValue("TournamentPartiallyMissingLevs", TournamentPartiallyMissingLevs);
            info.AddValue("TournamentEntirelyMissingAtts", TournamentEntirelyMissingAtts);

            FileOptionsExtensions.SerializeFileOptions(info, FileWriteReportOptions, FileWriteUtilityOptions, FileWriteMiscOptions);
        }
    }
}
