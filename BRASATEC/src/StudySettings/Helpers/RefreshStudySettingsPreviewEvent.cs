/*
 * Prism event carrying the delay to apply before refreshing the study preview.
 */
namespace StudySettings.Helpers;

using Prism.Events;

public class RefreshStudySettingsPreviewEvent : PubSubEvent<RefreshStudySettingsDelay> { }
