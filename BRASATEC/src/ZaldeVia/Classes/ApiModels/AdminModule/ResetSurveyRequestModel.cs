/*
 * Request for reset_survey, carrying the study name and the admin credentials.
 */
namespace BRASATEC.ZaldeVia.Classes.ApiModels.AdminModule
{
    public class ResetSurveyRequestModel : NeedsDbApiRequest
    {
        public override string Action  { get; } = "reset_survey";
    }
}
