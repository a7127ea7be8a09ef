using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BRASATEC.LighthouseStudio.BinaryFormatter
{
    /// <summary>
    /// Settings for Adaptive ACBC Monotonic Regression
    /// </summary>    
    [Serializable()]
    public class AcbcMonoRegSettingsBinaryFormatter : ISerializable
    {
        /// <summary>
        /// Same versioning rule as the other settings classes. Version 2 added the file-option
        /// lists.
        /// </summary>
        private const int CurrentVersion = 2;

        public AcbcMonoRegSettingsBinaryFormatter()
        {
        }

        /// <summary>
        /// Reads the fit criterion, the missing-level handling, the unavailable part-worth value
        /// and the extrapolation percentage. File options are read only from version 2 on.
        /// </summary>
        public AcbcMonoRegSettingsBinaryFormatter(SerializationInfo info, StreamingContext context) : this()
        {
            int version;

            // A missing "version" entry makes GetInt32 throw. The catch maps that case to version
            // 1.
            try
            {
                version = info.GetInt32("version");
            }
            catch
            {
                version = 1;
            }

            FitCriterion = (EMonoRegFitCriterionBinaryFormatter.Enum)info.GetValue("FitCriterion", typeof(EMonoRegFitCriterionBinaryFormatter.Enum));
            MissingLevels = (EMissingLevelsBinaryFormatter.Enum)info.GetValue("MissingLevels", typeof(EMissingLevelsBinaryFormatter.Enum));
            UnavailPartWorthValue = info.GetDouble("UnavailPartWorthValue");
            // Stored as an int, so the percentage is a whole number.
            InferiorExtrapolationPct = info.GetInt32("InferiorExtrapolationPct");

            // Version 1 streams hold no file-option entries, so the lists keep their empty
            // defaults.
            if (version > 1)
            {
                (FileWriteReportOptions, FileWriteUtilityOptions, FileWriteMiscOptions) = FileOptionsExtensions.DeserializeFileOptions(info);
            }
        }

        /// <summary>
        /// Gets or sets the fit criterion.
        /// </summary>
        /// <value>
        /// The fit criterion.
        /// </value>
        public EMonoRegFitCriterionBinaryFormatter.Enum FitCriterion { get; set; }

        /// <summary>
        /// Gets or sets the missing levels
        /// </summary>
        /// <value>
        /// The missing levels.
        /// </value>
        public EMissingLevelsBinaryFormatter.Enum MissingLevels { get; set; }

        /// <summary>
        /// Gets or sets the unavail part worth value.
        /// </summary>
        /// <value>
        /// The unavail part worth value.
        /// </value>
        public double UnavailPartWorthValue { get; set; }

        /// <summary>
        /// Gets or sets the inferior extrapolation percentage.
        /// </summary>
        /// <value>
        /// The inferior extrapolation pct.
        /// </value>
        public int InferiorExtrapolationPct { get; set; }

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
        /// Must write every name the constructor reads without a version check.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("version", CurrentVersion);

            info.AddValue("FitCriterion", FitCriterion);
            info.AddValue("MissingLevels", MissingLevels);
            info.AddValue("UnavailPartWorthValue", UnavailPartWorthValue);
            info.AddValue("InferiorExtrapolationPct", InferiorExtrapolationPct);

            FileOptionsExtensions.SerializeFileOptions(info, FileWriteReportOptions, FileWriteUtilityOptions, FileWriteMiscOptions);
        }
    }
}
