/*
 * Request for new_errors_exist, carrying the study name and the admin credentials.
 */
namespace BRASATEC.ZaldeVia.Classes.ApiModels.AdminModule
{
    public class NewErrorsExistRequestModel : NeedsDbApiRequest
    {
        public override string Action { get; } = "new_errors_exist";
    }
}
