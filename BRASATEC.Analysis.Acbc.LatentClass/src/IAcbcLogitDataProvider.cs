/*
 * Defines two contracts for logit estimation. The settings contract covers step size, iteration
 * limit, convergence limit, constraints and report detail. The data provider contract extends it
 * with the attribute model, omitted levels, parameter count, screener and summed-attribute
 * options, and indexed respondent access.
 */
using System.Collections.Generic;
using BRASATEC.Analysis.Acbc.Constraints;
using BRASATEC.Analysis.Build.Acbc.Legacy;
using BRASATEC.Data.Acbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;

namespace BRASATEC.Analysis.Acbc.LatentClass
{
    public interface IAcbcLogitSettings
    {
        AcbcLogitReportDetail ReportDetail { get; }
        double StepValue { get; }
        int MaxIterations { get; }
        double ConvergenceLimit { get; }
        IList<AcbcConstraint> Constraints { get; }
    }

    public interface IAcbcLogitDataProvider : IAcbcLogitSettings
    {
        IAttributeModel AttributeModel { get; }
        IList<AcbcOmittedLevelOption> OmittedLevels { get; }
        int NumVariables { get; }
        bool IncludeScreenerParameter { get; }
        int SummedAttribute { get; }
        int NumRespondents { get; }

        AcbcBuildRespondent GetRespondent(int idx);
    }
}
