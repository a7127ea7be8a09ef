/*
 * Two-state delay choice; None is 0, so it is the default.
 */
namespace StudySettings.Helpers
{
    public enum RefreshStudySettingsDelay
    {
        None,
        Normal
    }
}
