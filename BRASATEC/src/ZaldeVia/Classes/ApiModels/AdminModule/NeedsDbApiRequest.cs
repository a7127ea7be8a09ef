/*
 * Adds the study name, admin username and admin password to every request that derives from it,
 * sent as studyname, username and password.
 */
namespace BRASATEC.ZaldeVia.Classes.ApiModels.AdminModule
{
    public abstract class NeedsDbApiRequest : ApiRequest
    {
        [WebFormProperty("studyname")]
        public string StudyName { get; set; }

        [WebFormProperty("username")]
        public string AdminUsername { get; set; }

        [WebFormProperty("password")]
        public string AdminModifyPassword { get; set; }
    }
}
