/*
 * Holds settings with defaults from property initializers: 1000 competitive sets, 300 bootstrap
 * samples of 30 sets each, and a binary search capped at 12 iterations with tolerance 0.00005.
 * Each WtpAltSpecTargetPriceBinaryFormatter entry links an attribute and level to a target price
 * attribute by integer index.
 */
using BRASATEC.Shared.SpecializedDictionaries;

namespace BRASATEC.LighthouseStudio.BinaryFormatter
{
    public class WtpAltSpecTargetPriceBinaryFormatter
    {
        public int Attribute { get; set; }
        public int Level { get; set; }
        public int TargetPriceAttribute { get; set; }
    }

    public class WillingnessToPaySettingsBinaryFormatter
    {
        public int WtpProductIndex { get; set; }
        public int NumberOfCompetitiveSets { get; set; } = 1000;
        public int BootstrapSampleCount { get; set; } = 300;
        public int BootstrapCompetitiveSetsPerSample { get; set; } = 30;
        public int RandomSeed { get; set; } = 1;
        public bool UseBootstrapSamples { get; set; }
        public bool UseCustomReferenceLevels { get; set; }
        /// <summary>
        /// Starts as an empty dictionary rather than null, so entries can be added directly on a
        /// new instance.
        /// </summary>
        public SerializableDictionary<int, double> CustomReferenceLevels { get; set; } = new SerializableDictionary<int, double>();
        /// <summary>
        /// Starts as an empty array, so iterating over a new instance yields nothing instead of
        /// throwing.
        /// </summary>
        public WtpAltSpecTargetPriceBinaryFormatter[] WtpAltSpecTargetPrices { get; set; } = new WtpAltSpecTargetPriceBinaryFormatter[0];
        public int BinarySearchMaxIterations { get; set; } = 12;
        public double BinarySearchTolerance { get; set; } = 0.00005;
    }
}
