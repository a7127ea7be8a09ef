/*
 * Reads a hosted survey's response counts and open state and opens or closes it, for the hosted
 * project the study's server settings select. Each public call first resolves the survey by
 * querying the hosting service with the encrypted account credentials and picking the entry named
 * by the selected account. It then fetches the survey's admin.html and parses its refresh redirect
 * to find the Admin Module CGI-BIN base URL. Finally it opens an Admin Module provider with the
 * settings' admin user. The resolved survey and the CGI-BIN URL are cached per instance, so only
 * the first call does those lookups. Failures surface as HostedSurveyStatusException carrying a
 * user-facing message.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using LighthouseStudio.Core.Classes.Upload;
using BRASATEC.Desktop.ApiProvider.AdminModule;
using BRASATEC.Desktop.ApiProvider.AdminModule.Models;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Publishing;
using BRASATEC.Desktop.Data.Lighthouse.Publishing.Api;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.LocalServer.LighthouseStudio;
using BRASATEC.Desktop.LocalServer.Perl.RestHandler;
using BRASATEC.ZaldeVia;
using BRASATEC.ZaldeVia.Extensions;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Live <see cref="IHostedSurveyStatusService"/>, backed by the hosting service "query" endpoint and
    /// the survey's Admin Module REST API, run against the hosted project the survey was published to.
    /// </summary>
    public class HostedSurveyStatusService : IHostedSurveyStatusService
    {
        /// <summary>Application-settings key holding the hosting host.</summary>
        private const string HostingLinkKey = "SawtoothHostingLink";

        /// <summary>Host used when no hosting link is configured.</summary>
        private const string DefaultHostingLink = "hosting.brightwave.example";

        /// <summary>Application-settings section holding the hosting credentials.</summary>
        private const string HostingSettingsSection = "WebUploadForm";

        /// <summary>Application-settings key (encrypted) holding the hosting account email.</summary>
        private const string HostingEmailKey = "hostingemail";

        /// <summary>Application-settings key (encrypted) holding the hosting account password.</summary>
        private const string HostingPasswordKey = "hostingpass";

        /// <summary>
        /// Credentials are held in plaintext and encrypted again only when posted to the hosting
        /// query in EnsureResolvedSurvey.
        /// </summary>
        private readonly ILighthouseProject _project;
        private readonly string _hostingHost;
        private readonly string _plaintextEmail;
        private readonly string _plaintextPassword;

        /// <summary>Overrides <see cref="ILighthouseProject.ServerSettings"/> when given.</summary>
        private readonly ServerSettings _serverSettingsOverride;

        /// <summary>
        /// Null until the first successful lookup unless the constructor was given one; a failed
        /// lookup leaves it null, so the next call retries.
        /// </summary>
        private HostedSurveyResponseModel _resolvedSurvey;
        /// <summary>
        /// Null means not yet extracted; set only after a redirect page has been parsed.
        /// </summary>
        private string _cgiBinUrl;

        /// <summary>
        /// Stores the arguments without validation; passing resolvedSurvey skips the hosting query
        /// on every call.
        /// </summary>
        public HostedSurveyStatusService(
            ILighthouseProject project,
            string hostingHost,
            string plaintextEmail,
            string plaintextPassword,
            ServerSettings serverSettings = null,
            HostedSurveyResponseModel resolvedSurvey = null)
        {
            _project = project;
            _hostingHost = hostingHost;
            _plaintextEmail = plaintextEmail;
            _plaintextPassword = plaintextPassword;
            _serverSettingsOverride = serverSettings;
            _resolvedSurvey = resolvedSurvey;
        }

        /// <summary>The server settings to act on — the override when given, else the project's own.</summary>
        private ServerSettings Settings
        {
            // With no override this reads the project's ServerSettings on each access, so a
            // changed selection is seen until the survey is cached.
            get { return _serverSettingsOverride ?? _project.ServerSettings; }
        }

        /// <summary>
        /// Builds a status service for <paramref name="project"/> from the configured hosting host and the
        /// stored hosting credentials.
        /// </summary>
        /// <param name="settings">The application settings holding the encrypted hosting credentials.</param>
        public static HostedSurveyStatusService Create(ILighthouseProject project, ILighthouseApplicationSettings settings)
        {
            (string plaintextEmail, string plaintextPassword) = ReadHostingCredentials(settings);
            // The fallback covers only a missing key, because ?? replaces null; a key present with
            // an empty value yields an empty host.
            string hostingHost = ConfigurationManager.AppSettings[HostingLinkKey] ?? DefaultHostingLink;
            return new HostedSurveyStatusService(project, hostingHost, plaintextEmail, plaintextPassword);
        }

        /// <summary>
        /// True when both hosting credentials are configured.
        /// </summary>
        public static bool HasHostingCredentials(ILighthouseApplicationSettings settings)
        {
            (string plaintextEmail, string plaintextPassword) = ReadHostingCredentials(settings);
            // Whitespace-only values count as missing, so both must hold visible text.
            return !string.IsNullOrWhiteSpace(plaintextEmail) && !string.IsNullOrWhiteSpace(plaintextPassword);
        }

        /// <summary>
        /// True when <paramref name="project"/> has a hosting project selected to publish to
        /// (<c>ServerSettings.BrasatecHostSelectedAccount</c>).
        /// </summary>
        public static bool HasSelectedHostingProject(ILighthouseProject project)
        {
            // A null project or null ServerSettings gives false instead of throwing.
            return project?.ServerSettings != null && !string.IsNullOrWhiteSpace(project.ServerSettings.BrasatecHostSelectedAccount);
        }

        /// <summary>
        /// Setting keys are the section and key joined by a dot. A null settings object yields two
        /// empty strings. Empty stored values skip decryption and stay empty.
        /// </summary>
        private static (string Email, string Password) ReadHostingCredentials(ILighthouseApplicationSettings settings)
        {
            if (settings == null)
                return (string.Empty, string.Empty);

            string encryptedEmail = settings.GetSetting<string>(HostingSettingsSection + "." + HostingEmailKey, string.Empty);
            string encryptedPassword = settings.GetSetting<string>(HostingSettingsSection + "." + HostingPasswordKey, string.Empty);
            string plaintextEmail = string.IsNullOrEmpty(encryptedEmail) ? string.Empty : AdminModuleCredentialsExtensions.DecryptHostingCredential(encryptedEmail);
            string plaintextPassword = string.IsNullOrEmpty(encryptedPassword) ? string.Empty : AdminModuleCredentialsExtensions.DecryptHostingCredential(encryptedPassword);
            return (plaintextEmail, plaintextPassword);
        }

        /// <summary>
        /// The steps run in a fixed order: the survey is needed for its web root, which locates the
        /// CGI-BIN URL that the provider is built on.
        /// </summary>
        public async Task<HostedSurveyStatus> GetStatusAsync(CancellationToken cancellationToken = default)
        {
            HostedSurveyResponseModel survey = EnsureResolvedSurvey();
            string cgiBinUrl = EnsureCgiBinUrl(survey);
            AdminModuleCredentials admin = Settings.AdminUser;

            // A new provider is built for each call and disposed when the using block ends.
            using (IAdminModuleApiProvider provider = new AdminModuleApiProvider(
                new RestHandler(), _project.GetProjectLabel(), cgiBinUrl, admin.UserName, admin.Password))
            {
                GetStatusResponseModel status;
                try
                {
                    status = await provider.GetStatus(cancellationToken).ConfigureAwait(false);
                }
                catch (HostedSurveyStatusException)
                {
                    // This exception already carries a specific user-facing message, so it is
                    // rethrown unchanged rather than replaced by the generic one.
                    throw;
                }
                catch (Exception exception)
                {
                    // Every other exception is wrapped with the same message, including an
                    // OperationCanceledException raised by the token.
                    throw new HostedSurveyStatusException(
                        "Survey information couldn't be accessed: the survey's Admin Module didn't respond. " +
                        "Please try again in a moment.", exception);
                }

                // The counts and open state come from the Admin Module response; the respondent
                // link is built locally from the web root and study path.
                return new HostedSurveyStatus
                {
                    Completes = status.Completes,
                    Incompletes = status.Incompletes,
                    Disqualifieds = status.Disqualifieds,
                    IsOpen = status.IsOpen,
                    SurveyUrl = BuildRespondentLink(survey)
                };
            }
        }

        /// <summary>
        /// Follows the same resolve-then-connect path as GetStatusAsync; true closes the survey and
        /// false reopens it.
        /// </summary>
        public async Task SetClosedAsync(bool closed, CancellationToken cancellationToken = default)
        {
            HostedSurveyResponseModel survey = EnsureResolvedSurvey();
            string cgiBinUrl = EnsureCgiBinUrl(survey);
            AdminModuleCredentials admin = Settings.AdminUser;

            using (IAdminModuleApiProvider provider = new AdminModuleApiProvider(
                new RestHandler(), _project.GetProjectLabel(), cgiBinUrl, admin.UserName, admin.Password))
            {
                try
                {
                    await provider.SetSurveyClosed(closed, cancellationToken).ConfigureAwait(false);
                }
                catch (HostedSurveyStatusException)
                {
                    throw;
                }
                catch (Exception exception)
                {
                    throw new HostedSurveyStatusException(
                        "The survey couldn't be " + (closed ? "closed" : "opened") + ". Please try again in a moment.", exception);
                }
            }
        }

        /// <summary>
        /// Returns the cached survey when present. Otherwise it requires a selected account, posts
        /// the encrypted credentials, and checks that the reply begins with the exact XML
        /// declaration. It then parses the reply and takes the first survey whose Name equals the
        /// selection, using a case-sensitive comparison.
        /// </summary>
        private HostedSurveyResponseModel EnsureResolvedSurvey()
        {
            if (_resolvedSurvey != null)
                return _resolvedSurvey;

            string selected = Settings?.BrasatecHostSelectedAccount;
            if (string.IsNullOrWhiteSpace(selected))
                throw new HostedSurveyStatusException("No Brightwave Hosting project is selected for this study.");

            Dictionary<string, string> postData = new Dictionary<string, string>
            {
                { "email", AdminModuleCredentialsExtensions.EncryptHostingCredential(_plaintextEmail) },
                { "password", AdminModuleCredentialsExtensions.EncryptHostingCredential(_plaintextPassword) }
            };

            // A false return is treated as a connection failure; the reply text is checked only
            // after a true return.
            if (!HostingServiceEndpointCalls.QueryHostedSurveys(_hostingHost, postData.MakePostData(), out string xmlResults))
                throw new HostedSurveyStatusException(
                    "Survey information couldn't be accessed: the hosting server couldn't be reached. " +
                    "Please check your internet connection and try again.");

            // A null reply, or one not starting with exactly this declaration, is reported as a
            // credentials problem.
            if (xmlResults == null || !xmlResults.StartsWith("<?xml version=\"1.0\" encoding=\"utf-8\"?>"))
                throw new HostedSurveyStatusException(
                    "Survey information couldn't be accessed. Please check your Brightwave Hosting credentials " +
                    "(Field ▸ Hosting Management).");

            HostedSurveysResponseModel hostedSurveys;
            try
            {
                hostedSurveys = HostedSurveysResponseModel.FromXmlString(xmlResults);
            }
            catch (Exception exception)
            {
                throw new HostedSurveyStatusException(
                    "Survey information couldn't be accessed: the hosting server returned an unexpected response.", exception);
            }

            // A null survey list also ends in the not-found error. If names repeat, the first
            // match wins.
            HostedSurveyResponseModel survey = hostedSurveys.HostedSurveys?
                .FirstOrDefault(s => s.Name == selected);
            if (survey == null)
                throw new HostedSurveyStatusException(
                    "The selected hosting project \"" + selected + "\" couldn't be found in your hosting account. " +
                    "It may have been renamed or removed.");

            _resolvedSurvey = survey;
            return survey;
        }

        /// <summary>
        /// Extracts the survey Admin Module CGI-BIN base URL from the redirect page the hosted survey's
        /// <c>admin.html</c> answers with.
        /// </summary>
        private string EnsureCgiBinUrl(HostedSurveyResponseModel survey)
        {
            // The URL is extracted once per instance and then reused.
            if (_cgiBinUrl != null)
                return _cgiBinUrl;

            string adminModuleLink = BuildAdminModuleLink(survey);
            if (!_project.GetWebPage(adminModuleLink, "GET", null, out string response, out string decorator, out _, null, CancellationToken.None))
                throw new HostedSurveyStatusException(
                    "Survey information couldn't be accessed: the survey's Admin Module couldn't be reached. " +
                    "The survey may not be published yet.");

            // Group 1 takes the refresh target up to its query string. The pattern matches only
            // when a studyname or hid_studyname parameter follows. For
            // content="0;url=cgi-bin/admin.pl?hid_studyname=s", group 1 is "cgi-bin/admin.pl".
            Regex linkFinder = new Regex(@"http-equiv=""refresh"" content=""0;url=([^?]+).*?(hid_)?studyname=([^&""]+).*?""", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            // The greedy group keeps everything before the last slash.
            Regex locationFinder = new Regex(@"(.*)/.*$");
            Match match = linkFinder.Match(response ?? string.Empty);
            if (!match.Success)
                throw new HostedSurveyStatusException(
                    "Survey information couldn't be accessed: the survey's Admin Module couldn't be located. " +
                    "The survey may not be published yet.");

            // Tracing with web root W and study path s1: W/s1/admin.html gives W/s1. Adding the
            // redirect target gives W/s1/cgi-bin/admin.pl, and the next line cuts that to
            // W/s1/cgi-bin.
            string newUrl = locationFinder.Match(adminModuleLink).Groups[1].Value + "/" + match.Groups[1].Value;
            _cgiBinUrl = locationFinder.Match(newUrl).Groups[1].Value;
            return _cgiBinUrl;
        }

        /// <summary>Builds the survey's Admin Module link — web root + study path + admin.html.</summary>
        private string BuildAdminModuleLink(HostedSurveyResponseModel survey)
        {
            // With no study path set, this gives the web root followed by /admin.html.
            return survey.FtpConnectionInfo.WebRootUrl + GetRemotePath() + @"/admin.html";
        }

        /// <summary>Builds the respondent link — web root + study path.</summary>
        private string BuildRespondentLink(HostedSurveyResponseModel survey)
        {
            return survey.FtpConnectionInfo.WebRootUrl + GetRemotePath();
        }

        /// <summary>
        /// The study's path within the hosting account, from
        /// <see cref="ServerSettings.BrasatecHostRemoteStudyPath"/>. Empty when none is set.
        /// </summary>
        private string GetRemotePath()
        {
            string remotePath = Settings?.BrasatecHostRemoteStudyPath;
            // The path is trimmed and given a leading slash, so " s1 " becomes "/s1"; a blank path
            // adds nothing.
            return string.IsNullOrWhiteSpace(remotePath) ? string.Empty : "/" + remotePath.Trim();
        }
    }
}
