using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BRASATEC.LighthouseStudio.BinaryFormatter
{
    /// <summary>
    /// Settings for Adaptive CBC None Threshold Analysis
    /// </summary>
    [Serializable()]
    public class AcbcNoneThresholdSettingsBinaryFormatter : ISerializable
    {
        /// <summary>
        /// Same versioning rule as the other settings classes. Version 2 added the file-option
        /// lists.
        /// </summary>
        private const int CurrentVersion = 2;

        public AcbcNoneThresholdSettingsBinaryFormatter()
        {
        }

        /// <summary>
        /// Reads the threshold and the name of the utility run. File options are read only from
        /// version 2 on.
        /// </summary>
        public AcbcNoneThresholdSettingsBinaryFormatter(SerializationInfo info, StreamingContext context) : this()
        {
            int version;

            // Streams with no "version" entry are treated as version 1.
            try
            {
                version = info.GetInt32("version");
            }
            catch
            {
                version = 1;
            }

            Threshold = info.GetDouble("Threshold");
            // The string may come back null if null was saved. No default is applied to it.
            UtilityRunName = info.GetString("UtilityRunName");

            // Version 1 streams hold no file-option entries, so the lists keep their empty
            // defaults.
            if (version > 1)
            {
                (FileWriteReportOptions, FileWriteUtilityOptions, FileWriteMiscOptions) = FileOptionsExtensions.DeserializeFileOptions(info);
            }
        }

        /// <summary>
        /// Gets or sets the threshold.
        /// </summary>
        /// <value>
        /// The threshold.
        /// </value>
        public double Threshold { get; set; }

        /// <summary>
        /// Gets or sets the name of the utility run.
        /// </summary>
        /// <value>
        /// The name of the utility run.
        /// </value>
        public string UtilityRunName { get; set; }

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
        /// Must stay in step with the names read by the constructor.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("version", CurrentVersion);

            info.AddValue("Threshold", Threshold);
            info.AddValue("UtilityRunName", UtilityRunName);

            FileOptionsExtensions.SerializeFileOptions(info, FileWriteReportOptions, FileWriteUtilityOptions, FileWriteMiscOptions);
        }
    }
}
