using System.Collections.Generic;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Data.VariableCoding.Abstractions;

namespace BRASATEC.Analysis.Conjoint.Core
{
    /// <summary>
    /// Column positions of the effects-coded main effects: attributes in order, level-coded ones
    /// without their last level, coded ones with one column, excluded ones with none. The
    /// interactions follow in the model's order, each a block of the first attribute's columns by
    /// the second's.
    /// </summary>
    public class EffectsParameterIndexHelper
    {
        private readonly int[] _mainStart;
        private readonly int[] _coded;
        private readonly Dictionary<AttributeInteraction, int> _interactionStart = new Dictionary<AttributeInteraction, int>();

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
            foreach (var interaction in model.Interactions)
            {
                _interactionStart[interaction] = index;
                index += _coded[interaction.Attribute1] * _coded[interaction.Attribute2];
            }
        }

        public static EffectsParameterIndexHelper Create(IAttributeModel model) => new EffectsParameterIndexHelper(model);

        /// <summary>
        /// The column of the given coded level of an attribute, or -1 when it has no column.
        /// </summary>
        public int this[int iAtt, int iLev] => iLev >= 0 && iLev < _coded[iAtt] ? _mainStart[iAtt] + iLev : -1;

        public int GetIndex(int iAtt, int iLev) => this[iAtt, iLev];

        /// <summary>
        /// The column of an interaction cell, or -1 when either level has no column or the model
        /// holds no such interaction.
        /// </summary>
        public int GetIndex(int iAtt1, int iLev1, int iAtt2, int iLev2)
        {
            if (iAtt1 > iAtt2)
                return GetIndex(iAtt2, iLev2, iAtt1, iLev1);
            if (this[iAtt1, iLev1] == -1 || this[iAtt2, iLev2] == -1 || !_interactionStart.TryGetValue(new AttributeInteraction(iAtt1, iAtt2), out var start))
                return -1;
            return start + iLev1 * _coded[iAtt2] + iLev2;
        }
    }
}
