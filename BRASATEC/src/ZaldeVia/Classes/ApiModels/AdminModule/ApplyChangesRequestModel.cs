/*
 * Request for apply_changes, carrying only the study name and the admin credentials.
 */
namespace BRASATEC.ZaldeVia.Classes.ApiModels.AdminModule
{
    public class ApplyChangesRequestModel : NeedsDbApiRequest
    {
        public override string Action { get; } = "apply_changes";
    }
}
