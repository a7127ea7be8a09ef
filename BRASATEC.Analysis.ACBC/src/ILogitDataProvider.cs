using System.Collections.Generic;
using BRASATEC.Data.Conjoint;

namespace BRASATEC.Analysis.ACBC
{
    /// <summary>
    /// Coded respondents and the model they were coded from, for the logit estimation.
    /// </summary>
    public interface ILogitDataProvider : ILogitSettings
    {
        IAttributeModel AttributeModel { get; }
        IEnumerable<OmittedLevelOption> OmittedLevels { get; }
        int NumVariables { get; }
        bool IncludeScreenerParameter { get; }
        int SummedAttribute { get; }
        int NumRespondents { get; }

        /// <summary>
        /// idx runs from 0 to NumRespondents - 1.
        /// </summary>
        BuildRespondent GetRespondent(int idx);
    }
}
