using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BRASATEC.LighthouseStudio.BinaryFormatter
{
    /// <summary>
    /// Settings for ACA/HB
    /// </summary>    
    [Serializable()]
    public class AcaHbSettingsBinaryFormatter : ISerializable
    {
        /// <summary>
        /// Written as "version" by GetObjectData. Raise this when a field is added, and have the
        /// deserialization constructor read the new field only for streams at or above the new
        /// number, so that older saved projects still load.
        /// </summary>
        private const int CurrentVersion = 2;

        public AcaHbSettingsBinaryFormatter()
        {
        }

        /// <summary>
        /// Deserialization constructor used by the formatter. Fields are looked up by name, so the
        /// order here does not have to match GetObjectData, but every name must match exactly.
        /// </summary>
        public AcaHbSettingsBinaryFormatter(SerializationInfo info, StreamingContext context) : this()
        {
            int version;

            // Streams written before versioning carry no "version" entry, and GetInt32 throws for
            // a missing name. Any failure here is therefore treated as version 1.
            try
            {
                version = info.GetInt32("version");
            }
            catch
            {
                version = 1;
            }

            // The property initializer has already run through this(), but this assignment
            // replaces that list with whatever the stream holds.
            UnconstrainedAtts = (List<int>)info.GetValue("UnconstrainedAtts", typeof(List<int>));

            FitModel = (EAcaHbFitModelBinaryFormatter.Enum)info.GetValue("FitModel", typeof(EAcaHbFitModelBinaryFormatter.Enum));
            NumBurnInIters = info.GetInt32("NumBurnInIters");
            NumDraws = info.GetInt32("NumDraws");
            RandomStartingSeed = info.GetInt32("RandomStartingSeed");

            // Version 1 streams hold no file-option entries. Those three lists then keep the empty
            // lists from their initializers instead of being null.
            if (version > 1)
            {
                (FileWriteReportOptions, FileWriteUtilityOptions, FileWriteMiscOptions) = FileOptionsExtensions.DeserializeFileOptions(info);
            }
        }

        /// <summary>
        /// Gets or sets the list of unconstrained attributes.
        /// </summary>
        /// <value>
        /// The unconstrained attributes.
        /// </value>
        public List<int> UnconstrainedAtts { get; set; } = new List<int>();

        /// <summary>
        /// Gets or sets the fit model.
        /// </summary>
        /// <value>
        /// The fit model.
        /// </value>
        public EAcaHbFitModelBinaryFormatter.Enum FitModel { get; set; }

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
        /// Gets or sets the random starting seed.
        /// </summary>
        /// <value>
        /// The random starting seed.
        /// </value>
        public int RandomStartingSeed { get; set; }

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
        /// Writes every field on each save, along with CurrentVersion. A saved stream can therefore
        /// always be read by a constructor of the same or a later version.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("version", CurrentVersion);

            info.AddValue("UnconstrainedAtts", UnconstrainedAtts);

            info.AddValue("FitModel", FitModel);
            info.AddValue("NumBurnInIters", NumBurnInIters);
            info.AddValue("NumDraws", NumDraws);
            info.AddValue("RandomStartingSeed", RandomStartingSeed);

            // Uses the default entry names of the helper. The constructor's call with no name
            // arguments reads those same names back.
            FileOptionsExtensions.SerializeFileOptions(info, FileWriteReportOptions, FileWriteUtilityOptions, FileWriteMiscOptions);
        }
    }
}
