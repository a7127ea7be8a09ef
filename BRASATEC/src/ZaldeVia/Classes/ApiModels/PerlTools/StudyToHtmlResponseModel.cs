/*
 * Reply to study_to_html. It adds no fields, so only result and error are read.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BRASATEC.ZaldeVia.Classes.ApiModels.AdminModule;
using BRASATEC.ZaldeVia.Classes.ApiModels.PerlTools;

namespace BRASATEC.ZaldeVia.Classes.ApiModels.PerlTools
{
    public class StudyToHtmlResponseModel : ApiResponse
    {
    }
}
