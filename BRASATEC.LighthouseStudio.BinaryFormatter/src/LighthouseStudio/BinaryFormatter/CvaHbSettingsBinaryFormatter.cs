/*
 * Carries hierarchical Bayes settings for a CVA analysis through runtime serialization, either on
 * its own or as the CvaHbSettings entry of CvaAnalysisSettingsBinaryFormatter. Five numeric
 * settings are always written and read by name. The three file-option lists are written as int
 * arrays and read back only when the stored "version" is above 1. A missing "version" counts as 1.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BRASATEC.LighthouseStudio.BinaryFormatter
{
    [Serializable]
    public class CvaHbSettingsBinaryFormatter : ISerializable
    {
        private const int CurrentVersion = 2;

        public int NumBurnInIters { get; set; }

        public int NumDraws { get; set; }

        public int PriorDegreesOfFreedom { get; set; }

        public double PriorVariance { get; set; }

        public int RandomStartingSeed { get; set; }

        public List<ReportFileOptionsBinaryFormatter> SelectedFileWriteReportOptions { get; set; } = new List<ReportFileOptionsBinaryFormatter>();

        public List<UtilityFileOptionsBinaryFormatter> SelectedFileWriteUtilityOptions { get; set; } = new List<UtilityFileOptionsBinaryFormatter>();

        public List<MiscFileOptionsBinaryFormatter> SelectedFileWriteMiscOptions { get; set; } = new List<MiscFileOptionsBinaryFormatter>();

        public CvaHbSettingsBinaryFormatter()
        {
            // Default constructor
        }

        /// <summary>
        /// Version 1 data supplies only the five numeric entries, so the file-option lists keep
        /// their empty initializer values. Version 2 data also supplies the three arrays under the
        /// keys beginning "SelectedFileWrite".
        /// </summary>
        public CvaHbSettingsBinaryFormatter(SerializationInfo info, StreamingContext context) : this()
        {
            int version;
            // When "version" is absent, the lookup throws and the catch picks version 1. The catch
            // takes any exception, not only a missing entry.
            try
            {
                version = info.GetInt32("version");
            }
            catch
            {
                version = 1;
            }

            PriorVariance = info.GetDouble("PriorVariance");
            NumBurnInIters = info.GetInt32("NumBurnInIters");
            NumDraws = info.GetInt32("NumDraws");
            PriorDegreesOfFreedom = info.GetInt32("PriorDegreesOfFreedom");
            RandomStartingSeed = info.GetInt32("RandomStartingSeed");

            if (version > 1)
            {
                (SelectedFileWriteReportOptions,
                    SelectedFileWriteUtilityOptions,
                    SelectedFileWriteMiscOptions) =
                    info.DeserializeFileOptions("SelectedFileWriteReportOptions", "SelectedFileWriteUtilityOptions", "SelectedFileWriteMiscOptions");
            }
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Every save writes version 2, so the reader always expects the three file-option
            // arrays in data written here.
            info.AddValue("version", CurrentVersion);

            info.AddValue("PriorVariance", PriorVariance);
            info.AddValue("NumBurnInIters", NumBurnInIters);
            info.AddValue("NumDraws", NumDraws);
            info.AddValue("PriorDegreesOfFreedom", PriorDegreesOfFreedom);
            info.AddValue("RandomStartingSeed", RandomStartingSeed);

            // The three key names are passed explicitly instead of using SerializeFileOptions'
            // defaults. DeserializeFileOptions in the constructor must be given the same three
            // names.
            info.SerializeFileOptions(
                this.SelectedFileWriteReportOptions,
                this.SelectedFileWriteUtilityOptions,
                this.SelectedFileWriteMiscOptions,
                "SelectedFileWriteReportOptions", "SelectedFileWriteUtilityOptions", "SelectedFileWriteMiscOptions");
        }
    }
}
