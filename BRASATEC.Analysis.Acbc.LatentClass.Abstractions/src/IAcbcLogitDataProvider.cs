/*
 * Supplies an estimator with the attribute model, omitted levels, variable count, screener and
 * summed-attribute options, and respondents fetched one at a time by index.
 */
using System.Collections.Generic;
using BRASATEC.Analysis.Acbc.Constraints;
using BRASATEC.Analysis.Build.Acbc.Legacy;
using BRASATEC.Data.Acbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;

namespace BRASATEC.Analysis.Acbc.LatentClass.Abstractions
{
    /// <summary>
    /// Extending IAcbcLogitSettings lets one object carry both the estimation settings and the data
    /// they apply to.
    /// </summary>
    public interface IAcbcLogitDataProvider : IAcbcLogitSettings
    {
        IAttributeModel AttributeModel { get; }

        IEnumerable<AcbcOmittedLevelOption> OmittedLevels { get; }

        int NumVariables { get; }

        bool IncludeScreenerParameter { get; }

        int SummedAttribute { get; }

        int NumRespondents { get; }


        AcbcBuildRespondent GetRespondent(int idx);
    }
}
