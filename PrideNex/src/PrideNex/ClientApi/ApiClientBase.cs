/*
 * Gives subclasses one path for authenticated REST calls. A subclass supplies the HttpClient, and
 * this class sets the bearer token on it, appends a URL-encoded query string and sends a GET, POST
 * or PUT with a JSON body. Every send goes through HandleResponse, which turns failing status
 * codes, timeouts and transport errors into PrideNexException, so callers see one exception type.
 * Each blocking method waits on its async twin with GetAwaiter().GetResult(), which rethrows the
 * PrideNexException itself rather than an AggregateException.
 */
using IdentityModel.Client;
using Newtonsoft.Json;
using PrideNex;
using PrideNex.ClientApi;
using PrideNex.Extensions;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Threading.Tasks;

namespace PrideNex.ClientApi
{
    /// <summary>
    /// Base for REST clients: validates settings, attaches the bearer token and maps failures to
    /// PrideNexException.
    /// </summary>
    public abstract class ApiClientBase
    {
        protected string BaseServerUri { get; }

        protected string AccessToken { get; }

        protected string BaseEndpoint { get; }

        protected TimeSpan Timeout { get; }

        /// <summary>
        /// All three strings are required, and both null and empty throw ArgumentNullException; the
        /// timeout is not checked.
        /// </summary>
        public ApiClientBase(
            string baseServerUri,
            TimeSpan timeout,
            string accessToken,
            string baseEndpoint)
        {
            if (string.IsNullOrEmpty(baseServerUri))
            {
                throw new ArgumentNullException(nameof(baseServerUri),
                    $"ApiClients cannot be initialized without a valid base server Uri.");
            }

            if (string.IsNullOrEmpty(accessToken))
            {
                throw new ArgumentNullException(nameof(accessToken),
                    $"ApiClients cannot be initialized without a valid access token.");
            }

            if (string.IsNullOrEmpty(baseEndpoint))
            {
                throw new ArgumentNullException(nameof(baseEndpoint),
                    $"ApiClients cannot be initialized without a valid base endpoint.");
            }

            BaseServerUri = baseServerUri.TrimEnd('/');
            AccessToken = accessToken;
            BaseEndpoint = baseEndpoint;
            Timeout = timeout;
        }

        /// <summary>
        /// Returns the subclass's client carrying this instance's token as the bearer header. The
        /// header is rewritten only when the stored parameter differs, e.g. when a shared client
        /// was last prepared by an instance holding another token.
        /// </summary>
        private HttpClient GetHttpClient()
        {
            var client = GetHttpClientInstance();

            if (client.DefaultRequestHeaders.Authorization?.Parameter != AccessToken)
            {
                client.SetBearerToken(AccessToken);
            }

            return client;
        }

        /// <summary>
        /// The subclass decides the client's lifetime, for example by caching one instance;
        /// GetHttpClient then changes the returned client's default headers.
        /// </summary>
        protected abstract HttpClient GetHttpClientInstance();

        protected HttpClient CreateHttpClient()
        {
            return new HttpClient
            {
                Timeout = Timeout,
                BaseAddress = new Uri($"{BaseServerUri}/{BaseEndpoint}/")
            };
        }

        /// <summary>
        /// The endpoint is relative to the client's base address. The query string is appended
        /// as-is, so the endpoint must not already contain '?'. A successful body is deserialized
        /// into TResult by the media-type formatters.
        /// </summary>
        protected async Task<TResult> GetWebRequestAsync<TResult>(string endpoint,
            IDictionary<string, string> queryDictionary = null)
        {
            var client = GetHttpClient();

            if (queryDictionary != null)
            {
                endpoint += queryDictionary.ToQueryString();
            }

            var response =
                await HandleResponse(() => client.GetAsync(endpoint));

            return await response.Content.ReadAsAsync<TResult>();
        }

        protected TResult GetWebRequest<TResult>(string endpoint,
            IDictionary<string, string> queryDictionary = null)
        {
            // Blocks the calling thread until the async call finishes; exceptions from
            // HandleResponse arrive unwrapped.
            return GetWebRequestAsync<TResult>(endpoint, queryDictionary).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Follows the same flow as the generic overload but returns the raw body text.
        /// </summary>
        protected async Task<string> GetWebRequestAsync(string endpoint,
            IDictionary<string, string> queryDictionary = null)
        {
            var client = GetHttpClient();

            if (queryDictionary != null)
            {
                endpoint += queryDictionary.ToQueryString();
            }

            var response =
                await HandleResponse(() => client.GetAsync(endpoint));

            return await response.Content.ReadAsStringAsync();
        }

        protected string GetWebRequest(string endpoint,
            IDictionary<string, string> queryDictionary = null)
        {
            return GetWebRequestAsync(endpoint, queryDictionary).GetAwaiter().GetResult();
        }

        /// <summary>
        /// The model is serialized as the JSON body, and a successful response body is read back as
        /// TResult.
        /// </summary>
        protected async Task<TResult> PostWebRequestAsync<TModel, TResult>(string endpoint, TModel model,
            IDictionary<string, string> queryDictionary = null)
        {
            var client = GetHttpClient();

            if (queryDictionary != null)
            {
                endpoint += queryDictionary.ToQueryString();
            }

            var response =
                await HandleResponse(() => client.PostAsJsonAsync(endpoint, model));

            return await response.Content.ReadAsAsync<TResult>();
        }

        protected TResult PostWebRequest<TModel, TResult>(string endpoint, TModel model,
            IDictionary<string, string> queryDictionary = null)
        {
            return PostWebRequestAsync<TModel, TResult>(endpoint, model, queryDictionary)
                .GetAwaiter().GetResult();
        }

        /// <summary>
        /// Has no result: the response is only checked for success and then discarded.
        /// </summary>
        protected async Task PostWebRequestAsync<TModel>(string endpoint, TModel model,
            IDictionary<string, string> queryDictionary = null)
        {
            var client = GetHttpClient();

            if (queryDictionary != null)
            {
                endpoint += queryDictionary.ToQueryString();
            }

            await HandleResponse(() => client.PostAsJsonAsync(endpoint, model));
        }

        protected void PostWebRequest<TModel>(string endpoint, TModel model,
            IDictionary<string, string> queryDictionary = null)
        {
            PostWebRequestAsync(endpoint, model, queryDictionary).GetAwaiter().GetResult();
        }

        /// <summary>
        /// PUT counterpart of the POST without a result.
        /// </summary>
        protected async Task PutWebRequestAsync<TModel>(string endpoint, TModel model,
            IDictionary<string, string> queryDictionary = null)
        {
            var client = GetHttpClient();

            if (queryDictionary != null)
            {
                endpoint += queryDictionary.ToQueryString();
            }

            await HandleResponse(() => client.PutAsJsonAsync(endpoint, model));
        }

        protected async Task<TResult> PutWebRequestAsync<TModel, TResult>(string endpoint, TModel model,
            IDictionary<string, string> queryDictionary = null)
        {
            var client = GetHttpClient();

            if (queryDictionary != null)
            {
                endpoint += queryDictionary.ToQueryString();
            }

            var response =
                await HandleResponse(() => client.PutAsJsonAsync(endpoint, model));

            return await response.Content.ReadAsAsync<TResult>();
        }

        protected TResult PutWebRequest<TModel, TResult>(string endpoint, TModel model,
            IDictionary<string, string> queryDictionary = null)
        {
            return PutWebRequestAsync<TModel, TResult>(endpoint, model, queryDictionary)
                .GetAwaiter().GetResult();
        }

        protected void PutWebRequest<TModel>(string endpoint, TModel model,
            IDictionary<string, string> queryDictionary = null)
        {
            PutWebRequestAsync(endpoint, model, queryDictionary).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Runs the request and turns every failure into a PrideNexException with a user-facing
        /// message.
        /// </summary>
        async Task<HttpResponseMessage> HandleResponse(Func<Task<HttpResponseMessage>> makeRequest)
        {
            // Declared outside the try so the catch blocks can report the request URI; it stays
            // null when the send itself threw.
            HttpResponseMessage response = null;
            try
            {
                response = await makeRequest();

                if (!response.IsSuccessStatusCode)
                {
                    // The body is read before the message is chosen, so the raw text travels on
                    // the exception for every failing status.
                    var rawJson = await response.Content.ReadAsStringAsync();

                    string message;
                    // 404, 502 and 504 count as an unreachable server; 400 and 500 as an account
                    // problem; 407 as proxy trouble; 401 as an expired sign-in. Any other status
                    // falls through to the server's own error message.
                    if (response.StatusCode == HttpStatusCode.NotFound
                        || response.StatusCode == HttpStatusCode.BadGateway
                        || response.StatusCode == HttpStatusCode.GatewayTimeout)
                    {
                        message = "The Quillmark Account server could not be reached." +
                            $"  Please make sure your computer can communicate with {BaseServerUri}.";
                    }
                    else if (response.StatusCode == HttpStatusCode.BadRequest
                    || response.StatusCode == HttpStatusCode.InternalServerError)
                    {
                        message = "There may be something wrong with your Quillmark Account.  Try signing out and sign in again." +
                            "  If this issue persists, please contact Quillmark Support.";
                    }
                    else if (response.StatusCode == HttpStatusCode.ProxyAuthenticationRequired)
                    {
                        message = "The Quillmark Account server could not be reached." +
                            $"  Please check your proxy server settings and if the proxy server allows communication with {BaseServerUri}.";
                    }
                    else if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        message = "Your sign in has expired.  Please sign in again.";
                    }
                    else
                    {
                        // Only this branch parses the body. An empty body yields a null model and
                        // an empty details section. A body that isn't JSON makes the parser throw,
                        // and the general catch below reports that with the generic message.
                        var model = JsonConvert.DeserializeObject<ErrorMessageModel>(rawJson);
                        var exceptionMessage = model?.Message;

                        message = "There was an error while communicating with the Quillmark Account server." +
                            "  If this issue persists, please contact Quillmark Support." +
                            $"{Environment.NewLine}{Environment.NewLine}" +
                            $"Additional details:{Environment.NewLine}{Environment.NewLine}{exceptionMessage}";
                    }

                    // Thrown inside the try; the exception filter below lets a PrideNexException
                    // pass through unchanged.
                    throw new PrideNexException(message)
                    {
                        RawJson = rawJson,
                        HttpStatusCode = response.StatusCode,
                        RequestUri = response.RequestMessage.RequestUri.ToString()
                    };
                }

                return response;
            }
            catch (OperationCanceledException)
            {
                throw new PrideNexException(
                    "The Quillmark Account server took too long to respond.  Please make sure your computer can communicate with " +
                    $"{BaseServerUri}.")
                {
                    RequestUri = response?.RequestMessage.RequestUri.ToString()
                };
            }
            catch (Exception e) when (!(e is PrideNexException))
            {
                throw new PrideNexException(
                    "There was an error while communicating with the Quillmark Account server." +
                    "  If this issue persists, please contact Quillmark Support.", e)
                {
                    RequestUri = response?.RequestMessage.RequestUri.ToString()
                };
            }
        }
    }
}
