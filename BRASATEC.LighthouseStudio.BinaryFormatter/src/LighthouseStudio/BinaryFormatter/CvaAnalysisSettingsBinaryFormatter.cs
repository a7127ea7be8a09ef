/*
 * Carries CVA analysis settings through .NET runtime serialization, using a versioned layout in
 * which every entry is found by name. GetObjectData writes a "version" entry of 2 and one entry
 * per property, and the serialization constructor reads the same names back. Data with no
 * "version" entry is treated as version 1. The six file-option lists are stored as int arrays
 * through FileOptionsExtensions and are read only for version 2 or later, so older data leaves
 * them as the empty lists from their initializers. The nested CvaHbSettings entry goes through
 * CvaHbSettingsBinaryFormatter's own versioned read and write.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BRASATEC.LighthouseStudio.BinaryFormatter
{
    [Serializable]
    public class CvaAnalysisSettingsBinaryFormatter : ISerializable
    {
        /// <summary>
        /// Every save writes this as "version". The reader reads the file-option entries only when
        /// version &gt; 1, so a new version number needs its own branch in the serialization
        /// constructor.
        /// </summary>
        private const int CurrentVersion = 2;

        public bool ConstraintsFromStudy { get; set; }

        public int ExerciseId { get; set; }

        public ERespondentNumberingBinaryFormatter.Enum RespNumbering { get; set; }

        public EResponseCodingBinaryFormatter.Enum ResponseCoding { get; set; }

        public string RespNumVar { get; set; }

        public EScaleDirectionBinaryFormatter.Enum ScaleDirection { get; set; }

        public double ScaleMin { get; set; }

        public double ScaleMax { get; set; }

        public bool ShowAdvanced { get; set; }

        public bool ShowRespDiagnostics { get; set; }

        public bool UseConstraintsHb { get; set; }

        /// <summary>
        /// Constraints and CvaHbSettings start as fresh instances for default construction. During
        /// deserialization both are replaced by the stored entries.
        /// </summary>
        public TupleArrayBinaryFormatter Constraints { get; set; } = new TupleArrayBinaryFormatter();

        public CvaHbSettingsBinaryFormatter CvaHbSettings { get; set; } = new CvaHbSettingsBinaryFormatter();

        public List<string> RespFilter { get; set; } = new List<string>();

        public List<int> TasksNotIncluded { get; set; } = new List<int>();

        /// <summary>
        /// These six lists start empty. They stay empty when version 1 data is loaded, because that
        /// data holds no file-option entries.
        /// </summary>
        public List<ReportFileOptionsBinaryFormatter> SelectedMonoRegFileWriteReportOptions { get; set; } = new List<ReportFileOptionsBinaryFormatter>();

        public List<UtilityFileOptionsBinaryFormatter> SelectedMonoRegFileWriteUtilityOptions { get; set; } = new List<UtilityFileOptionsBinaryFormatter>();

        public List<MiscFileOptionsBinaryFormatter> SelectedMonoRegFileWriteMiscOptions { get; set; } = new List<MiscFileOptionsBinaryFormatter>();

        public List<ReportFileOptionsBinaryFormatter> SelectedOlsFileWriteReportOptions { get; set; } = new List<ReportFileOptionsBinaryFormatter>();

        public List<UtilityFileOptionsBinaryFormatter> SelectedOlsFileWriteUtilityOptions { get; set; } = new List<UtilityFileOptionsBinaryFormatter>();

        public List<MiscFileOptionsBinaryFormatter> SelectedOlsFileWriteMiscOptions { get; set; } = new List<MiscFileOptionsBinaryFormatter>();

        public CvaAnalysisSettingsBinaryFormatter()
        {
            // Default constructor
        }

        /// <summary>
        /// Entry names must match GetObjectData exactly. Values are looked up by name, so the
        /// reading order need not follow the writing order. Each Get call outside the version
        /// branch throws if its entry is absent, so only the file-option entries may be missing.
        /// </summary>
        public CvaAnalysisSettingsBinaryFormatter(SerializationInfo info, StreamingContext context) : this()
        {
            int version;
            // Data saved without a "version" entry makes this lookup throw, and the bare catch
            // maps that to version 1. Any other exception from the lookup is also treated as
            // version 1.
            try
            {
                version = info.GetInt32("version");
            }
            catch
            {
                version = 1;
            }

            ConstraintsFromStudy = info.GetBoolean("ConstraintsFromStudy");
            UseConstraintsHb = info.GetBoolean("UseConstraintsHb");
            Constraints = (TupleArrayBinaryFormatter)info.GetValue("Constraints", typeof(TupleArrayBinaryFormatter));
            ShowAdvanced = info.GetBoolean("ShowAdvanced");
            ShowRespDiagnostics = info.GetBoolean("ShowRespDiagnostics");
            ScaleMin = info.GetDouble("ScaleMin");
            ScaleMax = info.GetDouble("ScaleMax");
            RespFilter = (List<string>)info.GetValue("RespFilter", typeof(List<string>));
            RespNumbering = (ERespondentNumberingBinaryFormatter.Enum)info.GetValue("RespNumbering", typeof(ERespondentNumberingBinaryFormatter.Enum));
            ResponseCoding = (EResponseCodingBinaryFormatter.Enum)info.GetValue("ResponseCoding", typeof(EResponseCodingBinaryFormatter.Enum));
            ScaleDirection = (EScaleDirectionBinaryFormatter.Enum)info.GetValue("ScaleDirection", typeof(EScaleDirectionBinaryFormatter.Enum));
            // The stored key is "m_lExerciseId", not the property name. GetObjectData writes the
            // same key, so renaming it on either side stops existing data from loading.
            ExerciseId = info.GetInt32("m_lExerciseId");
            CvaHbSettings = (CvaHbSettingsBinaryFormatter)info.GetValue("CvaHbSettings", typeof(CvaHbSettingsBinaryFormatter));
            RespNumVar = info.GetString("RespNumVar");
            TasksNotIncluded = (List<int>)info.GetValue("TasksNotIncluded", typeof(List<int>));

            // For version 2 data, each triple is read as three int arrays and cast back to the
            // option enums. For version 1 data this block is skipped and the lists stay empty.
            if (version > 1)
            {
                (SelectedMonoRegFileWriteReportOptions,
                    SelectedMonoRegFileWriteUtilityOptions,
                    SelectedMonoRegFileWriteMiscOptions) =
                    info.DeserializeFileOptions("SelectedMonoRegFileWriteReportOptions", "SelectedMonoRegFileWriteUtilityOptions", "SelectedMonoRegFileWriteMiscOptions");

                (SelectedOlsFileWriteReportOptions,
                    SelectedOlsFileWriteUtilityOptions,
                    SelectedOlsFileWriteMiscOptions) =
                    info.DeserializeFileOptions("SelectedOlsFileWriteReportOptions", "SelectedOlsFileWriteUtilityOptions", "SelectedOlsFileWriteMiscOptions");
            }
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // This always writes CurrentVersion, so anything saved here is read back through the
            // version > 1 branch.
            info.AddValue("version", CurrentVersion);

            info.AddValue("ConstraintsFromStudy", ConstraintsFromStudy);
            info.AddValue("UseConstraintsHb", UseConstraintsHb);
            info.AddValue("Constraints", Constraints);
            info.AddValue("ShowAdvanced", ShowAdvanced);
            info.AddValue("ShowRespDiagnostics", ShowRespDiagnostics);
            info.AddValue("ScaleMin", ScaleMin);
            info.AddValue("ScaleMax", ScaleMax);
            info.AddValue("RespFilter", RespFilter);
            info.AddValue("RespNumbering", RespNumbering);
            info.AddValue("ResponseCoding", ResponseCoding);
            info.AddValue("ScaleDirection", ScaleDirection);
            info.AddValue("m_lExerciseId", ExerciseId);
            info.AddValue("CvaHbSettings", CvaHbSettings);
            info.AddValue("RespNumVar", RespNumVar);
            info.AddValue("TasksNotIncluded", TasksNotIncluded);

            // The lists must not be null, because SerializeFileOptions enumerates each one. Empty
            // lists are written as zero-length arrays.
            info.SerializeFileOptions(
                this.SelectedMonoRegFileWriteReportOptions,
                this.SelectedMonoRegFileWriteUtilityOptions,
                this.SelectedMonoRegFileWriteMiscOptions,
                "SelectedMonoRegFileWriteReportOptions", "SelectedMonoRegFileWriteUtilityOptions", "SelectedMonoRegFileWriteMiscOptions");

            info.SerializeFileOptions(
                this.SelectedOlsFileWriteReportOptions,
                this.SelectedOlsFileWriteUtilityOptions,
                this.SelectedOlsFileWriteMiscOptions,
                "SelectedOlsFileWriteReportOptions", "SelectedOlsFileWriteUtilityOptions", "SelectedOlsFileWriteMiscOptions");
        }
    }
}
