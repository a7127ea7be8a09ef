/*
 * Request model for the download_all action, carrying only the inherited study name and admin
 * credentials as form fields.
 */
namespace BRASATEC.Desktop.ApiProvider.AdminModule.Models;

using System.Diagnostics.CodeAnalysis;

[ExcludeFromCodeCoverage]
public class DownloadAllRequestModel : NeedsDbApiRequest
{
    #region Overrides of ApiRequest

    /// <summary>
    /// Gets the action.
    /// </summary>
    /// <value>The action.</value>
    public override string Action { get; } = "download_all";

    #endregion
}
