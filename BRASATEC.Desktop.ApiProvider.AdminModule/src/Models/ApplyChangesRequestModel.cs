/*
 * Request that posts the apply_changes action with only the inherited study and login fields.
 */
namespace BRASATEC.Desktop.ApiProvider.AdminModule.Models;

using System.Diagnostics.CodeAnalysis;

[ExcludeFromCodeCoverage]
public class ApplyChangesRequestModel : NeedsDbApiRequest
{
    #region implemented abstract members of ApiRequest

    public override string Action { get; } = "apply_changes";

    #endregion
}
