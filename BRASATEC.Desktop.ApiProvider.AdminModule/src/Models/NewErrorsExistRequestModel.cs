/*
 * Request that posts the new_errors_exist action with only the inherited study and login fields.
 */
namespace BRASATEC.Desktop.ApiProvider.AdminModule.Models;

using System.Diagnostics.CodeAnalysis;

[ExcludeFromCodeCoverage]
public class NewErrorsExistRequestModel : NeedsDbApiRequest
{
    #region implemented abstract members of ApiRequest

    public override string Action { get; } = "new_errors_exist";

    #endregion
}
