/*
 * Prism publish/subscribe event that delivers a RefreshSurveySettingsDelay payload to its
 * subscribers.
 */
using Prism.Events;

namespace BRASATEC.LighthouseStudio.Core.ViewModels.SurveySettings;

public class RefreshSurveySettingsPreviewEvent : PubSubEvent<RefreshSurveySettingsDelay>
{
}
