/*
 * Delay choice for a study settings refresh: none or normal.
 */
namespace StudySettings.ViewModels
{
	public enum RefreshStudySettingsDelay
	{
		None = 0,
		Normal = 1
	}
}
