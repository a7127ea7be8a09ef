using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using BRASATEC.Data.XmlSerializers.Core;

namespace BRASATEC.LighthouseStudio.BinaryFormatter
{
    /// <summary>
    /// Settings for Adaptive CBC/HB
    /// </summary>    
    [Serializable()]
    public class AcbcHbSettingsBinaryFormatter : ISerializable
    {
        /// <summary>
        /// Same versioning rule as the other settings classes. Version 2 added the file-option
        /// lists.
        /// </summary>
        private const int CurrentVersion = 2;

        public AcbcHbSettingsBinaryFormatter()
        {
        }

        /// <summary>
        /// Most fields are read through the formatter. PriorCovarianceMatrixInfo is the exception:
        /// it is stored as an XML string, not as an object graph.
        /// </summary>
        public AcbcHbSettingsBinaryFormatter(SerializationInfo info, StreamingContext context) : this()
        {
            int version;

            // Streams saved before versioning have no "version" entry. The exception from the
            // lookup is taken to mean version 1.
            try
            {
                version = info.GetInt32("version");
            }
            catch
            {
                version = 1;
            }

            OttersMethod = info.GetBoolean("OttersMethod");
            SaveRandomDraws = info.GetBoolean("SaveRandomDraws");
            PriorVariance = info.GetDouble("PriorVariance");
            GraphOption = (EHbGraphOptionBinaryFormatter.Enum)info.GetValue("GraphOption", typeof(EHbGraphOptionBinaryFormatter.Enum));
            NumBurnInIters = info.GetInt32("NumBurnInIters");
            NumDraws = info.GetInt32("NumDraws");
            SkipFactorDraws = info.GetInt32("SkipFactorDraws");
            SkipFactorLogFile = info.GetInt32("SkipFactorLogFile");
            PriorDegreesOfFreedom = info.GetInt32("PriorDegreesOfFreedom");
            RandomStartingSeed = info.GetInt32("RandomStartingSeed");
            UseCustomPriorCovarianceMatrix = info.GetBoolean("UseCustomPriorCovarianceMatrix");
            // Read through the XmlSerializer helper, so this stored string must match what
            // WriteToString produces in GetObjectData. Changing that type changes the XML rules,
            // not the binary ones.
            PriorCovarianceMatrixInfo = XmlSerializer<PriorCovarianceMatrixInfoBinaryFormatter>.ReadFromString(info.GetString("PriorCovarianceMatrixInfo"));
            // Nested object with its own deserialization constructor. It is not version-checked
            // here.
            CovariatesSettings = (CovariatesSettingsBinaryFormatter)info.GetValue("CovariatesSettings", typeof(CovariatesSettingsBinaryFormatter));
            // SkipGraph is read last, but lookup is by name, so where it sits in this list does
            // not matter.
            SkipGraph = info.GetInt32("SkipGraph");

            // Version 1 streams hold no file-option entries, so the lists keep their empty
            // defaults.
            if (version > 1)
            {
                (FileWriteReportOptions, FileWriteUtilityOptions, FileWriteMiscOptions) = FileOptionsExtensions.DeserializeFileOptions(info);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [otters method].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [otters method]; otherwise, <c>false</c>.
        /// </value>
        public bool OttersMethod { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [save random draws].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [save random draws]; otherwise, <c>false</c>.
        /// </value>
        public bool SaveRandomDraws { get; set; }

        /// <summary>
        /// Gets or sets the prior variance.
        /// </summary>
        /// <value>
        /// The prior variance.
        /// </value>
        public double PriorVariance { get; set; }

        /// <summary>
        /// Gets or sets the graph option.
        /// </summary>
        /// <value>
        /// The graph option.
        /// </value>
        public EHbGraphOptionBinaryFormatter.Enum GraphOption { get; set; }

        /// <summary>
        /// Gets or sets the num burn in iters.
        /// </summary>
        /// <value>
        /// The num burn in iters.
        /// </value>
        public int NumBurnInIters { get; set; }

        /// <summary>
        /// Gets or sets the num draws.
        /// </summary>
        /// <value>
        /// The num draws.
        /// </value>
        public int NumDraws { get; set; }

        /// <summary>
        /// Gets or sets the skip factor draws.
        /// </summary>
        /// <value>
        /// The skip factor draws.
        /// </value>
        public int SkipFactorDraws { get; set; }

        /// <summary>
        /// Gets or sets the skip log file iterations.
        /// </summary>
        /// <value>
        /// The skip log file iterations.
        /// </value>
        public int SkipFactorLogFile { get; set; }

        /// <summary>
        /// Gets or sets the prior degrees of freedom.
        /// </summary>
        /// <value>
        /// The prior degrees of freedom.
        /// </value>
        public int PriorDegreesOfFreedom { get; set; }

        /// <summary>
        /// Gets or sets the random starting seed.
        /// </summary>
        /// <value>
        /// The random starting seed.
        /// </value>
        public int RandomStartingSeed { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [use custom prior covariance matrix].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [use custom prior covariance matrix]; otherwise, <c>false</c>.
        /// </value>
        public bool UseCustomPriorCovarianceMatrix { get; set; }

        /// <summary>
        /// Gets or sets the prior covariance matrix info.
        /// </summary>
        /// <value>
        /// The prior covariance matrix info.
        /// </value>
        public PriorCovarianceMatrixInfoBinaryFormatter PriorCovarianceMatrixInfo { get; set; } = new PriorCovarianceMatrixInfoBinaryFormatter();

        /// <summary>
        /// Gets or sets the covariates settings.
        /// </summary>
        /// <value>
        /// The covariates settings.
        /// </value>
        public CovariatesSettingsBinaryFormatter CovariatesSettings { get; set; } = new CovariatesSettingsBinaryFormatter();

        /// <summary>
        /// Gets or sets the skip graph.
        /// </summary>
        /// <value>
        /// The skip graph.
        /// </value>
        public int SkipGraph { get; set; }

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
        /// Writes the version first, then every field the constructor reads without a version
        /// check.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("version", CurrentVersion);

            info.AddValue("OttersMethod", OttersMethod);
            info.AddValue("SaveRandomDraws", SaveRandomDraws);
            info.AddValue("PriorVariance", PriorVariance);
            info.AddValue("GraphOption", GraphOption);
            info.AddValue("NumBurnInIters", NumBurnInIters);
            info.AddValue("NumDraws", NumDraws);
            info.AddValue("SkipFactorDraws", SkipFactorDraws);
            info.AddValue("SkipFactorLogFile", SkipFactorLogFile);
            info.AddValue("PriorDegreesOfFreedom", PriorDegreesOfFreedom);
            info.AddValue("RandomStartingSeed", RandomStartingSeed);
            info.AddValue("UseCustomPriorCovarianceMatrix", UseCustomPriorCovarianceMatrix);
            // Stored as an XML string, not an object. This has to stay symmetric with
            // ReadFromString in the constructor.
            info.AddValue("PriorCovarianceMatrixInfo", XmlSerializer<PriorCovarianceMatrixInfoBinaryFormatter>.WriteToString(PriorCovarianceMatrixInfo));
            info.AddValue("CovariatesSettings", CovariatesSettings);
            info.AddValue("SkipGraph", SkipGraph);

            FileOptionsExtensions.SerializeFileOptions(info, FileWriteReportOptions, FileWriteUtilityOptions, FileWriteMiscOptions);
        }
    }
}
