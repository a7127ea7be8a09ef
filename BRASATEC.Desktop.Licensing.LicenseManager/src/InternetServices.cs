/*
 * Checks whether the configured account authority and license API endpoints can be reached, by
 * sending a blocking HTTP GET through the system default proxy with a ten-second timeout. Each
 * property read builds fresh OpenIdSettings, calls CheckAccountConnectivity and traces the result.
 * Nothing is cached, so every read makes a new request and can block its caller for up to the
 * timeout.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using PrideNex.Configuration;

namespace BRASATEC.Desktop.Licensing.LicenseManager
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    internal static class InternetServices
    {
        public static bool IsAccountWebsiteAvailable
        {
            get
            {
                var accountUri = new OpenIdSettings(ConfigFileType.PublicDesktopApp).AuthorityUri;
                bool result = CheckAccountConnectivity(accountUri,
                    TimeSpan.FromSeconds(10.0));
                Trace.WriteLine($"{DateTime.Now} - Check visit {accountUri} = {result}.");
                return result;
            }
        }

        public static bool IsLicenseApiAvailable
        {
            get
            {
                var licenseApiUri = new OpenIdSettings(ConfigFileType.PublicDesktopApp).LicenseApiBaseUri;
                bool result = CheckAccountConnectivity(licenseApiUri,
                    TimeSpan.FromSeconds(10.0));
                Trace.WriteLine($"{DateTime.Now} - Check visit {licenseApiUri} = {result}.");
                return result;
            }
        }

        /// <summary>
        /// Returns true only for a success status code. A non-success response, a timeout or any
        /// other exception is traced and yields false. The Uri is built before the try block, so a
        /// malformed address throws to the caller instead of returning false.
        /// </summary>
        private static bool CheckAccountConnectivity(string testurl, TimeSpan timeout)
        {
            var testUri = new Uri(testurl);
            var handler = new HttpClientHandler()
            {
                Proxy = WebRequest.DefaultWebProxy
            };

            bool result = false;
            var stopWatch = new Stopwatch();
            stopWatch.Start();

            // Passing true makes disposing the client also dispose the handler.
            var client = new HttpClient(handler, true);
            client.Timeout = timeout;
            using (var cancelSource = client)
            {
                try
                {
                    var proxyUrl = handler.Proxy.GetProxy(testUri);

                    Trace.WriteLine($"{DateTime.Now} URL {testurl} proxies to {proxyUrl}.");

                    // Blocks on the async call. When HttpClient hits its Timeout it throws an
                    // OperationCanceledException subtype, which the first catch below handles.
                    var message = client.GetAsync(testUri).GetAwaiter().GetResult();
                    if (message.IsSuccessStatusCode)
                    {
                        result = true;
                    }
                    else
                    {
                        // The body of a failed response is read only so it can be traced.
                        string errorContent = message.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                        Trace.WriteLine($"{DateTime.Now} Connection failure: {errorContent}");
                    }
                }
                catch (OperationCanceledException)
                {
                    Trace.WriteLine($"{DateTime.Now} Connection timed out.");
                }
                catch (Exception ex)
                {
                    Trace.WriteLine($"{DateTime.Now} Unexpected connection failure: {ex}");
                }
            }

            // The measured duration covers the proxy lookup, the request and any read of an error
            // body.
            stopWatch.Stop();

            Trace.WriteLine($"{DateTime.Now} Can connect: {result}.");
            Trace.WriteLine($"{DateTime.Now} Duration: {stopWatch.ElapsedMilliseconds} ms.");

            return result;
        }

    }
}
