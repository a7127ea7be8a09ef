/*
 * Converts the three file-option enum lists to and from int arrays inside a SerializationInfo, for
 * every settings class that stores file options. The writer maps each enum to its integer value
 * under three keys. The reader fetches the three arrays and casts each integer back, so both sides
 * must use the same keys.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace BRASATEC.LighthouseStudio.BinaryFormatter
{
    public static class FileOptionsExtensions
    {
        /// <summary>
        /// Returns the lists in report, utility, misc order, which matches the tuple deconstruction
        /// in the callers. Each key must exist or GetValue throws. An int such as 7 becomes the
        /// enum with value 7 whether or not a member defines it.
        /// </summary>
        public static (List<ReportFileOptionsBinaryFormatter> selectedReportFileOptions, List<UtilityFileOptionsBinaryFormatter> selectedUtilityFileOption,List<MiscFileOptionsBinaryFormatter> selectedMiscFileOption) DeserializeFileOptions(
            this SerializationInfo info, string reportKey = "FileWriteReportOptions", string utilityKey = "FileWriteUtilityOptions", string miscKey = "FileWriteMiscOptions")
        {
            List<ReportFileOptionsBinaryFormatter> selectedReportFileOptions =
                ((int[])info.GetValue(reportKey, typeof(int[]))).Select(v => (ReportFileOptionsBinaryFormatter)v).ToList();
            List<UtilityFileOptionsBinaryFormatter> selectedUtilityFileOptions =
                ((int[])info.GetValue(utilityKey, typeof(int[]))).Select(v => (UtilityFileOptionsBinaryFormatter)v).ToList();
            List<MiscFileOptionsBinaryFormatter> selectedMisctilityFileOptions =
                ((int[])info.GetValue(miscKey, typeof(int[]))).Select(v => (MiscFileOptionsBinaryFormatter)v).ToList();
            return (selectedReportFileOptions, selectedUtilityFileOptions, selectedMisctilityFileOptions);
        }

        /// <summary>
        /// The default key names equal the property names used by HbSettingsBinaryFormatter. Other
        /// callers pass their own names.
        /// </summary>
        public static void SerializeFileOptions(
            this SerializationInfo info,
            List<ReportFileOptionsBinaryFormatter> selectedReportFileOptions,
            List<UtilityFileOptionsBinaryFormatter> selectedUtilityFileOptions,
            List<MiscFileOptionsBinaryFormatter> selectedMiscFileOptions,
            string reportKey = "FileWriteReportOptions", string utilityKey = "FileWriteUtilityOptions", string miscKey = "FileWriteMiscOptions")
        {
            // For example, a report list holding values 1 and 4 is stored as int[] {1, 4}. An
            // empty list gives a zero-length array, which reads back as an empty list.
            info.AddValue(reportKey, selectedReportFileOptions.Select(v => (int)v).ToArray());
            info.AddValue(utilityKey, selectedUtilityFileOptions.Select(v => (int)v).ToArray());
            info.AddValue(miscKey, selectedMiscFileOptions.Select(v => (int)v).ToArray());
        }
    }
}
