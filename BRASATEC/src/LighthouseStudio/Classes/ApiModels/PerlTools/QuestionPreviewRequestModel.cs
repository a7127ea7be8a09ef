/*
 * Describes a request with the fixed action "preview_html" that carries a study name, a qst file,
 * a graphics path and a page number, each tagged with its form-field name through WebFormProperty.
 */
using BRASATEC.ZaldeVia.Classes.ApiModels;
using BRASATEC.ZaldeVia.Classes.ApiModels.AdminModule;

namespace BRASATEC.LighthouseStudio.Classes.ApiModels.PerlTools
{
    public class QuestionPreviewRequestModel : ApiRequest
    {
        public override string Action { get; } = "preview_html";

        [WebFormProperty("studyname")]
        public string StudyName { get; set; }

        [WebFormProperty("qst_file")]
        public string QstFile { get; set; }

        [WebFormProperty("graphics_path")]
        public string GraphicsPath { get; set; }

        [WebFormProperty("page_num")]
        public int PageNumber { get; set; }
    }
}
