/*
 * Supplies respondents and fixed estimation settings to the logit estimation through two
 * interfaces. The variable count is worked out once in the constructor from the attribute model,
 * the omitted-level options and the screener flag. The other settings are constants, and
 * respondents are read straight from the list passed in.
 */
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Analysis.Acbc.Constraints;
using BRASATEC.Analysis.Acbc.LatentClass;
using BRASATEC.Analysis.Build.Acbc.Legacy;
using BRASATEC.Data.Acbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Data.VariableCoding.Abstractions;

namespace BRASATEC.Analysis.Acbc.InteractionSearch
{
    internal class LogitDataProvider : IAcbcLogitDataProvider, IAcbcLogitSettings
    {
        private readonly IList<AcbcBuildRespondent> _respondents;

        public IAttributeModel AttributeModel { get; }
        public IList<AcbcOmittedLevelOption> OmittedLevels { get; }
        public int NumVariables { get; }
        public bool IncludeScreenerParameter { get; }
        public int SummedAttribute => 0;
        public int NumRespondents => _respondents.Count;

        public LogitDataProvider(IList<AcbcBuildRespondent> respondents, bool includeScreener, IAttributeModel attributeModel, IEnumerable<AcbcOmittedLevelOption> omittedLevels)
        {
            _respondents = respondents;
            IncludeScreenerParameter = includeScreener;
            AttributeModel = attributeModel;
            OmittedLevels = omittedLevels.ToArray();

            // The effects-coded count gets one more variable for each attribute that is not
            // numerically coded, has neutral rank order and is marked OmittedFromUsed, plus one
            // for the screener. For example, 10 effects-coded parameters, two such attributes and
            // a screener give 13.
            int numVariables = attributeModel.GetCodedParameterCount(VariableCodingMethod.Effects);
            for (int i = 0; i < AttributeModel.Count; ++i)
            {
                // OmittedLevels is indexed by attribute position, so it needs at least
                // AttributeModel.Count entries.
                if (AttributeModel.AttributeCodingMethods[i] != AttributeCodingMethod.NumericValue &&
                    AttributeModel[i].RankOrder == AttributeRankOrder.Neutral &&
                    OmittedLevels.ToArray()[i] == AcbcOmittedLevelOption.OmittedFromUsed)
                {
                    ++numVariables;
                }
            }

            if (includeScreener)
            {
                ++numVariables;
            }

            NumVariables = numVariables;
        }

        public AcbcLogitReportDetail ReportDetail => AcbcLogitReportDetail.ParametersOnly;

        public double StepValue => 1;
        public int MaxIterations => 100;
        public double ConvergenceLimit => 0.00001;
        public IList<AcbcConstraint> Constraints => null;

        public AcbcBuildRespondent GetRespondent(int idx)
        {
            return _respondents[idx];
        }
    }
}
