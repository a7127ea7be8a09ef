/*
 * Holds three independent flags for adjusting a clustering variable.
 */
namespace BRASATEC.Analysis.Cluster.Core
{
    public class ClusterVariableAdjustment
    {
        public bool Standardize { get; set; }

        public bool Center { get; set; }

        public bool TreatAsContinuous { get; set; }

        /// <summary>
        /// True only when all three flags are off.
        /// </summary>
        public bool IsNone => !Standardize && !Center && !TreatAsContinuous;
    }
}
