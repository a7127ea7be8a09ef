/*
 * Deployment states of a hosted survey; fixed numbers set the value each numeric status maps to.
 */
namespace BRASATEC.Desktop.Data.Lighthouse.Publishing.HostedSurveys
{
    public enum HostedSurveyDeploymentStatus
    {
        NotDeployed = 0,
        Deploying = 1,
        Live = 2,
        DeployFailed = 3,
        Disabling = 4,
        PendingDeletion = 5,
    }
}
