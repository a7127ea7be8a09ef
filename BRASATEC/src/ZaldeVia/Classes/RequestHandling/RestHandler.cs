/*
 * Sends HTTP GET and POST requests and turns transport, status, content-type and API-level
 * failures into RestHandlerException or HttpNotFoundException. Every call builds its own
 * HttpClient through CreateClient, with the system proxy, redirects followed and a two-minute
 * timeout, and disposes it once the response is read. PostJsonApiCall forwards to PostApiCall with
 * the JSON content-type check on. PostHtmlApiCall repeats the same status checks but returns the
 * body as a string.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using BRASATEC.ZaldeVia.Classes.ApiModels.AdminModule;
using BRASATEC.ZaldeVia.Classes.RequestHandling;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes.RequestHandling
{
	public class RestHandler : IRestHandler
	{
		private const string jsonContentType = "application/json";
		private const string jsonContentTypeUtf8 = "application/json; charset=utf-8";
		private const string htmlContentType = "text/html";

		/// <summary>
		/// Applied to every client from CreateClient; when it elapses the call throws
		/// TaskCanceledException, which each method reports as a timeout.
		/// </summary>
		private static readonly TimeSpan defaultTimeout = TimeSpan.FromMinutes(2); // Set a 2 minute timeout.

		/// <summary>
		/// Returns whatever status the server sends, including 4xx and 5xx, because GetAsync does
		/// not throw on them; only transport failures and timeouts become RestHandlerException.
		/// </summary>
		public async Task<HttpStatusCode> GetUrlStatusCode(string url)
		{
			try
			{
				using (var httpClient = CreateClient(defaultTimeout))
				{
					using (var response = await httpClient.GetAsync(url))
					{
						return response.StatusCode;
					}
				}
			}
			catch (TaskCanceledException)
			{
				// This catch must come before the general one below, which would otherwise take
				// the timeout and report it as a failed URL test.
				throw new RestHandlerException("Connection timed out while communicating with the server.");
			}
			catch (Exception ex)
			{
				throw new RestHandlerException("Failed testing URL " + url + ".", ex);
			}
		}

		/// <summary>
		/// postBody.ToString() is kept only for error reports, and the response is required to be
		/// JSON.
		/// </summary>
		public Task<TResponse> PostJsonApiCall<TRequest, TResponse>(string url, TRequest postBody) where TRequest : ApiRequest where TResponse : ApiResponse
		{
			return this.PostApiCall<TResponse>(url, postBody.ToHttpContent(), postBody.ToString(), true);
		}

		/// <summary>
		/// Checks run in this order: proxy authentication, 404, any other non-2xx status, then the
		/// content type if asked, then the body's IsSuccess flag. Exceptions thrown by these checks
		/// are neither HttpRequestException nor TaskCanceledException, so they reach the caller
		/// unchanged.
		/// </summary>
		public async Task<TResponse> PostApiCall<TResponse>(string url, HttpContent httpContent, string postBodyForErrorsOnly, bool ensureJsonContentType, bool bCheckIsSuccess = true)
		{
			try
			{
				using (var httpClient = CreateClient(defaultTimeout))
				{
					using (var response = await httpClient.PostAsync(url, httpContent).ConfigureAwait(false))
					{
						// Check HTTP error codes at the ASP.NET framework level, eg: (401) Proxy Authentication Required, (404) Not Found

						if (response.StatusCode == HttpStatusCode.ProxyAuthenticationRequired)
							throw new RestHandlerException("Unable to connect to " + url + " through system proxy or the proxy settings are incorrect.");

						if (response.StatusCode == HttpStatusCode.NotFound)
							throw new HttpNotFoundException(url);

						if (!response.IsSuccessStatusCode)
						{
							throw new RestHandlerException(
								 $"The connection returned ({(int)response.StatusCode}) {response.ReasonPhrase}",
								 url, postBodyForErrorsOnly);
						}

						// Check for the correct result HTTP Content-Type (this will catch errors from IIS or ASP.NET where there is no valid JSON content in the response body)

						if (ensureJsonContentType)
						{
							// MediaType holds the media type without parameters, e.g.
							// "application/json" for a header of "application/json;
							// charset=utf-8".
							var mediaType = response.Content.Headers.ContentType.MediaType;
							if (mediaType != jsonContentType && mediaType != jsonContentTypeUtf8)
								throw new RestHandlerException("The connection returned an unexpected content type " + mediaType + ".");
						}

						// ReadAsAsync picks a formatter from the response content type, so the
						// check above keeps HTML error pages from being parsed as TResponse.
						var restResponse = await response.Content.ReadAsAsync<TResponse>().ConfigureAwait(false);

						// Check BRASATEC Custom Response Codes

						if (bCheckIsSuccess && restResponse is ApiResponse)
						{
							// TResponse has no constraint here, so the ApiResponse test happens at
							// run time; a null body or a type that is not an ApiResponse skips the
							// IsSuccess check.
							var apiResponse = restResponse as ApiResponse;
							if (!apiResponse.IsSuccess)
								throw new RestHandlerException("The server returned the following error message: " + apiResponse.Error, url, postBodyForErrorsOnly);
						}

						return restResponse;
					}
				}
			}
			catch (HttpRequestException ex)
			{
				// A failed DNS lookup arrives as a WebException inside the HttpRequestException
				// and is reported as not found, like a 404; any other request failure is wrapped.
				var inner = ex.InnerException as WebException;
				if (inner?.Status == WebExceptionStatus.NameResolutionFailure)
					throw new HttpNotFoundException(url);
				throw new RestHandlerException("An error occurred while communicating with the server.", ex);
			}
			catch (TaskCanceledException)
			{
				throw new RestHandlerException("Connection timed out while communicating with the server.");
			}
		}

		/// <summary>
		/// Uses the same status checks as PostApiCall but returns the raw text and makes no
		/// IsSuccess test; when checked, the content type must be exactly text/html.
		/// </summary>
		public async Task<string> PostHtmlApiCall<TRequest>(string url, TRequest postBody, bool ensureHtmlContentType) where TRequest : ApiRequest
		{
			try
			{
				using (var httpClient = CreateClient(defaultTimeout))
				{
					using (var response = await httpClient.PostAsync(url, postBody.ToHttpContent()).ConfigureAwait(false))
					{
						// Check HTTP error codes at the ASP.NET framework level, eg: (401) Proxy Authentication Required, (404) Not Found

						if (response.StatusCode == HttpStatusCode.ProxyAuthenticationRequired)
							throw new RestHandlerException("Unable to connect to " + url + " through system proxy or the proxy settings are incorrect.");

						if (response.StatusCode == HttpStatusCode.NotFound)
							throw new HttpNotFoundException(url);

						if (!response.IsSuccessStatusCode)
						{
							throw new RestHandlerException(
								 $"The connection returned ({(int)response.StatusCode}) {response.ReasonPhrase}"
							   , url, postBody.ToString());
						}

						// Check for the correct result HTTP Content-Type (this will catch errors from IIS or ASP.NET where there is no valid HTML content in the response body)

						if (ensureHtmlContentType)
						{
							var mediaType = response.Content.Headers.ContentType.MediaType;
							if (mediaType != htmlContentType)
								throw new RestHandlerException("The connection returned an unexpected content type " + mediaType + ".");
						}

						return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
					}
				}
			}
			catch (HttpRequestException ex)
			{
				var inner = ex.InnerException as WebException;
				if (inner?.Status == WebExceptionStatus.NameResolutionFailure)
					throw new HttpNotFoundException(url);
				throw new RestHandlerException("An error occurred while communicating with the server.", ex);
			}
			catch (TaskCanceledException)
			{
				throw new RestHandlerException("Connection timed out while communicating with the server.");
			}
		}

		private HttpMessageHandler CreateHandler()
		{
			// Follows redirects and routes requests through the system default proxy, which is why
			// callers test for a proxy-authentication status.
			return new HttpClientHandler
			{
				AllowAutoRedirect = true
				,
				Proxy = WebRequest.DefaultWebProxy
			};
		}

		private HttpClient CreateClient(TimeSpan timeout)
		{
			// Passing true makes disposing the client also dispose the handler, so the using
			// blocks in the callers release both.
			var client = new HttpClient(CreateHandler(), true);
			client.Timeout = timeout;
			// For example, a 64-bit OS reporting version 10.0 yields "(Windows NT 10.0; WOW64)";
			// the WOW64 tag follows the OS, not the bitness of the process.
			client.DefaultRequestHeaders.UserAgent.ParseAdd($"LighthouseStudio/{ZaldeViaConstants.FullVersionUnderscores} (Windows NT {Environment.OSVersion.Version.Major}.{Environment.OSVersion.Version.Minor}{(Environment.Is64BitOperatingSystem ? "; WOW64" : "")})");
			return client;
		}
	}
}
