/*
 * Adapts an in-memory list of respondents to the latent class data provider interface, with coding
 * fixed to effects. The None option given at construction drives both the variable labels and the
 * variable count. Respondents are read by index straight from the stored list reference, so later
 * changes to that list are seen.
 */
using BRASATEC.Analysis.Cbc.LatentClass;
using BRASATEC.Analysis.Build.Cbc.Legacy;
using BRASATEC.Analysis.Conjoint.Core;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Data.VariableCoding.Abstractions;
using System.Collections.Generic;

namespace BRASATEC.Analysis.Cbc.InteractionSearch
{
    internal class LCDataProvider : ICbcLatentClassDataProvider
    {
        private readonly IList<CbcBuildRespondent> _resps;

        public LCDataProvider
        (
            IList<CbcBuildRespondent> resps,
            CbcChoiceTaskNoneOption enumNone,
            IAttributeModel model
        )
        {
            _resps = resps;

            NoneOption = enumNone;

            AttributeModel = model;

            // The labels include the constant, plus a None term unless choice sets exclude None.
            VariableLabels = EffectsCodingHelpers.GetExpandedVariableLabels(AttributeModel, !(enumNone == CbcChoiceTaskNoneOption.ChoiceSetDoesNotIncludeNoneOption), includeConstant: true);

            // The count leaves out the constant but includes None on the same condition as the
            // labels, so it need not equal the number of labels.
            VariableCount = AttributeModel.GetCodedParameterCount(VariableCodingMethod.Effects, includeConstant: false, includeNone: !(enumNone == CbcChoiceTaskNoneOption.ChoiceSetDoesNotIncludeNoneOption));
        }

        public IEnumerable<string> VariableLabels { get; private set; }
        public int VariableCount { get; private set; }

        public IAttributeModel AttributeModel { get; }
        public CbcChoiceTaskNoneOption NoneOption { get; private set; }
        public VariableCodingMethod VariableCoding => VariableCodingMethod.Effects;
        public int RespondentCount => _resps.Count;

        public CbcBuildRespondent GetRespondent(int idx)
        {
            return _resps[idx];
        }
    }
}
