/*
 * Describes an API request whose Action is "get_projects"; the WebFormProperty attributes give the
 * form field names under which Email, Password and LoginOverride are sent.
 */
using BRASATEC.Desktop.LocalServer.Perl.Models;
using BRASATEC.Desktop.LocalServer.Perl;

namespace BRASATEC.ZaldeVia.Classes.ApiModels.Hosting
{
    public class GetProjectsRequestModel : ApiRequest
    {
        public override string Action { get; } = "get_projects";

        [WebFormProperty("email")]
        public string Email { get; set; }

        [WebFormProperty("password")]
        public string Password { get; set; }

        [WebFormProperty("loginoverride")]
        public int LoginOverride { get; set; }
    }
}
