/*
 * Carries latent class estimation settings through runtime serialization, using a layout in which
 * every entry is found by name, now at version 3. Three stored layouts can be read. Version 1 has
 * no "version" entry and holds a "ReportStandardErrors" flag but no file-option arrays. Version 2
 * adds the three arrays, and version 3 drops the flag. GetObjectData always writes the version 3
 * layout, and the constructor branches on the stored version to read only the entries that layout
 * contains.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using BRASATEC.Data.XmlSerializers.Core;

namespace BRASATEC.LighthouseStudio.BinaryFormatter
{
    [Serializable]
    public class LatentClassSettingsBinaryFormatter : ISerializable
    {
        /// <summary>
        /// The reader tests the stored version against 2 for the "ReportStandardErrors" entry and
        /// against 1 for the file options. A new version therefore needs its own branch.
        /// </summary>
        private const int CurrentVersion = 3;

        public int MinGroups { get; set; }

        public int MaxGroups { get; set; }

        public int NumReplications { get; set; }

        public int MaxIterations { get; set; }

        public double ConvergenceLimit { get; set; }

        public double TaskWeight { get; set; }

        public bool EstimateNone { get; set; }

        /// <summary>
        /// This enum is written with AddValue as an enum value and read with GetValue typed to the
        /// enum. HbSettingsBinaryFormatter stores the same enum type as an int instead.
        /// </summary>
        public CbcBestWorstBuildOptionsBinaryFormatter BestWorstTaskType { get; set; }

        public bool TabulateSolutions { get; set; }

        public bool DisplayRescaledUtils { get; set; }

        public bool UseScaleConstraints { get; set; }

        public int RandomSeed { get; set; }

        public List<ReportFileOptionsBinaryFormatter> SelectedReportFileOptions { get; set; } = new List<ReportFileOptionsBinaryFormatter>();

        public List<UtilityFileOptionsBinaryFormatter> SelectedUtilityFileOptions { get; set; } = new List<UtilityFileOptionsBinaryFormatter>();

        public List<MiscFileOptionsBinaryFormatter> SelectedMiscFileOptions { get; set; } = new List<MiscFileOptionsBinaryFormatter>();

        public LatentClassSettingsBinaryFormatter()
        {
            // Default constructor.
        }

        public LatentClassSettingsBinaryFormatter(SerializationInfo info, StreamingContext context) : this()
        {
            int version;
            // A missing "version" throws inside the try, and the catch assigns version 1. The
            // catch swallows any exception from that lookup.
            try
            {
                version = info.GetInt32("version");
            }
            catch
            {
                version = 1;
            }
            MinGroups = info.GetInt32("MinGroups");
            MaxGroups = info.GetInt32("MaxGroups");
            NumReplications = info.GetInt32("NumReplications");
            MaxIterations = info.GetInt32("MaxIterations");
            ConvergenceLimit = info.GetDouble("ConvergenceLimit");
            TaskWeight = info.GetDouble("TaskWeight");
            EstimateNone = info.GetBoolean("EstimateNone");
            BestWorstTaskType = (CbcBestWorstBuildOptionsBinaryFormatter)info.GetValue("BestWorstTaskType", typeof(CbcBestWorstBuildOptionsBinaryFormatter));

            // Versions 1 and 2 hold this flag, and the read discards its value. In version 3 data
            // the entry is absent and is not requested. For example, stored version 2 passes this
            // check and the later version > 1 check, so both the flag and the file options are
            // read.
            if (version <= 2)
            {
                info.GetBoolean("ReportStandardErrors"); // no longer used
            }

            TabulateSolutions = info.GetBoolean("TabulateSolutions");
            DisplayRescaledUtils = info.GetBoolean("DisplayRescaledUtils");
            RandomSeed = info.GetInt32("RandomSeed");
            UseScaleConstraints = info.GetBoolean("UseScaleConstraints");
            // Version 1 data has no file-option arrays, so the three lists keep their empty
            // initializer values.
            if (version > 1)
            {
                (SelectedReportFileOptions,
                    SelectedUtilityFileOptions,
                    SelectedMiscFileOptions) =
                    info.DeserializeFileOptions("SelectedReportFileOptions", "SelectedUtilityFileOptions", "SelectedMiscFileOptions");
            }
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // This always writes CurrentVersion and never writes "ReportStandardErrors", so saved
            // data has the version 3 layout.
            info.AddValue("version", CurrentVersion);
            info.AddValue("MinGroups", MinGroups);
            info.AddValue("MaxGroups", MaxGroups);
            info.AddValue("NumReplications", NumReplications);
            info.AddValue("MaxIterations", MaxIterations);
            info.AddValue("ConvergenceLimit", ConvergenceLimit);
            info.AddValue("TaskWeight", TaskWeight);
            info.AddValue("EstimateNone", EstimateNone);
            info.AddValue("BestWorstTaskType", BestWorstTaskType);
            info.AddValue("TabulateSolutions", TabulateSolutions);
            info.AddValue("DisplayRescaledUtils", DisplayRescaledUtils);
            info.AddValue("RandomSeed", RandomSeed);
            info.AddValue("UseScaleConstraints", UseScaleConstraints);

            info.SerializeFileOptions(
                this.SelectedReportFileOptions,
                this.SelectedUtilityFileOptions,
                this.SelectedMiscFileOptions,
                "SelectedReportFileOptions", "SelectedUtilityFileOptions", "SelectedMiscFileOptions");
        }
    }
}
