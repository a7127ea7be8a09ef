/*
 * Prism pub-sub event that asks for the study settings preview to refresh, carrying a delay value.
 */
using Prism.Events;

namespace StudySettings.ViewModels
{
	public class RefreshStudySettingsPreviewEvent: PubSubEvent<RefreshStudySettingsDelay>
	{
	}
}
