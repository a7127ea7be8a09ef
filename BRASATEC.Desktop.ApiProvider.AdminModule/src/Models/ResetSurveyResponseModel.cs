/*
 * Shares the apply-changes response fields, IsFinished and PasswordOffset.
 */
namespace BRASATEC.Desktop.ApiProvider.AdminModule.Models;

using System.Diagnostics.CodeAnalysis;

[ExcludeFromCodeCoverage]
public class ResetSurveyResponseModel : ApplyChangesResponseModel
{
}
