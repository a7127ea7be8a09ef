/*
 * Edits a study's security settings, kept as a string-to-string dictionary, and shows a live
 * preview of the headers they produce. The constructor reads each key with a fallback default, or
 * sets defaults when no dictionary is given, and GetSettings writes every value back as a string.
 * Setters of the embedding, remote resource and cookie values recompute HeaderPreview through
 * SecuritySettingsProcessor. The custom header text can be typed directly or produced by a
 * separate builder dialog, whose state is kept so that it can be reopened.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Extensions.Core;
using LighthouseStudio.Core.Classes;
using LighthouseStudio.Core.WPF.Views;
using LighthouseStudio.Core.WPF.ViewModels.TabControl;
using SecurityHeadersBuilder = LighthouseStudio.Core.WPF.Views.SecurityHeadersBuilder;

namespace StudySettings.ViewModels
{
    internal class SurveySecuritySettingsViewModel : BindableBase
    {
        private bool _enableEmbedding;
        private string _embeddingDomains;
        private bool _enableRemoteResources;
        private string _remoteResourceDomains;
        private bool _useHeadersInLocalhost;
        private bool _enableCookiesOverHttp;
        private string _headerPreview;
		/// <summary>
		/// This is the last builder view model the user accepted; later openings edit a clone of
		/// it, so cancelling leaves it untouched.
		/// </summary>
		private SecurityHeadersBuilderViewModel _securityHeadersBuilderViewModel;

		private SurveySecuritySettingsViewModel()
        {
            CopyPreviewToClipboardCommand = new DelegateCommand(CopyPreviewToClipboard);
            OpenSecurityHeadersBuilderCommand = new DelegateCommand(OpenSecurityHeadersBuilder);
        }

        public SurveySecuritySettingsViewModel(IDictionary<string, string> securitySettings) : this()
        {
            // This is the fallback header text with one header per line; the empty entry leaves a
            // blank line between the Content-Security-Policy and Strict-Transport-Security lines.
            string defaultCustomHeaders = string.Join("\n", new List<string>
            {
                "Cache-Control: no-cache, max-age=86400",
                "Content-Security-Policy: default-src 'self'; script-src 'nonce-[%NONCE()%]' 'strict-dynamic'; object-src 'none'; base-uri 'none'; style-src 'unsafe-inline' 'self'; form-action 'self'; frame-ancestors 'self'; img-src 'self' data:",
                "",
                "Strict-Transport-Security: max-age=31536000; includeSubDomains",
                "X-Content-Type-Options: nosniff",
                "X-Frame-Options: SAMEORIGIN",
                "X-XSS-Protection: 1; mode=block"
            });

            // The fallback arguments match what the null branch leaves behind: booleans other than
            // UseCSRFToken and UseHeadersInLocalhost stay false, strings are empty, and
            // CustomHeaders gets the default text.
            if (securitySettings != null)
            {
                EnableEmbedding = securitySettings.GetValueAsType("EnableEmbedding", false);
                EmbeddingDomains = securitySettings.GetValueAsType("EmbeddingDomains", string.Empty);
                EnableRemoteResources = securitySettings.GetValueAsType("EnableRemoteResources", false);
                RemoteResourceDomains = securitySettings.GetValueAsType("RemoteResourceDomains", string.Empty);
                UseCSRFToken = securitySettings.GetValueAsType("UseCSRFToken", true);
                EnableCustomHeaders = securitySettings.GetValueAsType("EnableCustomHeaders", false);
                CustomHeaders = securitySettings.GetValueAsType("CustomHeaders", defaultCustomHeaders);
                UseHeadersInLocalhost = securitySettings.GetValueAsType("UseHeadersInLocalhost", true);
                EnableCookiesOverHttp = securitySettings.GetValueAsType("EnableCookiesOverHttp", false);
                SecurityHeadersBuilderData = securitySettings.GetValueAsType("SecurityHeadersBuilderData", "");
            }
            else
            {
                EmbeddingDomains = string.Empty;
                RemoteResourceDomains = string.Empty;
                UseCSRFToken = true;
                UseHeadersInLocalhost = true;
                CustomHeaders = defaultCustomHeaders;
            }

            // One final recompute runs after all values are set, because the setters of
            // UseCSRFToken, EnableCustomHeaders, CustomHeaders and UseHeadersInLocalhost do not
            // refresh the preview on their own.
            UpdateHeaderPreview();
        }

        /// <summary>
        /// Booleans are written with the invariant culture as True or False, and null strings
        /// become empty, so each of the ten keys is present with a non-null value.
        /// </summary>
        public IDictionary<string, string> GetSettings()
        {
            return new Dictionary<string, string>
            {
                ["EnableEmbedding"] = EnableEmbedding.ToString(CultureInfo.InvariantCulture),
                ["EmbeddingDomains"] = EmbeddingDomains ?? string.Empty,
                ["EnableRemoteResources"] = EnableRemoteResources.ToString(CultureInfo.InvariantCulture),
                ["RemoteResourceDomains"] = RemoteResourceDomains ?? string.Empty,
                ["EnableCustomHeaders"] = EnableCustomHeaders.ToString(CultureInfo.InvariantCulture),
                ["CustomHeaders"] = CustomHeaders ?? string.Empty,
                ["UseCSRFToken"] = UseCSRFToken.ToString(CultureInfo.InvariantCulture),
                ["UseHeadersInLocalhost"] = UseHeadersInLocalhost.ToString(CultureInfo.InvariantCulture),
                ["EnableCookiesOverHttp"] = EnableCookiesOverHttp.ToString(CultureInfo.InvariantCulture),
                ["SecurityHeadersBuilderData"] =  SecurityHeadersBuilderData ?? string.Empty
            };
        }

        public bool EnableEmbedding
        {
            get { return _enableEmbedding; }
            set
            {
                // SetProperty's result is ignored, so the preview is recomputed on every
                // assignment, even when the value is the same.
                SetProperty(ref _enableEmbedding, value);
                UpdateHeaderPreview();
            }
        }

        public string EmbeddingDomains
        {
            get { return _embeddingDomains; }
            set
            {
                SetProperty(ref _embeddingDomains, value);
                UpdateHeaderPreview();
            }
        }

        public bool EnableRemoteResources
        {
            get { return _enableRemoteResources; }
            set
            {
                SetProperty(ref _enableRemoteResources, value);
                UpdateHeaderPreview();
            }
        }

        public string RemoteResourceDomains
        {
            get { return _remoteResourceDomains; }
            set
            {
                SetProperty(ref _remoteResourceDomains, value);
                UpdateHeaderPreview();
            }
        }

        /// <summary>
        /// Unlike the embedding, remote resource and cookie setters, this setter does not recompute
        /// HeaderPreview.
        /// </summary>
        public bool UseHeadersInLocalhost
        {
            get { return _useHeadersInLocalhost; }
            set { SetProperty(ref _useHeadersInLocalhost, value); }
        }

        public bool EnableCookiesOverHttp
        {
            get { return _enableCookiesOverHttp; }
            set
            {
                SetProperty(ref _enableCookiesOverHttp, value);
                UpdateHeaderPreview();
            }
        }

        private bool _useCSRFToken = true;

        public bool UseCSRFToken
        {
            get { return _useCSRFToken; }
            set { SetProperty(ref _useCSRFToken, value); }
        }

        public string HeaderPreview
        {
            get { return _headerPreview; }
            set { SetProperty(ref _headerPreview, value); }
        }

        private void UpdateHeaderPreview()
        {
            // The whole view model is passed to GetHeaders with true as the second argument, and
            // the result replaces HeaderPreview and notifies bindings.
            HeaderPreview = SecuritySettingsProcessor.GetHeaders(this, true);
        }

        public DelegateCommand CopyPreviewToClipboardCommand { get; }

        private void CopyPreviewToClipboard()
        {
            Clipboard.SetText(HeaderPreview);
        }

		/// <summary>
		/// As a public field rather than a property, it raises no notification when changed; it
		/// holds the builder's AppState and is saved under the SecurityHeadersBuilderData key.
		/// </summary>
		public string SecurityHeadersBuilderData = "";

		public DelegateCommand OpenSecurityHeadersBuilderCommand { get; }

		private void OpenSecurityHeadersBuilder()
		{
			SecurityHeadersBuilder securityHeadersBuilder = null;

			try
			{

				// The first opening builds a view model from the saved data and later ones clone
				// the accepted one, so cancelled edits never reach
				// _securityHeadersBuilderViewModel.
				SecurityHeadersBuilderViewModel tempViewModel = _securityHeadersBuilderViewModel != null ? _securityHeadersBuilderViewModel.Clone() : new SecurityHeadersBuilderViewModel(SecurityHeadersBuilderData);

				securityHeadersBuilder = new SecurityHeadersBuilder
				{
					DataContext = tempViewModel
				};

				// The view model is handed the window's web view before the dialog is shown.
				tempViewModel.SetWebView(securityHeadersBuilder.webView2);

				var showFolderBrowserDialogResult = LighthouseApplicationSingleton.Instance.DialogService.Show(securityHeadersBuilder, true);

				// Only an accepted dialog adopts the edited view model and copies its header text
				// and state; otherwise the copy is dropped.
				if (showFolderBrowserDialogResult.Value)
				{
					_securityHeadersBuilderViewModel = tempViewModel;
					CustomHeaders = tempViewModel.SecurityHeaders;
					SecurityHeadersBuilderData = tempViewModel.AppState;
				}

			}
			catch (Exception e)
			{
				// A failure while building or showing the builder closes its window if one was
				// created, and the message is shown to the user instead of propagating.
				securityHeadersBuilder?.Close();
				LighthouseApplicationSingleton.Instance.DialogService.Present("The following error occurred: " + e.Message, dialogOption: UserInteractionOption.Ok, dialogIcon: UserInteractionIcon.Error);
			}
		}

		private bool _enableCustomHeaders;

        public bool EnableCustomHeaders
        {
            get { return _enableCustomHeaders; }
            set
            {
                SetProperty(ref _enableCustomHeaders, value);
            }
        }

        private string _customHeaders;

        public string CustomHeaders
        {
            get { return _customHeaders; }
            set
            {
                SetProperty(ref _customHeaders, value);
            }
        }
    }
}
