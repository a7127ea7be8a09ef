/*
 * Four wizard steps numbered 0 to 3 in declaration order.
 */
namespace BRASATEC.LighthouseStudio.Core.ViewModels;

public enum PublishingWizardStep
{
    Details,
    Capi,
    Collaborators,
    Publish
}
