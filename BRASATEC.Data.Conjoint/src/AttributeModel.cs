using System.Linq;

namespace BRASATEC.Data.Conjoint
{
    /// <summary>
    /// An attribute model held in arrays. Missing labels default to "Attribute n" and
    /// "Level n" (1-based); missing codings to Categorical.
    /// </summary>
    public class AttributeModel : IAttributeModel
    {
        private int[] _levelCounts;
        private string[] _attributeLabels;
        private AttributeCodingMethod[] _codings;
        private string[][] _levelLabels;
        private double[][] _levelValues;
        private bool[] _isPrice;

        /// <summary>
        /// Each argument but aiNumLevels may be null.
        /// </summary>
        public static IAttributeModel Create(int[] aiNumLevels, string[] astrAttributeLabels, AttributeCodingMethod[] aenumCodings, string[][] astrLevelLabels, double[][] adLevelValues, bool[] abIsPrice)
        {
            return new AttributeModel
            {
                _levelCounts = aiNumLevels.ToArray(),
                _attributeLabels = astrAttributeLabels ?? Enumerable.Range(1, aiNumLevels.Length).Select(i => "Attribute " + i).ToArray(),
                _codings = aenumCodings ?? new AttributeCodingMethod[aiNumLevels.Length],
                _levelLabels = astrLevelLabels ?? aiNumLevels.Select(n => Enumerable.Range(1, n).Select(i => "Level " + i).ToArray()).ToArray(),
                _levelValues = adLevelValues,
                _isPrice = abIsPrice,
            };
        }

        public int AttributeCount => _levelCounts.Length;

        public string GetAttributeLabel(int iAttribute) => _attributeLabels[iAttribute];

        public string GetAttributeLevelLabel(int iAttribute, int iLevel) => _levelLabels[iAttribute][iLevel];

        public int GetAttributeLevelCount(int iAttribute) => _levelCounts[iAttribute];

        public AttributeCodingMethod GetAttributeCodingMethod(int iAttribute) => _codings[iAttribute];
    }
}
