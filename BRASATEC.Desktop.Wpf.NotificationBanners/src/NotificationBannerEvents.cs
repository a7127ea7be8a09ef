using Prism.Events;

namespace BRASATEC.Desktop.Wpf.NotificationBanners
{
    /// <summary>
    /// Asks every part that has a banner to publish it now.
    /// </summary>
    public class RequestNotificationBannersEvent : PubSubEvent
    {
    }

    /// <summary>
    /// Puts a banner on the banner view model.
    /// </summary>
    public class PublishNotificationBannerEvent : PubSubEvent<NotificationBannerInfo>
    {
    }

    /// <summary>
    /// Reports the button chosen on a banner (its ID and the button text);
    /// <see cref="NotificationBannersViewModel.MoreInfoAction"/> when the more-information link was chosen.
    /// </summary>
    public class NotificationBannerActionEvent : PubSubEvent<NotificationBannerActionParameters>
    {
    }
}
