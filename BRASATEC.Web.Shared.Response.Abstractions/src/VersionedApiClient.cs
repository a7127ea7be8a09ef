/*
 * Base for HTTP clients that send a versioned request and always hand back an ApiResponse subtype,
 * even when sending or parsing fails. HandleRequestAsync builds the request and sets the
 * Api-Version header. ParseHttpResponseMessageAsync sends it, deserializes the body with the
 * shared formatter, falls back to a failed response when the body yields no object or anything
 * throws, then stamps the status, URL and method onto whatever it returns.
 */
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace BRASATEC.Web.Shared.Response.Abstractions
{
    public abstract class VersionedApiClient
    {
        /// <summary>
        /// One static formatter is shared by every instance and registers VersionConverter for
        /// Version fields in bodies.
        /// </summary>
        private static readonly JsonMediaTypeFormatter _jsonMediaTypeFormatter = new JsonMediaTypeFormatter
        {
            SerializerSettings = new JsonSerializerSettings
            {
                Converters = new JsonConverter[] { new VersionConverter() }
            }
        };

        private readonly HttpClient _httpClient;

        protected VersionedApiClient(HttpClient httpClient)
        {
            _httpClient = httpClient;
        }

        protected async Task<TResponse> HandleRequestAsync<TResponse>(HttpMethod requestMethod, string requestUri, string apiVersion) where TResponse : ApiResponse, new()
        {
            var requestMessage = new HttpRequestMessage(requestMethod, requestUri);
            requestMessage.Headers.Add(HeaderNames.ApiVersion, apiVersion);
            return await ParseHttpResponseMessageAsync<TResponse>(requestMessage).ConfigureAwait(false);
        }

        async Task<TResponse> ParseHttpResponseMessageAsync<TResponse>(HttpRequestMessage requestMessage) where TResponse : ApiResponse, new()
        {
            // Created up front so the status code can still be read after the catch; if SendAsync
            // throws, this fresh instance reports its default 200.
            HttpResponseMessage httpResponse = new HttpResponseMessage();
            string responseText = null;
            TResponse responseModel;

            try
            {
                httpResponse = await _httpClient.SendAsync(requestMessage).ConfigureAwait(false);
                // Reading the text first buffers the content, so ReadAsAsync can read the same
                // body again, and the raw text is available as a fallback message.
                responseText = await httpResponse.Content.ReadAsStringAsync().ConfigureAwait(false);
                responseModel = await httpResponse.Content.ReadAsAsync<TResponse>(new[] { _jsonMediaTypeFormatter });

                // A null result, for example from an empty body, becomes a failure carrying the
                // raw text.
                if (responseModel == null)
                {
                    responseModel = new TResponse
                    {
                        Successful = false,
                        Message = responseText
                    };
                }

                responseText = null;
            }
            catch
            {
                // Any exception, including send, converter or JSON errors, ends here with a
                // generic failure message.
                responseModel = new TResponse
                {
                    Successful = false,
                    Message = "Could not read HTTP response."
                };
            }

            // Runs on both paths, so every returned response carries the status, URL and method.
            responseModel.StatusCode = (int)httpResponse.StatusCode;
            responseModel.RequestedUrl = requestMessage.RequestUri.ToString();
            responseModel.RequestMethod = requestMessage.Method.ToString();
            return responseModel;
        }
    }
}
