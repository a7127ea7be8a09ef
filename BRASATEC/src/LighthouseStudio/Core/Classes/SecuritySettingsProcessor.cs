/*
 * Builds the newline-separated block of HTTP security header lines for a survey from its security
 * settings. If custom headers are enabled and this is not a preview, the user's own lines are
 * returned as they are. Otherwise a fixed set of headers is combined with an X-Frame-Options
 * header and a Content-Security-Policy. The policy is built directive by directive from the
 * remote-resource and embedding settings, and the finished lines are sorted by their text.
 */
using System.Collections.Generic;
using System.Linq;
using BRASATEC.LighthouseStudio.Core.ViewModels.SurveySettings;

namespace LighthouseStudio.Core.Classes
{
    internal static class SecuritySettingsProcessor
    {
        public const string CacheControlHeader = "Cache-Control: no-cache, max-age=86400";
        public const string StrictTransportSecurityHeader = "Strict-Transport-Security: max-age=31536000; includeSubDomains";
        public const string XContentTypeOptionsHeader = "X-Content-Type-Options: nosniff";
        public const string DefaultContentSecurityPolicyHeader = "Content-Security-Policy: default-src 'self'; script-src 'nonce-[%NONCE()%]' 'strict-dynamic'; object-src 'none'; base-uri 'none'; style-src 'unsafe-inline' 'self'; form-action 'self'; frame-ancestors 'self'; img-src 'self' data:";
        public const string DefaultXFrameOptionsHeader = "X-Frame-Options: SAMEORIGIN";
        public const string DefaultXXssProtectionHeader = "X-XSS-Protection: 1; mode=block";
        public const string DefaultSetCookieHeader = "";

        public static string GetHeaders(IDictionary<string, string> securitySettings)
        {
            // This overload wraps the raw settings dictionary in the view model and always passes
            // isHeaderPreview as false, so custom headers are honoured here.
            return GetHeaders(new SurveySettingsSecurityTabUserControlViewModel(securitySettings), false);
        }

        /// <summary>
        /// Returns a security headers string based off the settings in the surveySecurityViewModel.
        /// </summary>
        /// <param name="viewModel">The view model representing the user settings.</param>
        /// <param name="isHeaderPreview">Whether or not this is the header preview popup (which ignores security custom header settings).</param>
        /// <returns>A security headers string as per specifications</returns>
        public static string GetHeaders(SurveySettingsSecurityTabUserControlViewModel viewModel, bool isHeaderPreview)
        {
            // Skip everything if Custom Headers are specified
            if (viewModel.EnableCustomHeaders && !isHeaderPreview)
            {
                // The split treats both \r and \n as separators and drops empty entries, so CRLF
                // endings and blank lines disappear. For example, "A\r\n\r\nB" is returned as
                // "A\nB".
                string[] customHeaders = viewModel.CustomHeaders.Split(new[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);

                return string.Join("\n", customHeaders);
            }

            // Always Active
            var headers = new List<string>()
                              {
                                  CacheControlHeader,
                                  StrictTransportSecurityHeader,
                                  XContentTypeOptionsHeader,
                                  DefaultXXssProtectionHeader,
                              };
            // The script-src entry also carries the object-src and base-uri directives, joined by
            // "; ". Once every entry is joined with "; ", these become separate directives. The
            // [%NONCE()%] tag is copied into the output literally.
            var csp = new[]
                          {
                              "default-src 'self'",
                              "script-src 'nonce-[%NONCE()%]' 'strict-dynamic'; object-src 'none'; base-uri 'none'",
                              "style-src 'unsafe-inline' 'self'",
                              "form-action 'self'"
                          }.ToList();

            // Setup remote resource stuff
            if (viewModel.EnableRemoteResources && !string.IsNullOrWhiteSpace(viewModel.RemoteResourceDomains))
            {
                // Domains are comma-separated and trimmed, so "a.com, b.com" gives font-src 'self'
                // a.com b.com, and the same list is used for frame-src and media-src.
                var domains = viewModel.RemoteResourceDomains.Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries)
                    .Select(x => x.Trim()).ToArray();
                
                csp.Add("font-src 'self' " + string.Join(" ", domains));
                csp.Add("frame-src 'self' " + string.Join(" ", domains));
                // data: is kept in img-src in both branches so that inline data-URI images still
                // load.
                csp.Add("img-src 'self' " + string.Join(" ", domains) + " data:");
                csp.Add("media-src 'self' " + string.Join(" ", domains));
            }
            else
            {
                csp.Add("font-src 'self'");
                csp.Add("frame-src 'self'");
                csp.Add("img-src 'self' data:");
                csp.Add("media-src 'self'");
            }

            if (viewModel.EnableEmbedding)
            {
                // Enabling embedding without any domains gives the same two entries as leaving
                // embedding disabled.
                if (string.IsNullOrWhiteSpace(viewModel.EmbeddingDomains))
                {
                    headers.Add(DefaultXFrameOptionsHeader);
                    csp.Add("frame-ancestors 'self'");
                }
                else
                {
                    var ancestors = viewModel.EmbeddingDomains.Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries)
                        .Select(x => x.Trim()).ToArray();
                    // ALLOW-FROM names a single origin, so only the first listed domain goes into
                    // X-Frame-Options, while frame-ancestors lists every domain.
                    headers.Add("X-Frame-Options: ALLOW-FROM " + ancestors.First());
                    csp.Add("frame-ancestors 'self' " + string.Join(" ", ancestors));
                }
            }
            else
            {
                headers.Add(DefaultXFrameOptionsHeader);
                csp.Add("frame-ancestors 'self'");
            }

            headers.Add("Content-Security-Policy: " + string.Join("; ", csp));
            // The lines are sorted by their text, so the result does not depend on the order they
            // were added. Cache-Control comes first and X-XSS-Protection comes last.
            return headers.Any() ? string.Join("\n", headers.OrderBy(x => x)) : string.Empty;
        }
    }
}
