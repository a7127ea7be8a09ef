using System.Collections.Generic;

namespace BRASATEC.Desktop.Wpf.NotificationBanners
{
    /// <summary>
    /// How a banner is shown: a line above the window's content, or a larger splash.
    /// </summary>
    public enum NotificationBannerType
    {
        Information,
        Warning,
        Error,
        Splash
    }

    /// <summary>
    /// One button of a banner; a call to action is shown as the main button.
    /// </summary>
    public class NotificationBannerAction
    {
        public string Text { get; set; }

        public bool IsCallToAction { get; set; }
    }

    /// <summary>
    /// A banner to show, identified by its ID in the action it reports back.
    /// </summary>
    public class NotificationBannerInfo
    {
        public string ID { get; set; }

        public string MainMessage { get; set; }

        public string AdditionalInfo { get; set; }

        public NotificationBannerType Type { get; set; }

        public bool ShowMoreInfo { get; set; }

        public string MoreInfoTooltip { get; set; }

        public IList<NotificationBannerAction> Options { get; set; }
    }

    /// <summary>
    /// The banner and the text of the button the user chose on it.
    /// </summary>
    public class NotificationBannerActionParameters
    {
        public NotificationBannerActionParameters(string id, string action)
        {
            ID = id;
            Action = action;
        }

        public string ID { get; }

        public string Action { get; }
    }
}
