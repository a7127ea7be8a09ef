/*
 * Result type of GetUtilitiesAsync and GetDrawAsync: an ID, fit value, utility array and weight.
 */
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Analysis.Utilities.Abstractions
{
    [ExcludeFromCodeCoverage]
    public class UtilityRecord
    {
        public string ID { get; set; }
        public double Fit { get; set; }
        public double[] Utilities { get; set; }
        /// <summary>
        /// Stays 1 unless a provider sets it.
        /// </summary>
        public double Weight { get; set; } = 1;
    }
}
