/*
 * Declares what logit estimation reads: the inherited ILogitSettings, plus the attribute model,
 * the None option, variable labels and respondents fetched by index. ILogitGradientUpdate is a
 * step rule that is initialized from the provider, asked for a direction from utilities and
 * gradient, and given each new pair through Update.
 */
using BRASATEC.Data.CBC;
using BRASATEC.Data.Conjoint;
using System.Collections.Generic;

namespace BRASATEC.Analysis.CBC
{
    public interface ILogitDataProvider : ILogitSettings
    {
        IAttributeModel AttributeModel { get; }
        ChoiceTaskNoneOption NoneOption { get; }

        IEnumerable<string> VariableLabels { get; }
        int NumVariables { get; }

        int NumRespondents { get; }
        BuildRespondent GetRespondent(int idx);
    }

    public interface ILogitGradientUpdate
    {
        void Initialize(ILogitDataProvider provider, double avgrespweight, double[] initialutilities);
        double[] ComputeDirection(double[] utilities, double[] gradient);
        void Update(double[] utilities, double[] gradient);
    }
}
