/*
 * Request that posts the reset_survey action for the configured study and admin login.
 */
namespace BRASATEC.Desktop.ApiProvider.AdminModule.Models;

using System.Diagnostics.CodeAnalysis;

[ExcludeFromCodeCoverage]
public class ResetSurveyRequestModel : NeedsDbApiRequest
{
    #region implemented abstract members of ApiRequest

    public override string Action { get; } = "reset_survey";

    #endregion
}
