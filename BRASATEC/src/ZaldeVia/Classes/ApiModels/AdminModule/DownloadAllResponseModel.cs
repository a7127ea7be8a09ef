/*
 * Html has no JSON name attribute, so it binds to a field named Html.
 */
namespace BRASATEC.ZaldeVia.Classes.ApiModels.AdminModule
{
    public class DownloadAllResponseModel : ApiResponse
    {
        public string Html { get; set; }
    }
}
