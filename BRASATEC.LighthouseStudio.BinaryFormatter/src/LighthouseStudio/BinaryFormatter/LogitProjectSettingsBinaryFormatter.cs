/*
 * Holds logit estimation settings for XML serialization only. The class has no [Serializable]
 * attribute or ISerializable members, and XmlType names its XML type "LogitProjectSettings"
 * instead of the class name.
 */
using System.Xml.Serialization;

namespace BRASATEC.LighthouseStudio.BinaryFormatter
{
    [XmlType(TypeName = "LogitProjectSettings")]
    public class LogitProjectSettingsBinaryFormatter
    {
        public double StepValue { get; set; }

        public int MaxIterations { get; set; }

        public double ConvergenceLimit { get; set; }

        public bool UseRespondentWeights { get; set; }

        public bool EstimateNoneIfPresent { get; set; }

        public CbcBestWorstBuildOptionsBinaryFormatter BestWorstTaskType { get; set; }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create instances while
        /// reading.
        /// </summary>
        public LogitProjectSettingsBinaryFormatter()
        {
            // Default constructor.
        }
    }
}
