using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BRASATEC.LighthouseStudio.BinaryFormatter
{
    /// <summary>
    /// AnalysisSettings
    /// </summary>    
    [Serializable()]
    public class AcbcAnalysisSettingsBinaryFormatter : ISerializable
    {
        /// <summary>
        /// Same versioning rule as the other settings classes. Version 2 added the three
        /// ISTSelected file-option lists.
        /// </summary>
        private const int CurrentVersion = 2;

        public AcbcAnalysisSettingsBinaryFormatter()
        {
        }

        /// <summary>
        /// Also restores nested settings objects by name. Each one runs its own deserialization
        /// constructor and does its own version check.
        /// </summary>
        public AcbcAnalysisSettingsBinaryFormatter(SerializationInfo info, StreamingContext context) : this()
        {
            int version;

            // A missing "version" entry makes GetInt32 throw. The catch maps that case to version
            // 1, the format with no file-option lists.
            try
            {
                version = info.GetInt32("version");
            }
            catch
            {
                version = 1;
            }

            // The entry name "m_lExerciseId" differs from the property name. Renaming it on either
            // side breaks loading of files that are already saved.
            ExerciseId = info.GetInt32("m_lExerciseId");
            IncludeByo = info.GetBoolean("IncludeByo");
            IncludeScreener = info.GetBoolean("IncludeScreener");
            IncludeTournament = info.GetBoolean("IncludeTournament");
            SummedPriceRescale = info.GetDouble("SummedPriceRescale");
            RespFilter = (List<string>)info.GetValue("RespFilter", typeof(List<string>));
            RespNumbering = (ERespondentNumberingBinaryFormatter.Enum)info.GetValue("RespNumbering", typeof(ERespondentNumberingBinaryFormatter.Enum));
            // Each nested object is stored as its own object in the stream. Its file options are
            // handled inside it, not here.
            AcbcCountsReportSettings = (AcbcCountsReportSettingsBinaryFormatter)info.GetValue("AcbcCountsReportSettings", typeof(AcbcCountsReportSettingsBinaryFormatter));
            ByoExcludedAtts = (List<int>)info.GetValue("ByoExcludedAtts", typeof(List<int>));
            AcbcHbSettings = (AcbcHbSettingsBinaryFormatter)info.GetValue("AcbcHbSettings", typeof(AcbcHbSettingsBinaryFormatter));
            AcbcMonoRegSettings = (AcbcMonoRegSettingsBinaryFormatter)info.GetValue("AcbcMonoRegSettings", typeof(AcbcMonoRegSettingsBinaryFormatter));
            AcbcNoneThresholdSettings = (AcbcNoneThresholdSettingsBinaryFormatter)info.GetValue("AcbcNoneThresholdSettings", typeof(AcbcNoneThresholdSettingsBinaryFormatter));
            AttListAnaManager = (AnalysisAttributeListManagerBinaryFormatter)info.GetValue("AttListAnaManager", typeof(AnalysisAttributeListManagerBinaryFormatter));
            // String entries can come back null if null was saved. The property initializers give
            // no default for these strings.
            RespNumVar = info.GetString("RespNumVar");
            ConfidenceInterval = info.GetDouble("ConfidenceInterval");
            HbuFile = info.GetString("HbuFile");

            // Custom entry names are passed so these lists get keys of their own. The same three
            // names must be passed on both the save and the load side.
            if (version > 1)
            {
                (ISTSelectedFileWriteReportOptions, ISTSelectedFileWriteUtilityOptions, ISTSelectedFileWriteMiscOptions) = FileOptionsExtensions.DeserializeFileOptions(info, "ISTSelectedFileWriteReportOptions", "ISTSelectedFileWriteUtilityOptions", "ISTSelectedFileWriteMiscOptions");
            }
        }

        /// <summary>
        /// Gets or sets the exercise id.
        /// </summary>
        /// <value>
        /// The exercise id.
        /// </value>
        public int ExerciseId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [include byo].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [include byo]; otherwise, <c>false</c>.
        /// </value>
        public bool IncludeByo { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [include screener].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [include screener]; otherwise, <c>false</c>.
        /// </value>
        public bool IncludeScreener { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [include tournament].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [include tournament]; otherwise, <c>false</c>.
        /// </value>
        public bool IncludeTournament { get; set; }

        /// <summary>
        /// Gets or sets the summed price rescale.
        /// </summary>
        /// <value>
        /// The summed price rescale.
        /// </value>
        public double SummedPriceRescale { get; set; }

        /// <summary>
        /// Gets or sets the resp filter.
        /// </summary>
        /// <value>
        /// The resp filter.
        /// </value>
        public List<string> RespFilter { get; set; } = new List<string>();

        /// <summary>
        /// Gets or sets the resp numbering.
        /// </summary>
        /// <value>
        /// The resp numbering.
        /// </value>
        public ERespondentNumberingBinaryFormatter.Enum RespNumbering { get; set; }

        /// <summary>
        /// Gets or sets the report settings.
        /// </summary>
        /// <value>
        /// The report settings.
        /// </value>
        public AcbcCountsReportSettingsBinaryFormatter AcbcCountsReportSettings { get; set; } = new AcbcCountsReportSettingsBinaryFormatter();

        /// <summary>
        /// Gets or sets the report file writing settings.
        /// </summary>
        /// <value>
        /// The report settings.
        /// </value>
        public List<ReportFileOptionsBinaryFormatter> ISTSelectedFileWriteReportOptions { get; set; } = new List<ReportFileOptionsBinaryFormatter>();

        /// <summary>
        /// Gets or sets the utility file writing settings.
        /// </summary>
        /// <value>
        /// The utility settings.
        /// </value>
        public List<UtilityFileOptionsBinaryFormatter> ISTSelectedFileWriteUtilityOptions { get; set; } = new List<UtilityFileOptionsBinaryFormatter>();

        /// <summary>
        /// Gets or sets the misc file writing settings.
        /// </summary>
        /// <value>
        /// The misc settings.
        /// </value>
        public List<MiscFileOptionsBinaryFormatter> ISTSelectedFileWriteMiscOptions { get; set; } = new List<MiscFileOptionsBinaryFormatter>();
        /// <summary>
        /// Gets or sets the byo excluded atts.
        /// </summary>
        /// <value>
        /// The byo excluded atts.
        /// </value>
        public List<int> ByoExcludedAtts { get; set; } = new List<int>();

        /// <summary>
        /// Gets or sets the acbc hb settings.
        /// </summary>
        /// <value>
        /// The acbc_hb settings.
        /// </value>
        public AcbcHbSettingsBinaryFormatter AcbcHbSettings { get; set; } = new AcbcHbSettingsBinaryFormatter();

        /// <summary>
        /// Gets or sets the acbc mono reg settings.
        /// </summary>
        /// <value>
        /// The acbc mono reg settings.
        /// </value>
        public AcbcMonoRegSettingsBinaryFormatter AcbcMonoRegSettings { get; set; } = new AcbcMonoRegSettingsBinaryFormatter();

        /// <summary>
        /// Gets or sets the acbc none threshold settings.
        /// </summary>
        /// <value>
        /// The acbc none threshold settings.
        /// </value>
        public AcbcNoneThresholdSettingsBinaryFormatter AcbcNoneThresholdSettings { get; set; } = new AcbcNoneThresholdSettingsBinaryFormatter();

        /// <summary>
        /// Gets or sets the att list ana manager.
        /// </summary>
        /// <value>
        /// The att list ana manager.
        /// </value>
        public AnalysisAttributeListManagerBinaryFormatter AttListAnaManager { get; set; } = new AnalysisAttributeListManagerBinaryFormatter();

        /// <summary>
        /// Gets or sets the resp num var.
        /// </summary>
        /// <value>
        /// The resp num var.
        /// </value>
        public string RespNumVar { get; set; }

        /// <summary>
        /// Gets or sets the confidence interval.
        /// </summary>
        /// <value>
        /// The confidence interval.
        /// </value>
        public double ConfidenceInterval { get; set; }

        /// <summary>
        /// Gets or sets the HBU file.
        /// </summary>
        /// <value>
        /// The HBU file.
        /// </value>
        public string HbuFile { get; set; }

        /// <summary>
        /// Must add every name the constructor reads, including "m_lExerciseId", or saved files
        /// will fail to load.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("version", CurrentVersion);

            info.AddValue("m_lExerciseId", ExerciseId);
            info.AddValue("IncludeByo", IncludeByo);
            info.AddValue("IncludeScreener", IncludeScreener);
            info.AddValue("IncludeTournament", IncludeTournament);
            info.AddValue("SummedPriceRescale", SummedPriceRescale);
            info.AddValue("RespFilter", RespFilter);
            info.AddValue("RespNumbering", RespNumbering);
            info.AddValue("AcbcCountsReportSettings", AcbcCountsReportSettings);
            info.AddValue("ByoExcludedAtts", ByoExcludedAtts);
            info.AddValue("AcbcHbSettings", AcbcHbSettings);
            info.AddValue("AcbcMonoRegSettings", AcbcMonoRegSettings);
            info.AddValue("AcbcNoneThresholdSettings", AcbcNoneThresholdSettings);
            info.AddValue("AttListAnaManager", AttListAnaManager);
            info.AddValue("RespNumVar", RespNumVar);
            info.AddValue("ConfidenceInterval", ConfidenceInterval);
            info.AddValue("HbuFile", HbuFile);

            // The three names here must stay identical to the ones given to DeserializeFileOptions
            // in the constructor.
            FileOptionsExtensions.SerializeFileOptions(info, ISTSelectedFileWriteReportOptions, ISTSelectedFileWriteUtilityOptions, ISTSelectedFileWriteMiscOptions, "ISTSelectedFileWriteReportOptions", "ISTSelectedFileWriteUtilityOptions", "ISTSelectedFileWriteMiscOptions");
        }
    }
}
