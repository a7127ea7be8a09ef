/*
 * Request for add_passwords. PasswordOffset is sent as password_offset, and AddPasswords moves it
 * forward between calls.
 */
namespace BRASATEC.ZaldeVia.Classes.ApiModels.AdminModule
{
    public class AddPasswordsRequestModel : NeedsDbApiRequest
    {
        public override string Action { get; } = "add_passwords";

        [WebFormProperty("password_offset")]
        public long PasswordOffset { get; set; }
    }
}
