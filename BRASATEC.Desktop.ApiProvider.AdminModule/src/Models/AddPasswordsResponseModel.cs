/*
 * Reuses the apply-changes response shape, so its next offset comes from PasswordOffset.
 */
namespace BRASATEC.Desktop.ApiProvider.AdminModule.Models;

using System.Diagnostics.CodeAnalysis;

[ExcludeFromCodeCoverage]
public class AddPasswordsResponseModel : ApplyChangesResponseModel
{
}
