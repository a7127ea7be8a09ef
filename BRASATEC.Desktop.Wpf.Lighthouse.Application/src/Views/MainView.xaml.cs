using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using Alphaleonis.Win32.Filesystem;
using Infragistics.Windows.DockManager;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using Prism.Events;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Licensing.LicenseManager;
using BRASATEC.Desktop.Wpf.Lighthouse.Application.Support;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.FeatureFlags;

namespace BRASATEC.Desktop.Wpf.Lighthouse.Application.Views
{
    /// <summary>
    /// Interaction logic for MainView.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class MainView : UserControl, IMainView
    {
        private const string WorkspaceKey = "MainWorkspace";

        /// <summary>
        /// HubSpot portal id setting key.
        /// </summary>
        private const string HubSpotPortalIdKey = "HubSpotPortalId";

        /// <summary>
        /// Optional URL to load the chat bot from instead of building the host page on the client.
        /// </summary>
        private const string HubSpotChatHostUrlKey = "HubSpotChatHostUrl";

        /// <summary>
        /// Virtual host name used to serve the locally built chat page from the WebView2 host folder.
        /// </summary>
        private const string HubSpotChatVirtualHostKey = "HubSpotChatVirtualHost";

        private const string DefaultHubSpotPortalId = "YOUR_HUBSPOT_PORTAL_ID";

        private const string DefaultHubSpotChatVirtualHost = "support-chat.example";

        private const string ChatHostFileName = "index.html";

        private const string ChatProductName = "LighthouseStudio";

        /// <summary>
        /// How often the chat identity is refreshed.
        /// </summary>
        private static readonly TimeSpan ChatIdentityRefreshInterval = TimeSpan.FromHours(10);

        private readonly ILicenseManager _licenseManager;

        private string _chatHostFolder;

        private bool _virtualHostMapped;

        private string _identificationScriptId;

        private bool _showingChatErrorPage;

        private DispatcherTimer _chatIdentityRefreshTimer;

        /// <summary>
        /// Builds the main view: fills the plugin import menu, listens for error-check requests and
        /// wires the support chat unless the chat feature flag is off.
        /// </summary>
        public MainView(IEventAggregator eventAggregator, ILicenseManager licenseManager)
        {
            InitializeComponent();
            // In the designer no services are injected, so everything after this point is skipped
            // and the license manager stays null.
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            _licenseManager = licenseManager;

            var importPlugins = LighthouseApplicationSingleton.Instance.ImportPlugins;

            if ((importPlugins != null) && (importPlugins.Count > 0))
            {
                // Add menu item commands
                _importFromPluginMenu.Visibility = Visibility.Visible;
                foreach (var plugin in importPlugins)
                {
                    var menuItem = new Infragistics.Controls.Menus.XamMenuItem();
                    menuItem.Header = plugin.MenuText;
                    menuItem.CommandParameter = plugin;
                    menuItem.Style = _importFromPluginMenu.Style;
                    // The binding walks to the view's DataContext at run time, so each item uses
                    // the view model's command, with its plugin passed as the parameter.
                    menuItem.SetBinding(Infragistics.Controls.Menus.XamMenuItem.CommandProperty, new Binding("DataContext.ImportFromPluginCommand") { Source = this });
                    _importFromPluginMenu.Items.Add(menuItem);
                }
            }
            else
            {
                // With no plugins, or a null list, the menu is hidden rather than left empty.
                _importFromPluginMenu.Visibility = Visibility.Collapsed;
            }

            // Listen to events
            eventAggregator.GetEvent<ProjectErrorCheckRequestedEvent>().Subscribe(() => _projectErrorsPane.BringIntoView());

            InitializeSupportChatBot();
        }

        /// <summary>
        /// Loads any saved workspace layout from the application settings.
        /// </summary>
        public void LoadLayout(ILighthouseApplicationSettings applicationSettings)
        {
            // Settings are reloaded before reading so a layout saved since the last load is picked
            // up.
            applicationSettings.Load();

            var storedLayout = applicationSettings.GetSetting<string>(WorkspaceKey, string.Empty);

            // Don't try loading the layout if its not set.
            if (!string.IsNullOrWhiteSpace(storedLayout))
            {
                // An empty or whitespace setting keeps the layout declared in XAML.
                _dockManager.LoadLayout(storedLayout);
            }
        }

        /// <summary>
        /// Saves the current workspace layout to the application settings.
        /// </summary>
        public void SaveLayout(ILighthouseApplicationSettings applicationSettings)
        {
            // Loading before setting keeps the other stored settings when the file is saved again.
            applicationSettings.Load();
            applicationSettings.SetSetting<string>(WorkspaceKey, _dockManager.SaveLayout());
            applicationSettings.Save();
        }

        /// <summary>
        /// Wires up the support chat bot, or hides it when the feature is disabled.
        /// </summary>
        private void InitializeSupportChatBot()
        {
            if (!FeatureFlags.IsEnabled("AISupportChatBot"))
            {
                _aiChatBotMenuItem.Visibility = Visibility.Collapsed;
                _supportBotPane.Visibility = Visibility.Collapsed;
                return;
            }

            // Keep the WebView2 user data in the temp folder.
            _supportBotWebView.CreationProperties = new CoreWebView2CreationProperties
            {
                UserDataFolder = Path.Combine(Alphaleonis.Win32.Filesystem.Path.GetTempPath(), "ZaldeViaView2UserData")
            };

            // The WebView2 core needs the control in the visual tree, so the chat starts on Loaded
            // rather than in the constructor.
            Loaded += OnLoadedInitializeChatBot;

            // Reset the support bot with the current identity whenever the user signs in or out.
            _licenseManager.Events.GetEvent<UserSignedInEvent>().Subscribe(OnSignInStateChanged, ThreadOption.UIThread);
            _licenseManager.Events.GetEvent<UserSignedOutEvent>().Subscribe(OnSignInStateChanged, ThreadOption.UIThread);
        }

        private async void OnLoadedInitializeChatBot(object sender, RoutedEventArgs e)
        {
            // Unhooked first because Loaded fires again each time the view is re-added, and the
            // chat must only initialise once.
            Loaded -= OnLoadedInitializeChatBot;

            try
            {
                // CoreWebView2 is null until this completes; the sign-in, refresh and error paths
                // check for that null to avoid running early.
                await _supportBotWebView.EnsureCoreWebView2Async();

                _supportBotWebView.CoreWebView2.Profile.PreferredTrackingPreventionLevel = CoreWebView2TrackingPreventionLevel.None;

                // Hooked before the first navigation so a failure of the first chat page also
                // falls back to the error page.
                _supportBotWebView.CoreWebView2.NavigationCompleted += OnChatBotNavigationCompleted;

                await ApplyIdentityAndLoadAsync();

                // Started only after a successful first load; when start-up fails no refresh timer
                // runs.
                StartChatIdentityRefreshTimer();
            }
            catch (Exception ex)
            {
                Trace.WriteLine($"{DateTime.Now} - Unable to initialize the support chat bot: {ex.Message}");
                ShowChatBotError();
            }
        }

        /// <summary>
        /// Starts the timer that periodically refreshes the chat identity; it is started only once.
        /// </summary>
        private void StartChatIdentityRefreshTimer()
        {
            // A second call must not add another timer or Tick handler.
            if (_chatIdentityRefreshTimer != null)
            {
                return;
            }

            _chatIdentityRefreshTimer = new DispatcherTimer { Interval = ChatIdentityRefreshInterval };
            _chatIdentityRefreshTimer.Tick += OnChatIdentityRefreshTick;
            _chatIdentityRefreshTimer.Start();
        }

        private async void OnChatIdentityRefreshTick(object sender, EventArgs e)
        {
            // Signed-out users have no token to refresh, and before the core exists there is
            // nothing to navigate.
            if (!_licenseManager.IsUserSignedIn || (_supportBotWebView.CoreWebView2 == null))
            {
                return;
            }

            try
            {
                await ApplyIdentityAndLoadAsync();
            }
            catch (Exception ex)
            {
                Trace.WriteLine($"{DateTime.Now} - Unable to refresh the support chat bot identity: {ex.Message}");
            }
        }

        /// <summary>
        /// Runs on the UI thread through the subscription option; the exception handler keeps this
        /// async void method from crashing the application.
        /// </summary>
        private async void OnSignInStateChanged()
        {
            if (_supportBotWebView.CoreWebView2 == null)
            {
                return;
            }

            try
            {
                await ApplyIdentityAndLoadAsync();
            }
            catch (Exception ex)
            {
                Trace.WriteLine($"{DateTime.Now} - Unable to re-identify the support chat bot visitor: {ex.Message}");
            }
        }

        private async Task ApplyIdentityAndLoadAsync()
        {
            // Cleared first so a failure of the page loaded now falls back to the error page
            // again, even after an earlier error.
            _showingChatErrorPage = false;

            var email = _licenseManager.IsUserSignedIn ? _licenseManager.UserName : null;

            // Without a visitor token the could-not-load message is shown instead of the chat.
            var jwtToken = _licenseManager.IsUserSignedIn ? await _licenseManager.GetFreshHubSpotVisitorTokenAsync() : null;

            // Covers both a signed-out user and a token call that returns nothing; either way the
            // chat page is not loaded.
            if (string.IsNullOrEmpty(jwtToken))
            {
                Trace.WriteLine($"{DateTime.Now} - Support chat bot has no HubSpot visitor token; showing the could-not-load message.");
                ShowChatBotError();
                return;
            }

            // Queue the identity before the chat widget loads so it is picked up during initialization.
            // Remove the previous identity script first so sign in/out doesn't stack duplicates.
            if (!string.IsNullOrEmpty(_identificationScriptId))
            {
                _supportBotWebView.CoreWebView2.RemoveScriptToExecuteOnDocumentCreated(_identificationScriptId);
                _identificationScriptId = null;
            }

            var identificationScript = HubSpotChatBot.BuildIdentificationScript(email, jwtToken);

            var addScriptResult = await _supportBotWebView.CoreWebView2.AddScriptToExecuteOnDocumentCreatedAsync(identificationScript);
            // The id is kept so the next call can remove this script before adding its own.
            _identificationScriptId = addScriptResult;

            // When ChatHostUrl is configured, load the chat bot from that page instead of building the host
            // page on the client.
            var chatHostUrl = System.Configuration.ConfigurationManager.AppSettings[HubSpotChatHostUrlKey];
            // A configured host page takes precedence; only otherwise is the local page written
            // and mapped.
            var chatPageUrl = !string.IsNullOrWhiteSpace(chatHostUrl) ? chatHostUrl : BuildLocalChatPageUrl();

            _supportBotWebView.CoreWebView2.Navigate(AppendProductInfo(chatPageUrl));
        }

        /// <summary>
        /// Appends the product name and version to the chat page URL as escaped query parameters.
        /// </summary>
        private static string AppendProductInfo(string url)
        {
            var version = LighthouseApplicationSingleton.Instance.Version.FormatAsString('.', true, false, false);

            var productParameters = "product=" + Uri.EscapeDataString(ChatProductName) + "&version=" + Uri.EscapeDataString(version);

            var separator = url.Contains("?") ? '&' : '?';

            return $"{url}{separator}{productParameters}";
        }

        /// <summary>
        /// Writes the chat host page into the WebView2 host folder, maps that folder to the virtual host
        /// and returns the page's <c>https</c> URL.
        /// </summary>
        private string BuildLocalChatPageUrl()
        {
            var portalId = System.Configuration.ConfigurationManager.AppSettings[HubSpotPortalIdKey];

            if (string.IsNullOrWhiteSpace(portalId))
            {
                portalId = DefaultHubSpotPortalId;
            }

            var virtualHost = System.Configuration.ConfigurationManager.AppSettings[HubSpotChatVirtualHostKey];

            if (string.IsNullOrWhiteSpace(virtualHost))
            {
                virtualHost = DefaultHubSpotChatVirtualHost;
            }

            // The folder path is computed once and reused on every later load.
            if (string.IsNullOrEmpty(_chatHostFolder))
            {
                _chatHostFolder = Path.Combine(Alphaleonis.Win32.Filesystem.Path.GetTempPath(), "BRASATECLighthouseSupportChat");
            }

            // The page is rewritten on every load so it reflects the portal id currently
            // configured.
            Directory.CreateDirectory(_chatHostFolder);
            File.WriteAllText(Path.Combine(_chatHostFolder, ChatHostFileName), HubSpotChatBot.BuildHostHtml(portalId));

            // The mapping is set only once per core; later loads reuse it with the same folder.
            if (!_virtualHostMapped)
            {
                _supportBotWebView.CoreWebView2.SetVirtualHostNameToFolderMapping(virtualHost, _chatHostFolder, CoreWebView2HostResourceAccessKind.Allow);
                _virtualHostMapped = true;
            }

            // The file name here matches ChatHostFileName.
            return "https://" + virtualHost + "/index.html";
        }

        /// <summary>
        /// Shows the could-not-load guidance in place of the (failed) chat bot page.
        /// </summary>
        private void ShowChatBotError()
        {
            if (_supportBotWebView.CoreWebView2 == null)
            {
                return;
            }

            // Set before navigating, so a failed navigation of this page does not trigger yet
            // another error page.
            _showingChatErrorPage = true;

            _supportBotWebView.CoreWebView2.NavigateToString(HubSpotChatBot.BuildErrorHtml("The support chat couldn't be loaded. Please check your internet connection and try again."));
        }

        /// <summary>
        /// Falls back to the could-not-load page when the chat bot page fails to navigate, unless that page
        /// is already being shown.
        /// </summary>
        private void OnChatBotNavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            // Without the flag, a failing error page would re-enter this handler and loop.
            if (!e.IsSuccess && !_showingChatErrorPage)
            {
                Trace.WriteLine($"{DateTime.Now} - Support chat bot navigation failed ({e.WebErrorStatus}); showing the could-not-load message.");
                ShowChatBotError();
            }
        }

        /// <summary>
        /// The pane may have been closed, so it is made visible before activating it.
        /// </summary>
        private void AiChatBotXamMenuItem_Click(object sender, EventArgs e)
        {
            _supportBotPane.Visibility = Visibility.Visible;
            _supportBotPane.Activate();
        }

        private void SurveyStatusMenuItem_Click(object sender, EventArgs e)
        {
            _surveyStatusPane.Visibility = Visibility.Visible;
            _surveyStatusPane.Activate();
        }
    }
}
