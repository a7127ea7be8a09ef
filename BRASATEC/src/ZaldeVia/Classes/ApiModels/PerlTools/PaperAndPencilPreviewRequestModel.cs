/*
 * Request for pnp_preview, sent without admin credentials. It carries its own studyname alongside
 * the admin and graphics paths, and null paths are written as empty values.
 */
using BRASATEC.ZaldeVia.Classes.ApiModels.AdminModule;

namespace BRASATEC.ZaldeVia.Classes.ApiModels.PerlTools {
    public class PaperAndPencilPreviewRequestModel : ApiRequest {
        
        public override string Action { get; } = "pnp_preview";

        [WebFormProperty("admin_path")]
        public string AdminPath { get; set; }

        [WebFormProperty("studyname")]
        public string StudyName { get; set; }

        [WebFormProperty("graphics_path")]
        public string GraphicsPath { get; set; }
    }
}
