/*
 * Extends the shared utility record with respondent-on-run, latent-class and importance fields,
 * and converts itself into LighthouseUtilityData.
 */
using BRASATEC.Analysis.Utilities.Abstractions;

namespace BRASATEC.ZaldeVia.UtilityClasses
{
    public class LighthouseUtilityRecord : UtilityRecord
    {
        /// <summary>
        /// Starts both latent-class fields at -1, matching LighthouseUtilityData's defaults.
        /// </summary>
        public LighthouseUtilityRecord()
        {
            LatentClassGroupMembership = -1;
            LatentClassGroupNumber = -1;
        }

        public string RespondentNumberOnRun { get; set; }
        public int LatentClassGroupNumber { get; set; }
        public int LatentClassGroupMembership { get; set; }
        public double[] Importances { get; set; }

        /// <summary>
        /// ID is copied into RespondentNumberOnRun and Fit into UtilityFit; Importances is handed
        /// over as the same array, not a copy.
        /// </summary>
        public LighthouseUtilityData ToLighthouseUtilityData()
        {
            return new LighthouseUtilityData
            {
                Importances = Importances,
                LatentClassGroupMembership = LatentClassGroupMembership,
                LatentClassGroupNumber = LatentClassGroupNumber,
                RespondentNumberOnRun = ID,
                Utilities = Utilities,
                UtilityFit = Fit,
                Weight = Weight
            };
        }
    }
}
