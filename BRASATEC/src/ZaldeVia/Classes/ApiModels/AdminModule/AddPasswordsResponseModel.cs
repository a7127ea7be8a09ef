/*
 * Same reply shape as apply_changes, including the password_offset that drives the AddPasswords
 * loop.
 */
namespace BRASATEC.ZaldeVia.Classes.ApiModels.AdminModule
{
    public class AddPasswordsResponseModel : ApplyChangesResponseModel
    {
    }
}
