/*
 * Holds the editable security options of a survey (embedding, remote resources, CSRF token,
 * localhost headers, cookies over plain HTTP and a custom header block), reads them from a string
 * dictionary and writes them back through GetSettings under the same keys. Several setters rebuild
 * HeaderPreview through SecuritySettingsProcessor.GetHeaders, so the preview follows edits as they
 * happen. The custom header block can be replaced through a builder dialog whose view model is
 * kept between openings. The preview text can be copied to the clipboard.
 */
using System.Collections.Generic;
using System.Globalization;
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Extensions.Core;
using System;
using LighthouseStudio.Core.Classes;
using System.Linq;
using Prism.Events;
using BRASATEC.Desktop.Application.Abstractions;
using LighthouseStudio.Core.WPF.Views;


namespace BRASATEC.LighthouseStudio.Core.ViewModels.SurveySettings
{
    internal class SurveySettingsSecurityTabUserControlViewModel : BindableBase
    {
        private bool _enableEmbedding;
        private string _embeddingDomains;
        private bool _enableRemoteResources;
        private string _remoteResourceDomains;
        private bool _useCSRFToken = true;          // default is enabled
        private bool _useHeadersInLocalhost;
        private bool _enableCookiesOverHttp = false; // default is to only grant Cookies over https
        private string _headerPreview;

        /// <summary>
        /// Set only after the builder dialog is confirmed; later openings clone it, so a cancelled
        /// session leaves it untouched.
        /// </summary>
        private SecurityHeadersBuilderViewModel _securityHeadersBuilderViewModel = null;

        /// <summary>
        /// Builder state that is stored and returned under the SecurityHeadersBuilderData key, and
        /// passed to a new builder view model when none is held yet.
        /// </summary>
        public string SecurityHeadersBuilderData = "";

        private bool _enableCustomHeaders;
        private string _customHeaders;

        /// <summary>
        /// Reached only through the public constructor's chaining; it creates both commands before
        /// any property is assigned.
        /// </summary>
        private SurveySettingsSecurityTabUserControlViewModel()
        {
            CopyPreviewToClipboardCommand = new DelegateCommand(CopyPreviewToClipboard);
            OpenSecurityHeadersBuilderCommand = new DelegateCommand(OpenSecurityHeadersBuilder);
        }

        public SurveySettingsSecurityTabUserControlViewModel(IDictionary<string, string> securitySettings) : this()
        {
            // Header block used when there are no settings at all, and as the fallback for the
            // CustomHeaders key. Lines are joined with a newline, and the empty element leaves a
            // blank line between the policy line and the transport-security line.
            string securityHeadersDefault = string.Join(
                    "\n",
                    new string[] {
                        @"Cache-Control: no-cache, max-age=86400",
                        @"Content-Security-Policy: default-src 'self'; script-src 'nonce-[%NONCE()%]' 'strict-dynamic'; object-src 'none'; base-uri 'none'; style-src 'unsafe-inline' 'self'; form-action 'self'; frame-ancestors 'self'; img-src 'self' data:",
                        "",
                        @"Strict-Transport-Security: max-age=31536000; includeSubDomains",
                        @"X-Content-Type-Options: nosniff",
                        @"X-Frame-Options: SAMEORIGIN",
                        @"X-XSS-Protection: 1; mode=block"
                    }
                );
            // Each key is read with its own default. With no dictionary, only the strings and the
            // true-by-default flags are assigned, and the remaining flags keep their false field
            // values.
            if (securitySettings != null)
            {
                EnableEmbedding = securitySettings.GetValueAsType<bool>("EnableEmbedding", false);
                EmbeddingDomains = securitySettings.GetValueAsType<string>("EmbeddingDomains", string.Empty);
                EnableRemoteResources = securitySettings.GetValueAsType<bool>("EnableRemoteResources", false);
                RemoteResourceDomains = securitySettings.GetValueAsType<string>("RemoteResourceDomains", string.Empty);
                UseCSRFToken = securitySettings.GetValueAsType<bool>("UseCSRFToken", true);
                EnableCustomHeaders = securitySettings.GetValueAsType<bool>("EnableCustomHeaders", false);
                CustomHeaders = securitySettings.GetValueAsType<string>("CustomHeaders", securityHeadersDefault);
                UseHeadersInLocalhost = securitySettings.GetValueAsType<bool>("UseHeadersInLocalhost", true);
                EnableCookiesOverHttp = securitySettings.GetValueAsType<bool>("EnableCookiesOverHttp", false);
                SecurityHeadersBuilderData = securitySettings.GetValueAsType<string>("SecurityHeadersBuilderData", "");
            }
            else
            {
                EmbeddingDomains = string.Empty;
                RemoteResourceDomains = string.Empty;
                UseCSRFToken = true;
                UseHeadersInLocalhost = true;
                CustomHeaders = securityHeadersDefault;
            }

            // The setters above have already refreshed the preview several times on partly loaded
            // state. UseCSRFToken, UseHeadersInLocalhost, the custom header properties and
            // SecurityHeadersBuilderData never trigger a refresh, so this last build makes
            // HeaderPreview match the fully loaded settings.
            UpdateHeaderPreview();
        }

        /// <summary>
        /// Serialises the current state under the keys the constructor reads. Booleans use the
        /// invariant culture, so they come out as True or False, and null strings are stored as
        /// empty strings, so passing the result back to the constructor restores the same values.
        /// </summary>
        public IDictionary<string, string> GetSettings()
        {
            var retValue =
                new Dictionary<string, string>
                {
                    {"EnableEmbedding", EnableEmbedding.ToString(CultureInfo.InvariantCulture)},
                    {"EmbeddingDomains", EmbeddingDomains ?? string.Empty},
                    {"EnableRemoteResources", EnableRemoteResources.ToString(CultureInfo.InvariantCulture)},
                    {"RemoteResourceDomains", RemoteResourceDomains ?? string.Empty},
                    {"EnableCustomHeaders", EnableCustomHeaders.ToString(CultureInfo.InvariantCulture) },
                    {"CustomHeaders", CustomHeaders ?? string.Empty },
                    {"UseCSRFToken", UseCSRFToken.ToString(CultureInfo.InvariantCulture) },
                    {"UseHeadersInLocalhost", UseHeadersInLocalhost.ToString(CultureInfo.InvariantCulture) },
                    {"EnableCookiesOverHttp", EnableCookiesOverHttp.ToString(CultureInfo.InvariantCulture) },
                    {"SecurityHeadersBuilderData", SecurityHeadersBuilderData ?? string.Empty },
                };

            return retValue;
        }

        public bool EnableEmbedding
        {
            get => _enableEmbedding;
            set
            {
                // The preview is rebuilt after SetProperty even when the value did not change.
                SetProperty(ref _enableEmbedding, value);
                UpdateHeaderPreview();
            }
        }

        public string EmbeddingDomains
        {
            get => _embeddingDomains;
            set
            {
                SetProperty(ref _embeddingDomains, value);
                UpdateHeaderPreview();
            }
        }

        public bool EnableRemoteResources
        {
            get => _enableRemoteResources;
            set
            {
                SetProperty(ref _enableRemoteResources, value);
                UpdateHeaderPreview();
            }
        }

        public string RemoteResourceDomains
        {
            get => _remoteResourceDomains;
            set
            {
                SetProperty(ref _remoteResourceDomains, value);
                UpdateHeaderPreview();
            }
        }

        public bool UseHeadersInLocalhost
        {
            get => _useHeadersInLocalhost;
            set => SetProperty(ref _useHeadersInLocalhost, value);
        }

        public bool EnableCookiesOverHttp
        {
            get => _enableCookiesOverHttp;
            set
            {
                SetProperty(ref _enableCookiesOverHttp, value);
                UpdateHeaderPreview();
            }
        }

        public bool UseCSRFToken
        {
            get => _useCSRFToken;
            set => SetProperty(ref _useCSRFToken, value);
        }


        public string HeaderPreview
        {
            get => _headerPreview;
            set => SetProperty(ref _headerPreview, value);
        }

        private void UpdateHeaderPreview()
        {
            // Rebuilds the whole preview from the current property values on every call, so the
            // order in which setters run does not matter for the final text.
            HeaderPreview = SecuritySettingsProcessor.GetHeaders(this, true);
        }

        public DelegateCommand CopyPreviewToClipboardCommand { get; }
        public DelegateCommand OpenSecurityHeadersBuilderCommand { get; }

        private void CopyPreviewToClipboard()
        {
            // Copies the preview text exactly as it was last built.
            System.Windows.Clipboard.SetText(HeaderPreview);
        }
        public bool EnableCustomHeaders
        {
            get => _enableCustomHeaders;
            set => SetProperty(ref _enableCustomHeaders, value);
        }

        public string CustomHeaders
        {
            get => _customHeaders;
            set => SetProperty(ref _customHeaders, value);
        }

        private void OpenSecurityHeadersBuilder()
        {
            // Creating a new builder will overwrite the existing builder
            // Use a temp builder, and only if the user selects ok will the builder be set.
            SecurityHeadersBuilder temporaryBuilder = null;
            try
            {
                // A clone keeps the state of the last confirmed session while isolating the new
                // edits. The first opening instead starts from the saved
                // SecurityHeadersBuilderData and the local test server's port number.
                SecurityHeadersBuilderViewModel temporaryBuilderViewModel = _securityHeadersBuilderViewModel != null ? _securityHeadersBuilderViewModel.Clone() : new SecurityHeadersBuilderViewModel(SecurityHeadersBuilderData, LighthouseApplicationSingleton.Instance.LocalTestServer.PortNumber);
                temporaryBuilder = new SecurityHeadersBuilder()
                {
                    DataContext = temporaryBuilderViewModel
                };
                // The web view control belongs to the window, so it can only be handed to the view
                // model after the window has been constructed.
                temporaryBuilderViewModel.SetWebView(temporaryBuilder.webView2);

                bool selectedOption = LighthouseApplicationSingleton.Instance.DialogService.Show(temporaryBuilder, true).Value;

                // Only a positive result commits anything; otherwise the temporary window and view
                // model are simply dropped.
                if (selectedOption)
                {
                    // Keeping this view model means the next opening clones this session.
                    // CustomHeaders and the builder data are updated together, so GetSettings
                    // saves a matching pair.
                    _securityHeadersBuilderViewModel = temporaryBuilderViewModel;
                    CustomHeaders = temporaryBuilderViewModel.SecurityHeaders;
                    SecurityHeadersBuilderData = temporaryBuilderViewModel.AppState;
                }
            }
            catch (Exception exception)
            {
                // The window is null if the failure happened while building the view model, hence
                // the null check; the error message is then shown through the dialog service.
                temporaryBuilder?.Close();
                LighthouseApplicationSingleton.Instance.DialogService.Present("The following error occurred: " + exception.Message);
            }
        }
    }
}
