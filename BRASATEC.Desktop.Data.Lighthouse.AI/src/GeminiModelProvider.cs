using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.Json;

namespace BRASATEC.Desktop.Data.Lighthouse.AI
{
	/// <summary>
	/// Fetches available models from a Google AI Studio API-key backed Gemini account.
	/// </summary>
	[ExcludeFromCodeCoverage]
	internal static class GeminiModelProvider
	{
		#region API-Calling Methods

		/// <summary>
		/// Returns all models that appear to support text generation for the account.
		/// If the API request fails, throws.
		/// </summary>
		/// <param name="apiKey">The Google AI Studio API key.</param>
		/// <returns>The list of models.</returns>
		public static IEnumerable<AIModel> GetModels(string apiKey)
		{
			if (String.IsNullOrWhiteSpace(apiKey))
				throw new ArgumentException("API key cannot be null or whitespace.", nameof(apiKey));

			var models = new List<AIModel>();
			string? nextPageToken = null;

			// Pages are fetched synchronously until no nextPageToken is returned; any non-success
			// page aborts the whole listing.
			using (var httpClient = new HttpClient())
			{
				do
				{
					var requestUri = $"{ModelsEndpoint}?key={Uri.EscapeDataString(apiKey)}";
					if (!String.IsNullOrWhiteSpace(nextPageToken))
						requestUri += $"&pageToken={Uri.EscapeDataString(nextPageToken)}";
					var response = httpClient.GetAsync(requestUri).GetAwaiter().GetResult();
					var body = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();

					if (!response.IsSuccessStatusCode)
					{
						throw new AIClientException(
							$"Failed to list Gemini models. HTTP {(int)response.StatusCode} ({response.ReasonPhrase}). {body}",
							null);
					} //if

					nextPageToken = ParseModelsPage(body, models);
				} while (!String.IsNullOrWhiteSpace(nextPageToken));
			} //using

			// Duplicates are removed by ID, keeping the first seen, since several entries can map
			// to one base model ID.
			return models.GroupBy(m => m.Id).Select(g => g.First()).OrderBy(m => m.Id).ToList();
		} //GetModels

		/// <summary>
		/// Appends models from one Gemini ListModels response page and returns the next page token.
		/// </summary>
		/// <param name="body">The ListModels response body.</param>
		/// <param name="models">The list of AI models.</param>
		/// <returns>The next page token, if there is one.</returns>
		private static string? ParseModelsPage(string body, ICollection<AIModel> models)
		{
			using (var document = JsonDocument.Parse(body))
			{
				if (document.RootElement.TryGetProperty("models", out var modelsElement) &&
					(modelsElement.ValueKind == JsonValueKind.Array))
				{
					foreach (var modelElement in modelsElement.EnumerateArray())
					{
						// Only models listing generateContent are kept, because that is the only
						// method the chat client calls.
						if (!SupportsGenerateContent(modelElement))
							continue;

						var modelId = GetModelId(modelElement);

						if (!String.IsNullOrWhiteSpace(modelId))
							models.Add(new AIModel(ProviderName, modelId));
					} //foreach
				} //if

				if (document.RootElement.TryGetProperty("nextPageToken", out var nextPageTokenElement) &&
					(nextPageTokenElement.ValueKind == JsonValueKind.String))
				{
					return nextPageTokenElement.GetString();
				} //if
			} //using

			return null;
		} //ParseModelsPage

		private static bool SupportsGenerateContent(JsonElement model)
		{
			if (!model.TryGetProperty("supportedGenerationMethods", out var methodsElement) ||
				(methodsElement.ValueKind != JsonValueKind.Array))
			{
				return false;
			} //if

			foreach (var methodElement in methodsElement.EnumerateArray())
			{
				if ((methodElement.ValueKind == JsonValueKind.String) &&
					String.Equals(methodElement.GetString(), "generateContent", StringComparison.OrdinalIgnoreCase))
				{
					return true;
				} //if
			} //foreach

			return false;
		} //SupportsGenerateContent

		private static string? GetModelId(JsonElement model)
		{
			// baseModelId is preferred when present; otherwise the "models/" prefix is stripped
			// from name, e.g. "models/gemini-x" gives "gemini-x".
			if (model.TryGetProperty("baseModelId", out var baseModelIdElement) &&
				(baseModelIdElement.ValueKind == JsonValueKind.String) &&
				!String.IsNullOrWhiteSpace(baseModelIdElement.GetString()))
			{
				return baseModelIdElement.GetString();
			} //if

			if (model.TryGetProperty("name", out var nameElement) && (nameElement.ValueKind == JsonValueKind.String))
			{
				var name = nameElement.GetString();
				return (name != null) && name.StartsWith("models/", StringComparison.OrdinalIgnoreCase)
					? name.Substring("models/".Length)
					: name;
			} //if

			return null;
		} //GetModelId

		#endregion

		#region Attributes

		public const string ProviderName = "Gemini";
		private const string ModelsEndpoint = "https://generativelanguage.googleapis.com/v1beta/models";

		#endregion
	}
}
