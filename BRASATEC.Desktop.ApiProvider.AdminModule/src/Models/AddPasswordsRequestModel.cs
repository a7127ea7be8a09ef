/*
 * Request for the add_passwords action; PasswordOffset is posted as password_offset beside the
 * inherited fields and is rewritten between calls.
 */
namespace BRASATEC.Desktop.ApiProvider.AdminModule.Models;

using System.Diagnostics.CodeAnalysis;
using BRASATEC.Desktop.LocalServer.Perl;

[ExcludeFromCodeCoverage]
public class AddPasswordsRequestModel : NeedsDbApiRequest
{
    #region implemented abstract members of ApiRequest

    public override string Action { get; } = "add_passwords";

    #endregion

    [WebFormProperty("password_offset")]
    public long PasswordOffset { get; set; }
}
