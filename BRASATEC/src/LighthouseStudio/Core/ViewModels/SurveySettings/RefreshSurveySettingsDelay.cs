/*
 * Two delay choices that carry the numeric values 0 and 500 directly.
 */
namespace BRASATEC.LighthouseStudio.Core.ViewModels.SurveySettings;

public enum RefreshSurveySettingsDelay
{
    None = 0,
    Normal = 500,
}
