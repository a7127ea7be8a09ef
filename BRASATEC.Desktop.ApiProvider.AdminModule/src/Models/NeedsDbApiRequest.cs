/*
 * Base of each request model here, adding the study name and admin login that the provider fills
 * on every call; WebFormProperty gives their form keys studyname, username and password.
 */
namespace BRASATEC.Desktop.ApiProvider.AdminModule.Models;

using System.Diagnostics.CodeAnalysis;
using LocalServer.Perl;
using BRASATEC.Desktop.LocalServer.Perl.Models;

[ExcludeFromCodeCoverage]
public abstract class NeedsDbApiRequest : ApiRequest
{
    #region Database properties

    [WebFormProperty("studyname")]
    public string StudyName { get; set; }

    [WebFormProperty("username")]
    public string AdminUsername { get; set; }

    [WebFormProperty("password")]
    public string AdminModifyPassword { get; set; }

    #endregion
}
