/*
 * Reply to reset_survey, reusing the finished and password_offset fields of apply_changes.
 */
namespace BRASATEC.ZaldeVia.Classes.ApiModels.AdminModule
{
    public class ResetSurveyResponseModel : ApplyChangesResponseModel
    {

    }
}
