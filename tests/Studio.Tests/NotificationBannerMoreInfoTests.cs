using System.Collections.Generic;
using System.Threading;
using BRASATEC.Desktop.Wpf.NotificationBanners;
using Prism.Events;
using Xunit;

namespace Studio.Tests
{
    /// <summary>
    /// A banner's More Info button as the main view passes it on: the action it reports must be
    /// the one the main view model's telemetry banner handler reads, and the banner stays.
    /// </summary>
    public class NotificationBannerMoreInfoTests
    {
        [Fact]
        public void MoreInfoReportsTheActionTheMainViewModelReadsAndKeepsTheBanner()
        {
            // The banners view model subscribes on the UI thread, which needs a synchronization context.
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            var events = new EventAggregator();
            var actions = new List<NotificationBannerActionParameters>();
            events.GetEvent<NotificationBannerActionEvent>().Subscribe(actions.Add);
            var banners = new NotificationBannersViewModel(events);
            var banner = new NotificationBannerInfo { ID = "TelemetryInfo", ShowMoreInfo = true };
            banners.Add(banner);

            banners.Act(banner, NotificationBannersViewModel.MoreInfoAction);

            // MainViewModel.TelemetryNotificationAction opens the usage-data page for this form.
            Assert.StartsWith("Constant@MoreInfo", Assert.Single(actions).Action);
            Assert.Same(banner, banners.CurrentBanner);
        }
    }
}
