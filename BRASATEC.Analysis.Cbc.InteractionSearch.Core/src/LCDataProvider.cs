/*
 * Adapts a respondent list and an attribute model to the latent-class data-provider interface with
 * categorical effects coding fixed. Variable labels and count are computed once, at construction,
 * from the model and the none option.
 */
using BRASATEC.Analysis.Build.Cbc.Legacy;
using BRASATEC.Analysis.Cbc.LatentClass.Abstractions;
using BRASATEC.Analysis.Conjoint.Core;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Data.VariableCoding.Abstractions;
using System.Collections.Generic;

namespace BRASATEC.Analysis.Cbc.InteractionSearch.Core
{
    internal class LCDataProvider : ICbcLatentClassDataProvider
    {
        private readonly IList<CbcBuildRespondent> _resps;

        /// <summary>
        /// Every none option except NotPresent adds a None parameter to both the labels and the
        /// count, which keeps the two consistent.
        /// </summary>
        public LCDataProvider(IList<CbcBuildRespondent> resps, CbcChoiceTaskNoneOption enumNone, IAttributeModel model)
        {
            // Keeps a reference to the caller's list, so RespondentCount and GetRespondent reflect
            // any later changes to it.
            _resps = resps;
            NoneOption = enumNone;
            AttributeModel = model;

            VariableLabels = EffectsCodingHelpers.GetExpandedVariableLabels(AttributeModel,
                enumNone != CbcChoiceTaskNoneOption.NotPresent, true);
            VariableCount = AttributeModel.GetCodedParameterCount(VariableCodingMethod.CategoricalEffects, false,
                enumNone != CbcChoiceTaskNoneOption.NotPresent);
        }

        public IEnumerable<string> VariableLabels { get; private set; }
        public int VariableCount { get; private set; }
        public IAttributeModel AttributeModel { get; }
        public CbcChoiceTaskNoneOption NoneOption { get; private set; }

        public VariableCodingMethod VariableCoding => VariableCodingMethod.CategoricalEffects;


        public int RespondentCount => _resps.Count;

        public CbcBuildRespondent GetRespondent(int idx)
        {
            return _resps[idx];
        }
    }
}
