/*
 * Reply to pnp_preview; only result and error are read.
 */
using BRASATEC.ZaldeVia.Classes.ApiModels.AdminModule;

namespace BRASATEC.ZaldeVia.Classes.ApiModels.PerlTools
{
    public class PaperAndPencilPreviewResponseModel : ApiResponse
    {

    }
}
