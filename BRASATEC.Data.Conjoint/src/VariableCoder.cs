using System.Collections.Generic;
using System.Linq;
using BRASATEC.Data.Abstractions;
using IVariableCoder = BRASATEC.Data.VariableCoding.Abstractions.IVariableCoder;
using BRASATEC.Data.VariableCoding.Core;

namespace BRASATEC.Data.Conjoint
{
    /// <summary>
    /// Codes a level of a level-coded attribute by the older engines' calls, through the variable
    /// coders of <see cref="VariableCoderFactory"/>.
    /// </summary>
    public static class VariableCoder
    {
        /// <summary>
        /// The coded columns of the 0-based level iLevel of an attribute with levelCount levels.
        /// </summary>
        public static IList<double> Code(VariableCodingMethod varcoding, int levelCount, int iLevel)
        {
            return Create(varcoding, levelCount).CodeValue(iLevel);
        }

        public static int GetCodedVariableLength(VariableCodingMethod varcoding, int levelCount)
        {
            return Create(varcoding, levelCount).CodedParameterCount;
        }

        private static IVariableCoder Create(VariableCodingMethod varcoding, int levelCount)
        {
            return VariableCoderFactory.That.Create(VariableType.Categorical, varcoding.ToModelCoding(), Enumerable.Range(0, levelCount).Select(l => (double)l).ToList());
        }
    }
}
