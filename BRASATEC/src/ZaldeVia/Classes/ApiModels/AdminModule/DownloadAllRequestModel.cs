/*
 * Request for download_all, sending only the study name and the admin credentials.
 */
namespace BRASATEC.ZaldeVia.Classes.ApiModels.AdminModule
{
    public class DownloadAllRequestModel : NeedsDbApiRequest
    {
        public override string Action { get; } = "download_all";
    }
}
