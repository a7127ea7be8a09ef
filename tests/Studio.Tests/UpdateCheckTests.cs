/*
 * Runs the main view model's start-up version check against an in-process HTTP listener that
 * answers every request with a newer version, and counts those requests. Each test writes the
 * auto-check choice into its own settings file, then calls CheckAtStart one or more times with
 * settings reloaded from that file. Whatever the check records must therefore survive a save and
 * reload. The request count shows whether the server was asked, and the banners collected from the
 * event aggregator show what the user would see.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Wpf.Lighthouse.Modules.Application.ViewModels;
using BRASATEC.Desktop.Wpf.NotificationBanners;
using Prism.Events;
using Xunit;

namespace Studio.Tests
{
    /// <summary>
    /// The start-up update check as the main view model runs it, against an update server on this
    /// machine (the address in App.config) that offers a newer version.
    /// </summary>
    public class UpdateCheckTests : IDisposable
    {
        /// <summary>
        /// Settings key under which the auto-check choice is stored; each test sets or removes it
        /// before any check runs.
        /// </summary>
        private const string Key = "Application_Settings.AutoCheckForUpdates";
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own file name, and
        /// Dispose deletes that file.
        /// </summary>
        private readonly string _settingsFile = Path.Combine(Path.GetTempPath(), "updatecheck-" + Guid.NewGuid().ToString("N") + ".settings");
        private readonly HttpListener _updateServer = new HttpListener();
        /// <summary>
        /// Incremented on the listener's task with Interlocked and read by the tests after their
        /// checks have returned.
        /// </summary>
        private int _requests;

        public UpdateCheckTests()
        {
            LighthouseApplicationSingleton.Instance.Version = new Version(9, 14, 2, 0);
            _updateServer.Prefixes.Add("http://127.0.0.1:5183/");
            _updateServer.Start();
            // Serves requests on a background task for as long as the listener is open, giving the
            // same success reply each time, with 9.15.0 as both the latest version and the update.
            Task.Run(() =>
            {
                while (_updateServer.IsListening)
                {
                    // GetContext blocks until a request arrives, so the count rises only when a
                    // check actually calls the server.
                    var context = _updateServer.GetContext();
                    Interlocked.Increment(ref _requests);
                    const string newer = "{\"major\":9,\"minor\":15,\"build\":0,\"revision\":-1}";
                    var body = Encoding.UTF8.GetBytes("{\"Successful\":true,\"Model\":{\"Latest\":{\"Version\":" + newer + "},\"Update\":{\"Version\":" + newer + "}}}");
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            });
        }

        public void Dispose()
        {
            // Closing the listener ends the loop's IsListening condition; deleting the file leaves
            // no stored choice behind.
            _updateServer.Close();
            File.Delete(_settingsFile);
        }

        /// <summary>
        /// Runs the start-up check (no dialog) and the banner request the main view's start-up
        /// publishes after it; returns the banners shown.
        /// </summary>
        private List<NotificationBannerInfo> CheckAtStart(LighthouseApplicationSettings settings)
        {
            // The banners view model subscribes on the UI thread, which needs a synchronization context.
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            // Each start gets its own aggregator, so banners published during one call never reach
            // another call's list.
            var events = new EventAggregator();
            var banners = new List<NotificationBannerInfo>();
            // Subscribing on the publisher thread with a strong reference collects banners
            // synchronously, so they are in the list once Publish returns.
            events.GetEvent<PublishNotificationBannerEvent>().Subscribe(banners.Add, ThreadOption.PublisherThread, true);
            var viewModel = new MainViewModel(events, null, null, null, settings, null);

            // The check runs before the banner request, and the tests rely on that order for the
            // version banner to be among those returned.
            typeof(MainViewModel).GetMethod("CheckForNewerVersion", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(viewModel, new object[] { false });
            events.GetEvent<RequestNotificationBannersEvent>().Publish();
            return banners;
        }

        [Fact]
        public void OncePerWindowsSessionANewerVersionIsShownInABannerAtTheFirstStart()
        {
            // The choice is saved to the file, and each start below loads a new settings object
            // from that file, as a new program start would.
            var settings = new LighthouseApplicationSettings(_settingsFile);
            settings.SetSetting(Key, VersionCheckOptions.OncePerWindowsSession);
            settings.Save();

            var banners = CheckAtStart(new LighthouseApplicationSettings(_settingsFile));
            // A second start in the same session must neither call the server again nor show the
            // banner, which keeps the request count at 1.
            var again = CheckAtStart(new LighthouseApplicationSettings(_settingsFile));

            Assert.Equal(1, _requests);
            Assert.Equal("VersionUpdate", Assert.Single(banners).ID);
            Assert.Empty(again);
        }

        [Fact]
        public void OncePerInstallChecksAtTheFirstStartOfAVersionOnly()
        {
            var settings = new LighthouseApplicationSettings(_settingsFile);
            settings.SetSetting(Key, VersionCheckOptions.OncePerInstall);
            settings.Save();

            CheckAtStart(new LighthouseApplicationSettings(_settingsFile));
            var again = CheckAtStart(new LighthouseApplicationSettings(_settingsFile));
            // Raising the running version makes the next start the first start of a new version.
            // That start checks again, so the first and third starts give two requests in all.
            LighthouseApplicationSingleton.Instance.Version = new Version(9, 15, 0, 0);
            CheckAtStart(new LighthouseApplicationSettings(_settingsFile));

            Assert.Empty(again);
            Assert.Equal(2, _requests);
        }

        [Fact]
        public void AChoiceRemovedFromTheSettingsIsNotCheckedAtTheNextStart()
        {
            var settings = new LighthouseApplicationSettings(_settingsFile);
            settings.SetSetting(Key, VersionCheckOptions.OncePerWindowsSession);
            settings.Save();
            // Removing the key after it was saved leaves the file without a choice, and that must
            // act as if no choice was ever made: no request and no banner.
            settings = new LighthouseApplicationSettings(_settingsFile);
            settings.RemoveSetting(Key);
            settings.Save();

            var banners = CheckAtStart(new LighthouseApplicationSettings(_settingsFile));

            Assert.Equal(0, _requests);
            Assert.Empty(banners);
        }

        [Fact]
        public void WithNoChoiceStoredTheStartDoesNotCheck()
        {
            // Nothing has been written to the settings file, so no choice is stored and the start
            // must not contact the server.
            var banners = CheckAtStart(new LighthouseApplicationSettings(_settingsFile));

            Assert.Equal(0, _requests);
            Assert.Empty(banners);
        }
    }
}
