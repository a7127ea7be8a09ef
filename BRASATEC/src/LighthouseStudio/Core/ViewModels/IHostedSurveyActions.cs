/*
 * Seven void actions, each taking a hosted survey view model; OpenLink also takes the link to
 * open.
 */
namespace BRASATEC.LighthouseStudio.Core.ViewModels;

public interface IHostedSurveyActions
{
    void Upload(HostedSurveyViewModel survey);

    void Delete(HostedSurveyViewModel survey);

    void Test(HostedSurveyViewModel survey);

    void TogglePaused(HostedSurveyViewModel survey);

    void EditCollaborators(HostedSurveyViewModel survey);

    void EditDetails(HostedSurveyViewModel survey);

    void OpenLink(HostedSurveyViewModel survey, HostedSurveyLink link);
}
