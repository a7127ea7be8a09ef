/*
 * Request for setup_check, carrying the study name and the admin credentials.
 */
namespace BRASATEC.ZaldeVia.Classes.ApiModels.AdminModule
{
    public class SetupCheckRequestModel : NeedsDbApiRequest
    {
        public override string Action { get; } = "setup_check";
    }
}
