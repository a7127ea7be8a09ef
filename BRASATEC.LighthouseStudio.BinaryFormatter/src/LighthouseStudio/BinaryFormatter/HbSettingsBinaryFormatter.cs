/*
 * Carries hierarchical Bayes estimation settings through runtime serialization, using a versioned
 * layout in which every entry is found by name. GetObjectData writes "version" 2 and each property
 * under its own name. The serialization constructor reads them back, counting data without
 * "version" as version 1 and reading the three file-option lists only for later versions. The two
 * enum settings are stored as plain integers, and CovariatesSettings goes through its own
 * serialization. PriorCovarianceMatrixInfo is embedded as an XML string made by the XmlSerializer
 * helper from BRASATEC.Data.XmlSerializers.Core.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using BRASATEC.Data.XmlSerializers.Core;

namespace BRASATEC.LighthouseStudio.BinaryFormatter
{
    [Serializable]
    public class HbSettingsBinaryFormatter : ISerializable
    {
        private const int CurrentVersion = 2;

        public int NumBurnInIterations { get; set; }

        public int NumSavedDraws { get; set; }

        public int SkipDraw { get; set; }

        public int SkipGraph { get; set; }

        public int SkipLog { get; set; }

        public bool SaveDraws { get; set; }

        public double TaskWeight { get; set; }

        public bool EstimateNoneIfPresent { get; set; }

        public CbcBestWorstBuildOptionsBinaryFormatter BestWorstTaskType { get; set; }

        public VariableCodingMethodBinaryFormatter VariableCoding { get; set; }

        public double TargetAcceptance { get; set; }

        public int RandomSeed { get; set; }

        public bool UseCustomPriorCovarianceMatrix { get; set; }

        /// <summary>
        /// PriorCovarianceMatrixInfo and CovariatesSettings start as new instances, so a
        /// default-constructed object has a non-null value for each. Deserialization replaces both
        /// with the stored values.
        /// </summary>
        public PriorCovarianceMatrixInfoBinaryFormatter PriorCovarianceMatrixInfo { get; set; } = new PriorCovarianceMatrixInfoBinaryFormatter();

        public CovariatesSettingsBinaryFormatter CovariatesSettings { get; set; } = new CovariatesSettingsBinaryFormatter();

        /// <summary>
        /// These lists stay empty when version 1 data is loaded, because that data holds no
        /// file-option entries.
        /// </summary>
        public List<ReportFileOptionsBinaryFormatter> FileWriteReportOptions { get; set; } = new List<ReportFileOptionsBinaryFormatter>();

        public List<UtilityFileOptionsBinaryFormatter> FileWriteUtilityOptions { get; set; } = new List<UtilityFileOptionsBinaryFormatter>();

        public List<MiscFileOptionsBinaryFormatter> FileWriteMiscOptions { get; set; } = new List<MiscFileOptionsBinaryFormatter>();

        public HbSettingsBinaryFormatter()
        {
            // Default constructor.
        }

        public HbSettingsBinaryFormatter(SerializationInfo info, StreamingContext context) : this()
        {
            int version;
            // A missing "version" makes the lookup throw, and the catch then assumes version 1.
            // Any other exception from the lookup also lands there.
            try
            {
                version = info.GetInt32("version");
            }
            catch
            {
                version = 1;
            }
            NumBurnInIterations = info.GetInt32("NumBurnInIterations");
            NumSavedDraws = info.GetInt32("NumSavedDraws");
            SkipDraw = info.GetInt32("SkipDraw");
            SkipGraph = info.GetInt32("SkipGraph");
            SkipLog = info.GetInt32("SkipLog");
            SaveDraws = info.GetBoolean("SaveDraws");
            TaskWeight = info.GetDouble("TaskWeight");
            EstimateNoneIfPresent = info.GetBoolean("EstimateNoneIfPresent");
            // This enum is stored as an int rather than as an enum value, so the cast back is
            // needed here and the (int) cast is needed in GetObjectData. The cast accepts any
            // integer. LatentClassSettingsBinaryFormatter stores the same enum type directly as an
            // enum value instead.
            BestWorstTaskType = (CbcBestWorstBuildOptionsBinaryFormatter)info.GetInt32("BestWorstTaskType");
            // This enum uses the same int round trip, paired with the (int) cast in GetObjectData.
            VariableCoding = (VariableCodingMethodBinaryFormatter)info.GetInt32("VariableCoding");
            TargetAcceptance = info.GetDouble("TargetAcceptance");
            RandomSeed = info.GetInt32("RandomSeed");
            CovariatesSettings = (CovariatesSettingsBinaryFormatter)info.GetValue("CovariatesSettings", typeof(CovariatesSettingsBinaryFormatter));
            UseCustomPriorCovarianceMatrix = info.GetBoolean("UseCustomPriorCovarianceMatrix");
            // This string is the XML text written by WriteToString in GetObjectData, so a change
            // to either call must be mirrored in the other.
            PriorCovarianceMatrixInfo = XmlSerializer<PriorCovarianceMatrixInfoBinaryFormatter>.ReadFromString(info.GetString("PriorCovarianceMatrixInfo"), "");

            // Only version 2 data carries the three option arrays. Version 1 data skips this
            // block, so the lists keep their empty initial values.
            if (version > 1)
            {
                (FileWriteReportOptions,
                    FileWriteUtilityOptions,
                    FileWriteMiscOptions) =
                    info.DeserializeFileOptions("FileWriteReportOptions", "FileWriteUtilityOptions", "FileWriteMiscOptions");
            }
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("version", CurrentVersion);
            info.AddValue("NumBurnInIterations", NumBurnInIterations);
            info.AddValue("NumSavedDraws", NumSavedDraws);
            info.AddValue("SkipDraw", SkipDraw);
            info.AddValue("SkipGraph", SkipGraph);
            info.AddValue("SkipLog", SkipLog);
            info.AddValue("SaveDraws", SaveDraws);
            info.AddValue("TaskWeight", TaskWeight);
            info.AddValue("EstimateNoneIfPresent", EstimateNoneIfPresent);
            info.AddValue("BestWorstTaskType", (int)BestWorstTaskType);
            info.AddValue("VariableCoding", (int)VariableCoding);
            info.AddValue("TargetAcceptance", TargetAcceptance);
            info.AddValue("RandomSeed", RandomSeed);
            info.AddValue("CovariatesSettings", CovariatesSettings);
            info.AddValue("UseCustomPriorCovarianceMatrix", UseCustomPriorCovarianceMatrix);
            // The matrix info is written as a single string entry rather than as a serialized
            // object. Its inner layout therefore follows the XML helper, not the version number
            // written above.
            info.AddValue("PriorCovarianceMatrixInfo", XmlSerializer<PriorCovarianceMatrixInfoBinaryFormatter>.WriteToString(this.PriorCovarianceMatrixInfo, ""));

            // These explicit names equal SerializeFileOptions' defaults, so the entries match what
            // a call without names would write.
            info.SerializeFileOptions(
                this.FileWriteReportOptions,
                this.FileWriteUtilityOptions,
                this.FileWriteMiscOptions,
                "FileWriteReportOptions", "FileWriteUtilityOptions", "FileWriteMiscOptions");
        }
    }
}
