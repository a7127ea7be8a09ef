// Stand-in for the Anthropic.SDK library's client (Anthropic.SDK): the members its callers use,
// sending Messages API and Models API requests over HttpClient.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using Anthropic.SDK.Messaging;

namespace Anthropic.SDK
{
    public class APIAuthentication
    {
        public APIAuthentication(string apiKey)
        {
            ApiKey = apiKey;
        }

        internal string ApiKey { get; }
    }

    public class AnthropicClient
    {
        private static readonly Uri BaseAddress = new Uri("https://api.anthropic.com/v1/");
        private const string ApiVersion = "2023-06-01";

        private static readonly HttpClient _httpClient = new HttpClient();

        private readonly APIAuthentication _auth;

        public AnthropicClient(APIAuthentication auth)
        {
            // A null authentication throws here, while the library's client, given none, looks for
            // an API key in the environment instead.
            _auth = auth ?? throw new ArgumentNullException(nameof(auth));
            Messages = new MessagesEndpoint(this);
            Models = new ModelsEndpoint(this);
        }

        public MessagesEndpoint Messages { get; }
        public ModelsEndpoint Models { get; }

        internal async Task<JsonNode> SendAsync(HttpMethod method, string path, JsonNode body, CancellationToken cancellationToken)
        {
            using (var request = new HttpRequestMessage(method, new Uri(BaseAddress, path)))
            {
                request.Headers.Add("x-api-key", _auth.ApiKey);
                request.Headers.Add("anthropic-version", ApiVersion);
                if (body != null)
                    request.Content = new StringContent(body.ToJsonString(), Encoding.UTF8, "application/json");

                using (var response = await _httpClient.SendAsync(request, cancellationToken).ConfigureAwait(false))
                {
                    string text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                        throw new HttpRequestException($"The Anthropic API answered {(int)response.StatusCode} {response.ReasonPhrase}: {text}");
                    return JsonNode.Parse(text);
                }
            }
        }
    }

    public class MessagesEndpoint
    {
        private readonly AnthropicClient _client;

        internal MessagesEndpoint(AnthropicClient client)
        {
            _client = client;
        }

        public async Task<MessageResponse> GetClaudeMessageAsync(MessageParameters parameters, CancellationToken cancellationToken = default)
        {
            if (parameters.Stream)
                throw new NotSupportedException("Streamed replies are not supported by this stand-in of Anthropic.SDK.");
            var json = await _client.SendAsync(HttpMethod.Post, "messages", parameters.ToJson(), cancellationToken).ConfigureAwait(false);
            return MessageResponse.FromJson(json);
        }
    }

    public class Model
    {
        public string Id { get; set; }
    }

    public class ModelList
    {
        public List<Model> Models { get; set; } = new List<Model>();
    }

    public class ModelsEndpoint
    {
        private readonly AnthropicClient _client;

        internal ModelsEndpoint(AnthropicClient client)
        {
            _client = client;
        }

        public async Task<ModelList> ListModelsAsync(CancellationToken cancellationToken = default)
        {
            var json = await _client.SendAsync(HttpMethod.Get, "models", null, cancellationToken).ConfigureAwait(false);
            return new ModelList
            {
                Models = (json["data"] as JsonArray)?.Select(m => new Model { Id = (string)m["id"] }).ToList() ?? new List<Model>()
            };
        }
    }
}
