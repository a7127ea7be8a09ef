/*
 * Request sent with the get_version action and the inherited study credentials.
 */
namespace BRASATEC.ZaldeVia.Classes.ApiModels.AdminModule
{
    public class GetPerlVersionRequestModel : NeedsDbApiRequest
    {
        public override string Action { get; } = "get_version";
    }
}
