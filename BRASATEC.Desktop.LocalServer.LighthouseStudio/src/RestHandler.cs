/*
 * Sends HTTP requests for the desktop client and turns each kind of failure into a
 * RestHandlerException or HttpNotFoundException with a readable message. Every call gets its own
 * HttpClient from CreateClient, with a two-minute timeout, the system proxy and a product
 * User-Agent. The two POST paths share one order of checks: proxy authentication, then not found,
 * then any other non-success status, then content type, before the body is read. Request bodies
 * pass through RedactSensitiveContent before they are traced or attached to exceptions, and
 * ReadResponseContentAsync summarises the text of failing responses.
 */
using BRASATEC.Desktop.LocalServer.Perl;
using BRASATEC.Desktop.LocalServer.Perl.Models;
using BRASATEC.Desktop.LocalServer.Perl.RestHandler;
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace BRASATEC.Desktop.LocalServer.LighthouseStudio
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class RestHandler : IRestHandler
    {
        /// <summary>
        /// Applied as HttpClient.Timeout on every client; when it expires, the send throws
        /// TaskCanceledException, which the catch blocks report as a timeout.
        /// </summary>
        static readonly TimeSpan _defaultTimeout = TimeSpan.FromMinutes(2);

        const string JsonContentType = "application/json";
        const string JsonContentTypeUtf8 = "application/json; charset=utf-8";
        const string HtmlContentType = "text/html";
        /// <summary>
        /// Limit on response text attached to exceptions; longer bodies are cut and marked as
        /// truncated.
        /// </summary>
        const int MaxResponseContentLength = 4000;

        public async Task<HttpStatusCode> GetUrlStatusCode(string url)
        {
            try
            {
                using (var httpClient = CreateClient(_defaultTimeout))
                {
                    using (var response = await httpClient.GetAsync(url))
                    {
                        // Any status is returned, including error statuses; only transport
                        // failures and timeouts throw.
                        return response.StatusCode;
                    }
                }
            }
            catch (TaskCanceledException)
            {
                throw new RestHandlerException("Connection timed out while communicating with the server.");
            }
            catch (Exception exc)
            {
                throw new RestHandlerException("Failed testing URL " + url + ".", exc);
            }
        }

        public Task<TResponse> PostJsonApiCall<TRequest,TResponse>(string url, TRequest postBody, bool checkIsSuccess = true, CancellationToken cancellationToken = default)
            where TResponse : ApiResponse
            where TRequest : ApiRequest
        {
            // The body is turned into text twice: ToHttpContent for the wire, and ToString only
            // for tracing and error details.
            return PostApiCall<TResponse>(url, postBody.ToHttpContent(), postBody.ToString(), ensureJsonContentType: true, checkIsSuccess, cancellationToken);
        }

        public async Task<string> PostHtmlApiCall<TRequest>(string url, TRequest postBody, bool ensureHtmlContentType)
            where TRequest : ApiRequest
        {
            // Redacted once, so the trace and every exception carry the same redacted text.
            string redactedRequestBody = RedactSensitiveContent(postBody.ToString());
            try
            {
                using (var httpClient = CreateClient(_defaultTimeout))
                {
                    Trace.WriteLine($"POST {url}\nRequest body: {redactedRequestBody}");

                    using (var response = await httpClient.PostAsync(url, postBody.ToHttpContent()).ConfigureAwait(false))
                    {
                        // 407 is checked first so a proxy problem gets its own message instead of
                        // the generic status text.
                        if (response.StatusCode == HttpStatusCode.ProxyAuthenticationRequired)
                        {
                            throw new RestHandlerException("Unable to connect to " + url + " through system proxy or the proxy settings are incorrect.");
                        }
                        else if (response.StatusCode == HttpStatusCode.NotFound)
                        {
                            throw new HttpNotFoundException(url);
                        }
                        else if (!response.IsSuccessStatusCode)
                        {
                            // The response text is attached so the caller can show what the server
                            // said.
                            string responseContent = await ReadResponseContentAsync(response).ConfigureAwait(false);
                            throw new RestHandlerException($"The connection to {url} returned ({(int)response.StatusCode}) {response.ReasonPhrase}.") { RequestContent = redactedRequestBody, ResponseContent = responseContent };
                        }

                        if (ensureHtmlContentType)
                        {
                            string contentType = response.Content.Headers.ContentType?.MediaType;
                            // MediaType excludes any charset parameter, so a header of text/html;
                            // charset=utf-8 still passes.
                            if (contentType != HtmlContentType)
                            {
                                string responseContent = await ReadResponseContentAsync(response).ConfigureAwait(false);
                                throw new RestHandlerException("The connection to " + url + " returned an unexpected content type " + (contentType ?? "(none)") + " (expected text/html).") { RequestContent = redactedRequestBody, ResponseContent = responseContent };
                            }
                        }


                        string retVal = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

                        return retVal;
                    }
                }
            }
            catch (HttpRequestException exc)
            {
                // A DNS failure is reported as not found, the same as a 404, so callers can handle
                // both alike.
                if (exc.InnerException is System.Net.WebException webExc && webExc.Status == WebExceptionStatus.NameResolutionFailure)
                {
                    throw new HttpNotFoundException(url, webExc);
                }
                else
                {
                    throw new RestHandlerException("An error occurred while communicating with the server.", exc);
                }
            }
            catch (TaskCanceledException)
            {
                // This method takes no cancellation token, so every TaskCanceledException here is
                // treated as the client timeout.
                throw new RestHandlerException("Connection timed out while communicating with the server. Request Model(TRequest)");
            }
        }

        /// <summary>
        /// Shared by the JSON call; RestHandlerExceptions raised inside the try are not caught by
        /// the handlers below and reach the caller unchanged.
        /// </summary>
        async Task<TResponse> PostApiCall<TResponse>(string url, HttpContent httpContent, string postBodyForErrorsOnly, bool ensureJsonContentType, bool checkIsSuccess, CancellationToken cancellationToken)
        {
            string redactedRequestBody = RedactSensitiveContent(postBodyForErrorsOnly);
            try
            {
                using (var httpClient = CreateClient(_defaultTimeout))
                {
                    Trace.WriteLine($"POST {url}\nRequest body: {redactedRequestBody}");

                    // Both the caller's token and the client timeout can cancel the send.
                    using (var response = await httpClient.PostAsync(url, httpContent, cancellationToken)
                            .ConfigureAwait(false))
                    {
                        if (response.StatusCode == HttpStatusCode.ProxyAuthenticationRequired)
                        {
                            throw new RestHandlerException("Unable to connect to " + url + " through system proxy or the proxy settings are incorrect.");
                        }
                        else if (response.StatusCode == HttpStatusCode.NotFound)
                        {
                            throw new HttpNotFoundException(url);
                        }
                        else if (!response.IsSuccessStatusCode)
                        {
                            string responseContent = await ReadResponseContentAsync(response).ConfigureAwait(false);
                            throw new RestHandlerException($"The connection to {url} returned ({(int)response.StatusCode}) {response.ReasonPhrase}.") { RequestContent = redactedRequestBody, ResponseContent = responseContent };
                        }

                        if (ensureJsonContentType)
                        {
                            string contentType = response.Content.Headers.ContentType?.MediaType;
                            // Any other type, including a missing header, is rejected before
                            // deserialising.
                            if (contentType != JsonContentType && contentType != JsonContentTypeUtf8)
                            {
                                string responseContent = await ReadResponseContentAsync(response).ConfigureAwait(false);
                                throw new RestHandlerException("The connection to " + url + " returned an unexpected content type " + (contentType ?? "(none)") + " (expected application/json).") { RequestContent = redactedRequestBody, ResponseContent = responseContent };
                            }
                        }

                        // ReadAsAsync deserialises the body using the System.Net.Http.Formatting
                        // media formatters.
                        TResponse retVal = await response.Content.ReadAsAsync<TResponse>().ConfigureAwait(false);

                        // TResponse has no constraint here, so the type test both casts and skips
                        // the check for a null body; passing checkIsSuccess false leaves IsSuccess
                        // for the caller to inspect.
                        if (checkIsSuccess && retVal is ApiResponse baseResponse && !baseResponse.IsSuccess)
                        {
                            throw new RestHandlerException("The server at " + url + " returned the following error message: " + baseResponse.Error) { RequestContent = redactedRequestBody };
                        }

                        return retVal;
                    }
                }
            }
            catch (HttpRequestException exc)
            {
                if (exc.InnerException is System.Net.WebException webExc && webExc.Status == WebExceptionStatus.NameResolutionFailure)
                {
                    throw new HttpNotFoundException(url, webExc);
                }
                else
                {
                    throw new RestHandlerException("An error occurred while communicating with the server.", exc);
                }
            }
            catch (TaskCanceledException) when (!cancellationToken.IsCancellationRequested)
            {
                // A cancellation requested by the caller is deliberate and is not reported as a timeout.
                throw new RestHandlerException("Connection timed out while communicating with the server. Response Model(" + typeof(TResponse).Name + ")");
            }
        }

        /// <summary>
        /// Used only on failing responses; it returns null rather than throwing, so a read error
        /// never replaces the status error being built.
        /// </summary>
        static async Task<string> ReadResponseContentAsync(HttpResponseMessage response)
        {
            try
            {
                string content = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (string.IsNullOrWhiteSpace(content))
                {
                    return null;
                }

                content = content.Trim();
                // Example: a 5000-character body keeps its first 4000 characters followed by '...
                // [truncated, 5000 total characters]'.
                if (content.Length > MaxResponseContentLength)
                {
                    content = $"{content.Substring(0, MaxResponseContentLength)}... [truncated, {content.Length} total characters]";
                }

                return content;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Request bodies are form-encoded and may carry credentials (eg. the login
        /// form's password field), so redact any such field before the body is traced,
        /// attached to an exception, or shown in an error dialog.
        /// </summary>
        static string RedactSensitiveContent(string requestContent)
        {
            // Null and empty input are returned unchanged.
            if (string.IsNullOrEmpty(requestContent))
            {
                return requestContent;
            }

            // A field counts only at the start or right after &, so 'user=a&Password=x&b=2'
            // becomes 'user=a&Password=***REDACTED***&b=2', while 'oldpassword=x' is left as is.
            return Regex.Replace(requestContent, @"((?:^|&)password=)[^&]*", "$1***REDACTED***", RegexOptions.IgnoreCase);
        }

        HttpClient CreateClient(TimeSpan timeout)
        {
            // The client owns the handler (true) and disposes it with itself; redirects are
            // followed and the system default proxy is used.
            HttpClient retVal = new HttpClient(
                new HttpClientHandler
                {
                    AllowAutoRedirect = true,
                    Proxy = WebRequest.DefaultWebProxy
                },
                true);

            retVal.Timeout = timeout;

            Version osVersion = Environment.OSVersion.Version;
            // Example: version 10.0 on a 64-bit OS yields the suffix (Windows NT 10.0; WOW64); on
            // a 32-bit OS the WOW64 part is dropped.
            var productInfo = $"LighthouseStudio (Windows NT {osVersion.Major}.{osVersion.Minor}{(Environment.Is64BitOperatingSystem ? "; WOW64" : "")})";
            retVal.DefaultRequestHeaders.UserAgent.ParseAdd(productInfo);

            return retVal;
        }
    }
}
