/*
 * Holds MaxDiff analysis settings and moves them through runtime serialization with ISerializable,
 * one named SerializationInfo entry per property plus a version number. GetObjectData always
 * writes version 3 and every entry. The deserialization constructor reads the version, using 0
 * when it cannot be read, and passes it to CurrentVersionDeserialize. That method reads the
 * entries common to every version, then those gated by version. Nested settings are stored as
 * values, except LogitSettings, kept as a string through XmlSerializer<T>, and the six file-option
 * lists, handled in two groups of three by the SerializeFileOptions and DeserializeFileOptions
 * extensions.
 */
#nullable enable
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using BRASATEC.Data.XmlSerializers.Core;


namespace BRASATEC.LighthouseStudio.BinaryFormatter
{

    [Serializable]
    public class MaxDiffAnalysisSettingsBinaryFormatter : ISerializable
    {
        /// <summary>
        /// Raise this when a new entry is added and gate that entry's read with a version check, so
        /// older streams without it still load.
        /// </summary>
        private const int CurrentVersion = 3;

        public int ExerciseId { get; set; } = 0;

        public EMaxDiffResponsesBinaryFormatter.Enum ResponsesToInclude { get; set; }
                                                = EMaxDiffResponsesBinaryFormatter.Enum.BEST_AND_WORST;
        public List<string> RespFilter { get; set; } = [];

        public ERespondentNumberingBinaryFormatter.Enum RespNumbering { get; set; }
                                                    = ERespondentNumberingBinaryFormatter.Enum.SEQUENTIAL;
        public string RespNumVar { get; set; }

        public List<int> SetsNotIncluded { get; set; } = [];

        public bool ShowAdvanced { get; set; }

        public MaxDiffScoresSettingsBinaryFormatter ScoresSettings { get; set; } = new MaxDiffScoresSettingsBinaryFormatter();

        public HbSettingsBinaryFormatter HBSettings { get; set; } = new HbSettingsBinaryFormatter();

        public LogitProjectSettingsBinaryFormatter LogitSettings { get; set; } = new LogitProjectSettingsBinaryFormatter();

        public LatentClassSettingsBinaryFormatter LatentClassSettings { get; set; } = new LatentClassSettingsBinaryFormatter();


        public List<string> DirectLogic { get; set; } = [];

        public bool UseIndirectInAnalysis { get; set; } = false;
        public bool UseDirectLogicInAnalysis { get; set; } = false;

        public string WeightField { get; set; }

        public bool ShowCovarianceMatrix { get; set; }

        public bool RecreateOnTheFly { get; set; }

        /// <summary>
        /// Stays this fresh instance when a stream older than version 3 is read.
        /// </summary>
        public MaxDiffMissingItemSettingsBinaryFormatter MissingItemSettings { get; set; } = new MaxDiffMissingItemSettingsBinaryFormatter();

        /// <summary>
        /// These six lists stay empty when a stream of version 0 or 1 is read.
        /// </summary>
        public List<ReportFileOptionsBinaryFormatter> SelectedCountsReportFileOptions { get; set; } = [];
        public List<UtilityFileOptionsBinaryFormatter> SelectedCountsUtilityFileOptions { get; set; } = [];
        public List<MiscFileOptionsBinaryFormatter> SelectedCountsMiscFileOptions { get; set; } = [];

        public List<ReportFileOptionsBinaryFormatter> SelectedLogitFileWriteReportOptions { get; set; } = [];
        public List<UtilityFileOptionsBinaryFormatter> SelectedLogitFileWriteUtilityOptions { get; set; } = [];
        public List<MiscFileOptionsBinaryFormatter> SelectedLogitFileWriteMiscOptions { get; set; } = [];


        public MaxDiffAnalysisSettingsBinaryFormatter()
        {
        }

        /// <summary>
        /// Called when a stored object is read back; property initializers run first, so anything
        /// the stored version lacks keeps its default.
        /// </summary>
        public MaxDiffAnalysisSettingsBinaryFormatter(SerializationInfo info, StreamingContext context) : this()
        {

            int sourceVersion;

            try
            {
                // GetInt32 throws SerializationException when there is no version entry; the catch
                // maps that, and any other failure of this read, to version 0.
                sourceVersion = info.GetInt32("version");
            }
            catch
            {
                sourceVersion = 0;
            }

            CurrentVersionDeserialize(info, sourceVersion);
        }

        /// <summary>
        ///  deserialization steps to deal with old version of format
        /// </summary>
        /// <param name="info"></param>
        /// <param name="version"></param>
        private void CurrentVersionDeserialize(SerializationInfo info, int version)
        {

            // Entry names must match those in GetObjectData exactly, including names that differ
            // from the property names; GetValue and the Get methods throw when an entry is
            // missing.
            ExerciseId = info.GetInt32("m_lExerciseId");
            RespFilter = (List<string>)info.GetValue("RespFilter", typeof(List<string>))!;
            RespNumbering = (ERespondentNumberingBinaryFormatter.Enum)info.GetValue("RespNumbering", typeof(ERespondentNumberingBinaryFormatter.Enum))!;
            RespNumVar = info.GetString("RespNumVar");
            ShowAdvanced = info.GetBoolean("ShowAdvanced");
            ResponsesToInclude = (EMaxDiffResponsesBinaryFormatter.Enum)info.GetValue("m_enumResponsesToInclude", typeof(EMaxDiffResponsesBinaryFormatter.Enum))!;
            SetsNotIncluded = (List<int>)info.GetValue("m_oSetsNotIncluded", typeof(List<int>))!;
            ScoresSettings = (MaxDiffScoresSettingsBinaryFormatter)info.GetValue("ScoresSettings", typeof(MaxDiffScoresSettingsBinaryFormatter))!;
            HBSettings = (HbSettingsBinaryFormatter)info.GetValue("HBSettings", typeof(HbSettingsBinaryFormatter))!;
            // Read as a string and rebuilt with ReadFromString, matching the WriteToString call in
            // GetObjectData.
            LogitSettings = XmlSerializer<LogitProjectSettingsBinaryFormatter>.ReadFromString(info.GetString("LogitSettings"));
            LatentClassSettings = (LatentClassSettingsBinaryFormatter)info.GetValue("LatentClassSettings", typeof(LatentClassSettingsBinaryFormatter))!;
            UseDirectLogicInAnalysis = info.GetBoolean("UseDirectLogicInAnalysis");
            UseIndirectInAnalysis = info.GetBoolean("UseIndirectInAnalysis");
            DirectLogic = (List<string>)info.GetValue("DirectLogic", typeof(List<string>))!;
            WeightField = info.GetString("WeightField");
            ShowCovarianceMatrix = info.GetBoolean("ShowCovarianceMatrix");
            // Version 0 streams have no RecreateOnTheFly entry, so it is false for them and read
            // for every later version.
            RecreateOnTheFly = version == 0 ? false : info.GetBoolean("RecreateOnTheFly");

            // Only versions 2 and up carry the file-option entries; each call returns the lists
            // for its three entry names as one tuple.
            if (version > 1)
            {
                //for backward compatibility
                (SelectedLogitFileWriteReportOptions, SelectedLogitFileWriteUtilityOptions, SelectedLogitFileWriteMiscOptions)
                    = info.DeserializeFileOptions("SelectedLogitFileWriteReportOptions", "SelectedLogitFileWriteUtilityOptions", "SelectedLogitFileWriteMiscOptions");
                (SelectedCountsReportFileOptions, SelectedCountsUtilityFileOptions, SelectedCountsMiscFileOptions)
                    = info.DeserializeFileOptions("SelectedCountsReportFileOptions", "SelectedCountsUtilityFileOptions", "SelectedCountsMiscFileOptions");
            }

            // Nothing checks for versions above CurrentVersion, so such a stream is read like
            // version 3. Example: a version 2 stream reads RecreateOnTheFly and the file options
            // but keeps a default MissingItemSettings.
            if (version >= 3)
            {
                MissingItemSettings = (MaxDiffMissingItemSettingsBinaryFormatter)info.GetValue("MissingItemSettings", typeof(MaxDiffMissingItemSettingsBinaryFormatter))!;
            }
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {

            // Always CurrentVersion, so a stream written here satisfies every version check on the
            // read side.
            info.AddValue("version", CurrentVersion);

            info.AddValue("m_lExerciseId", ExerciseId);
            info.AddValue("RespFilter", RespFilter);
            info.AddValue("RespNumbering", RespNumbering);
            info.AddValue("RespNumVar", RespNumVar);
            info.AddValue("ShowAdvanced", ShowAdvanced);
            info.AddValue("m_enumResponsesToInclude", ResponsesToInclude);
            info.AddValue("m_oSetsNotIncluded", SetsNotIncluded);
            info.AddValue("ScoresSettings", ScoresSettings);
            info.AddValue("HBSettings", HBSettings);
            info.AddValue("LogitSettings", XmlSerializer<LogitProjectSettingsBinaryFormatter>.WriteToString(LogitSettings));
            info.AddValue("LatentClassSettings", LatentClassSettings);
            info.AddValue("UseDirectLogicInAnalysis", UseDirectLogicInAnalysis);
            info.AddValue("UseIndirectInAnalysis", UseIndirectInAnalysis);
            info.AddValue("DirectLogic", DirectLogic);
            info.AddValue("WeightField", WeightField);
            info.AddValue("ShowCovarianceMatrix", ShowCovarianceMatrix);
            info.AddValue("RecreateOnTheFly", RecreateOnTheFly);

            //for backward compatibility
            info.SerializeFileOptions(SelectedLogitFileWriteReportOptions, SelectedLogitFileWriteUtilityOptions, SelectedLogitFileWriteMiscOptions,
                "SelectedLogitFileWriteReportOptions", "SelectedLogitFileWriteUtilityOptions", "SelectedLogitFileWriteMiscOptions");
            // Each group must pass the same three entry names that DeserializeFileOptions receives
            // when reading.
            info.SerializeFileOptions(SelectedCountsReportFileOptions, SelectedCountsUtilityFileOptions, SelectedCountsMiscFileOptions,
                "SelectedCountsReportFileOptions", "SelectedCountsUtilityFileOptions", "SelectedCountsMiscFileOptions");

            // Written every time, though the reader looks for it only when the stored version is 3
            // or higher.
            info.AddValue("MissingItemSettings", MissingItemSettings);
        }
    }
}
