using System.Collections.ObjectModel;
using System.Linq;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;

namespace BRASATEC.Desktop.Wpf.NotificationBanners
{
    /// <summary>
    /// Holds the banners published on the event aggregator, one per ID, in the order they came.
    /// Choosing a button on a banner publishes the action and takes the banner away.
    /// </summary>
    public class NotificationBannersViewModel : BindableBase
    {
        // The action the "More Info" button reports, in the form its readers check.
        public const string MoreInfoAction = "Constant@MoreInfo";

        private readonly IEventAggregator _eventAggregator;

        public NotificationBannersViewModel(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            ActionCommand = new DelegateCommand<(NotificationBannerInfo Banner, string Action)?>(p => Act(p.Value.Banner, p.Value.Action), p => p.HasValue);
            _eventAggregator?.GetEvent<PublishNotificationBannerEvent>().Subscribe(Add, ThreadOption.UIThread, true);
        }

        public ObservableCollection<NotificationBannerInfo> Banners { get; } = new ObservableCollection<NotificationBannerInfo>();

        public NotificationBannerInfo CurrentBanner => Banners.FirstOrDefault();

        public bool HasBanners => Banners.Count > 0;

        public DelegateCommand<(NotificationBannerInfo Banner, string Action)?> ActionCommand { get; }

        /// <summary>
        /// A banner with the ID of one already shown replaces it.
        /// </summary>
        public void Add(NotificationBannerInfo banner)
        {
            var existing = Banners.FirstOrDefault(b => b.ID == banner.ID);
            if (existing != null)
            {
                Banners[Banners.IndexOf(existing)] = banner;
            }
            else
            {
                Banners.Add(banner);
            }

            Changed();
        }

        /// <summary>
        /// Publishes the chosen action; any action but <see cref="MoreInfoAction"/> closes the banner.
        /// </summary>
        public void Act(NotificationBannerInfo banner, string action)
        {
            _eventAggregator?.GetEvent<NotificationBannerActionEvent>().Publish(new NotificationBannerActionParameters(banner.ID, action));
            if (action != MoreInfoAction)
            {
                Banners.Remove(banner);
                Changed();
            }
        }

        private void Changed()
        {
            RaisePropertyChanged(nameof(CurrentBanner));
            RaisePropertyChanged(nameof(HasBanners));
        }
    }
}
