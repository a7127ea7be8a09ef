/*
 * Export choices for analysis results, each with display text taken from its Description
 * attribute.
 */
using System.ComponentModel;

namespace BRASATEC.ZaldeVia.Data
{
    public enum AnalysisExportOption
    {
        /// <summary>
        /// The four MaxDiff options take values 0 to 3 and the four Conjoint options take 4 to 7.
        /// </summary>
        [Description("MaxDiff Scores")] MaxDiffScores,
        [Description("MaxDiff Importances")] MaxDiffImportances,
        [Description("MaxDiff Latent Class Group Memberships")] MaxDiffLClassGroupMemberships,
        [Description("MaxDiff Latent Class Probabilities")] MaxDiffLClassProbabilities,
        [Description("Conjoint Utilities")] ConjointUtilities,
        [Description("Conjoint Importances")] ConjointImportances,
        [Description("Conjoint Latent Class Group Memberships")] ConjointLClassGroupMemberships,
        [Description("Conjoint Latent Class Probabilities")] ConjointLClassProbabilities
    }
}
