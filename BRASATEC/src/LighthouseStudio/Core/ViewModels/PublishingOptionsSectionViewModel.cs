using Prism.Mvvm;

namespace BRASATEC.LighthouseStudio.Core.ViewModels
{
    /// <summary>
    ///     The Options section of the Publishing Manager: how often the UI checks for responses, and how often it checks on
    ///     a project the server is still building.
    /// </summary>
    public class PublishingOptionsSectionViewModel : BindableBase, IPublishingManagerSection
    {
        /// <summary>
        /// Both ranges are inclusive; a value outside them is pulled to the nearer bound rather
        /// than rejected, so the hint strings always describe what the setter will accept.
        /// </summary>
        public const int MinimumCompletesPollingIntervalMinutes = 1;
        public const int MaximumCompletesPollingIntervalMinutes = 60;
        public const int MinimumProjectCreationPollingIntervalSeconds = 5;
        public const int MaximumProjectCreationPollingIntervalSeconds = 300;

        public string Title => "Options";

        private int _completesPollingIntervalMinutes = 5;

        /// <summary>
        ///     How often the UI asks the server what a hosted survey has left to download.
        /// </summary>
        public int CompletesPollingIntervalMinutes
        {
            get => _completesPollingIntervalMinutes;
            // Clamping happens before SetProperty, so typing 0 stores 1 and typing 90 stores 60,
            // and a change notification is raised only if the clamped value differs from the
            // current one.
            set => SetProperty(ref _completesPollingIntervalMinutes, Clamp(value, MinimumCompletesPollingIntervalMinutes, MaximumCompletesPollingIntervalMinutes));
        }

        public string CompletesPollingIntervalHint => $"{MinimumCompletesPollingIntervalMinutes} to {MaximumCompletesPollingIntervalMinutes} minutes";

        private int _projectCreationPollingIntervalSeconds = 20;

        /// <summary>
        ///     How often the UI asks for the status of a hosted survey whose setup is still finishing.
        /// </summary>
        public int ProjectCreationPollingIntervalSeconds
        {
            get => _projectCreationPollingIntervalSeconds;
            set => SetProperty(ref _projectCreationPollingIntervalSeconds, Clamp(value, MinimumProjectCreationPollingIntervalSeconds, MaximumProjectCreationPollingIntervalSeconds));
        }

        public string ProjectCreationPollingIntervalHint => $"{MinimumProjectCreationPollingIntervalSeconds} to {MaximumProjectCreationPollingIntervalSeconds} seconds";

        /// <summary>
        /// Assumes minimum &lt;= maximum; with the constants above that always holds. Example:
        /// Clamp(3, 5, 300) is 5, Clamp(400, 5, 300) is 300.
        /// </summary>
        private static int Clamp(int value, int minimum, int maximum)
        {
            if (value < minimum)
            {
                return minimum;
            }

            return value > maximum ? maximum : value;
        }
    }
}
