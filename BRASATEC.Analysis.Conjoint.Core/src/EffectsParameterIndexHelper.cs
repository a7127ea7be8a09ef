using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Data.VariableCoding.Abstractions;

namespace BRASATEC.Analysis.Conjoint.Core
{
    /// <summary>
    /// Column positions of the effects-coded main effects: attributes in order, level-coded ones
    /// without their last level, coded ones with one column, excluded ones with none.
    /// </summary>
    public class EffectsParameterIndexHelper
    {
        private readonly int[] _mainStart;
        private readonly int[] _coded;

        public EffectsParameterIndexHelper(IAttributeModel model)
        {
            _mainStart = new int[model.Count];
            _coded = new int[model.Count];
            var index = 0;
            for (var a = 0; a < model.Count; a++)
            {
                _mainStart[a] = index;
                _coded[a] = model.GetCodedParameterCount(a, VariableCodingMethod.CategoricalEffects, false);
                index += _coded[a];
            }
        }

        /// <summary>
        /// The column of the given coded level of an attribute, or -1 when it has no column.
        /// </summary>
        public int this[int iAtt, int iLev] => iLev >= 0 && iLev < _coded[iAtt] ? _mainStart[iAtt] + iLev : -1;
    }
}
