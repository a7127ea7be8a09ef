/*
 * Read-only contract that supplies the attribute model, none option and variable coding method,
 * plus a respondent count and respondents fetched one at a time by index.
 */
using BRASATEC.Analysis.Build.Cbc.Legacy;
using BRASATEC.Analysis.Cbc.Constraints;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.VariableCoding.Abstractions;

namespace BRASATEC.Analysis.Cbc.LatentClass.Abstractions;

public interface ICbcLatentClassDataProvider
{
    IAttributeModel AttributeModel { get; }

    CbcChoiceTaskNoneOption NoneOption { get; }

    VariableCodingMethod VariableCoding { get; }

    int RespondentCount { get; }

    CbcBuildRespondent GetRespondent(int idx);
}
