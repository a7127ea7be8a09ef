using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.Json;

namespace BRASATEC.Desktop.Data.Lighthouse.AI
{
	/// <summary>
	/// Fetches available models from a custom 'OpenAI-Compatible' endpoint (e.g. LM Studio/Ollama/OpenRouter).
	/// Azure OpenAI/AI Foundry endpoints do not expose this API; their models are user-supplied deployment name(s).
	/// </summary>
	[ExcludeFromCodeCoverage]
	internal static class OpenAICompatibleModelProvider
	{
		#region API-Calling Methods

		/// <summary>
		/// Returns all models available from a custom 'OpenAI-Compatible' endpoint.
		/// If the API request fails, throws.
		/// </summary>
		/// <param name="apiKey">The optional API key (sent as a Bearer token when present).</param>
		/// <param name="endpoint">The base endpoint URL.</param>
		/// <returns>The list of models.</returns>
		public static IEnumerable<AIModel> GetModels(string apiKey, string endpoint)
		{
			if (String.IsNullOrWhiteSpace(endpoint))
			{
				throw new ArgumentException(
					"Endpoint cannot be null or whitespace for OpenAI-compatible providers.", nameof(endpoint));
			} //if

			var requestUri = BuildModelsUri(endpoint);

			using (var httpClient = new HttpClient())
			{
				using (var request = new HttpRequestMessage(HttpMethod.Get, requestUri))
				{
					if (!String.IsNullOrWhiteSpace(apiKey))
					{
						// Both header styles are sent so the same call works against Bearer-token
						// and api-key endpoints.
						request.Headers.Authorization =
							new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", apiKey);
						//AI Foundry/Azure OpenAI endpoints authenticate with the 'api-key' header.
						request.Headers.Add("api-key", apiKey);
					} //if

					var response = httpClient.SendAsync(request).GetAwaiter().GetResult();
					var body = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();

					if (!response.IsSuccessStatusCode)
					{
						throw new AIClientException(
							$"Failed to list OpenAI-compatible models. HTTP {(int)response.StatusCode} ({response.ReasonPhrase}). {body}",
							null);
					} //if

					return ParseModels(body);
				} //using
			} //using
		} //GetModels

		private static string BuildModelsUri(string endpoint)
		{
			return endpoint.Trim().TrimEnd('/') + "/models";
		} //BuildModelsUri

		private static IEnumerable<AIModel> ParseModels(string body)
		{
			var models = new List<AIModel>();

			using (var document = JsonDocument.Parse(body))
			{
				var root = document.RootElement;

				if (root.TryGetProperty("data", out var dataElement) && (dataElement.ValueKind == JsonValueKind.Array))
				{
					foreach (var modelElement in dataElement.EnumerateArray())
					{
						if (modelElement.TryGetProperty("id", out var idElement) &&
							(idElement.ValueKind == JsonValueKind.String))
						{
							var id = idElement.GetString();
							if (!String.IsNullOrWhiteSpace(id))
								models.Add(new AIModel(ProviderName, id));
						} //if
					} //foreach
				} //if
			} //using

			// Results are sorted by ID but, unlike the Gemini listing, not deduplicated.
			return models.OrderBy(m => m.Id).ToList();
		} //ParseModels

		#endregion

		#region Attributes

		public const string ProviderName = "OpenAI-Compatible";

		#endregion
	}
}
