/*
 * Request posted by GetStatus; its action is status and it sends only the inherited fields.
 */
namespace BRASATEC.Desktop.ApiProvider.AdminModule.Models;

using System.Diagnostics.CodeAnalysis;

[ExcludeFromCodeCoverage]
public class GetStatusRequestModel : NeedsDbApiRequest
{
    #region implemented abstract members of ApiRequest

    public override string Action { get; } = "status";

    #endregion
}
