/*
 * Request whose action is fixed at construction: true gives pause and false gives unpause, so
 * SetSurveyClosed(true) pauses the survey.
 */
namespace BRASATEC.Desktop.ApiProvider.AdminModule.Models;

using System.Diagnostics.CodeAnalysis;

[ExcludeFromCodeCoverage]
public class PauseSurveyRequestModel : NeedsDbApiRequest
{
    private readonly string _action;

    public PauseSurveyRequestModel(bool closed)
    {
        _action = closed ? "pause" : "unpause";
    }

    #region implemented abstract members of ApiRequest

    public override string Action => _action;

    #endregion
}
