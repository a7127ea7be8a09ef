/*
 * Holds ACA analysis settings read from and written to a binary stream, and is the class the
 * binder maps CAcaExerciseAna to. The deserialization constructor reads each value by name and
 * treats a stream without a "version" entry as version 1. It reads the three file-option lists
 * only from version 2 onward. GetObjectData always writes version 2 plus every value, so its own
 * output takes the newer path on reading.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BRASATEC.LighthouseStudio.BinaryFormatter
{
    /// <summary>
    /// Entry keys come from nameof, so renaming a property changes its key and streams written
    /// under the old name no longer supply it.
    /// </summary>
    [Serializable]
    public class AcaAnalysisSettingsBinaryFormatter : ISerializable
    {
        // ReSharper disable once InconsistentNaming
        private const int CurrentVersion = 2;

        public bool CalibrateUtilities { get; set; }
        public int ExerciseId { get; set; }
        public ERespondentNumberingBinaryFormatter.Enum RespNumbering { get; set; }
        public string RespNumVar { get; set; }
        public bool ShowAdvanced { get; set; }
        public bool UseImpsAsConstraints { get; set; }
        public AcaHbSettingsBinaryFormatter AcaHbSettings { get; set; } = new();

        public List<string> RespFilter { get; set; } = new();
        /// <summary>
        /// These three lists stay empty after reading a version 1 stream, because only the version
        /// 2 branch in the constructor replaces them.
        /// </summary>
        public List<ReportFileOptionsBinaryFormatter> SelectedOlsFileWriteReportOptions { get; set; } = new();
        public List<UtilityFileOptionsBinaryFormatter> SelectedOlsFileWriteUtilityOptions { get; set; } = new();
        public List<MiscFileOptionsBinaryFormatter> SelectedOlsFileWriteMiscOptions { get; set; } = new();

        public AcaAnalysisSettingsBinaryFormatter()
        {
        }

        public AcaAnalysisSettingsBinaryFormatter(SerializationInfo info, StreamingContext context) : this()
        {
            int version;

            // GetInt32 throws when the entry is absent, and the catch then falls back to version
            // 1.
            try
            {
                version = info.GetInt32("version");
            }
            catch
            {
                version = 1;
            }

            CalibrateUtilities = info.GetBoolean(nameof(CalibrateUtilities));
            ShowAdvanced = info.GetBoolean(nameof(ShowAdvanced));
            UseImpsAsConstraints = info.GetBoolean(nameof(UseImpsAsConstraints));
            RespFilter = (List<string>)info.GetValue(nameof(RespFilter), typeof(List<string>));
            RespNumbering = (ERespondentNumberingBinaryFormatter.Enum)info.GetValue(nameof(RespNumbering), typeof(ERespondentNumberingBinaryFormatter.Enum));
            ExerciseId = info.GetInt32(nameof(ExerciseId));
            AcaHbSettings = (AcaHbSettingsBinaryFormatter)info.GetValue(nameof(AcaHbSettings), typeof(AcaHbSettingsBinaryFormatter));
            RespNumVar = info.GetString(nameof(RespNumVar));

            // Reads the file-option entries that SerializeFileOptions adds in GetObjectData, so
            // the two calls must stay paired.
            if (version > 1)
            {
                var (rList, uList, mList) = info.DeserializeFileOptions();

                SelectedOlsFileWriteReportOptions = rList;
                SelectedOlsFileWriteUtilityOptions = uList;
                SelectedOlsFileWriteMiscOptions = mList;
            }
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Always stamps CurrentVersion, so raising it needs a matching branch in the
            // constructor for any entries added after this point.
            info.AddValue("version", CurrentVersion);
            info.AddValue(nameof(CalibrateUtilities), CalibrateUtilities);
            info.AddValue(nameof(ShowAdvanced), ShowAdvanced);
            info.AddValue(nameof(UseImpsAsConstraints), UseImpsAsConstraints);
            info.AddValue(nameof(RespFilter), RespFilter);
            info.AddValue(nameof(RespNumbering), RespNumbering);
            info.AddValue(nameof(ExerciseId), ExerciseId);
            info.AddValue(nameof(AcaHbSettings), AcaHbSettings);
            info.AddValue(nameof(RespNumVar), RespNumVar);
            info.SerializeFileOptions(SelectedOlsFileWriteReportOptions, SelectedOlsFileWriteUtilityOptions, SelectedOlsFileWriteMiscOptions);
        }
    }
}
