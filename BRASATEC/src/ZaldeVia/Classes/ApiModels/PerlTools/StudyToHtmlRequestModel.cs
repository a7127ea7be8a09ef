/*
 * Request for study_to_html, posted without admin credentials. Bool flags are written through
 * ToString, so ShowQuestionNames = true sends show_question_names=True and false sends False, and
 * HtmlMode is sent as for_html. Null path, test id or study name strings are sent as empty values.
 */
using BRASATEC.ZaldeVia.Classes.ApiModels.AdminModule;

namespace BRASATEC.ZaldeVia.Classes.ApiModels.PerlTools
{
    public class StudyToHtmlRequestModel : ApiRequest
    {
        public override string Action { get; } = "study_to_html";

        [WebFormProperty("admin_path")]
        public string AdminPath { get; set; }

        [WebFormProperty("show_question_names")]
        public bool ShowQuestionNames { get; set; }

        [WebFormProperty("show_variable_names")]
        public bool ShowVariableNames { get; set; }

        [WebFormProperty("for_html")]
        public bool HtmlMode { get; set; }

        [WebFormProperty("graphics_path")]
        public string GraphicsPath { get; set; }

        [WebFormProperty("test_id")]
        public string TestId { get; set; }

        [WebFormProperty("studyname")]
        public string StudyName { get; set; }
    }
}
