namespace BRASATEC.Desktop.Data.Lighthouse.AI
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using Anthropic.SDK;

    /// <summary>
    /// Provides model definitions for Anthropic.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal static class AnthropicModelProvider
    {
        /// <summary>
        /// Model provider name.
        /// </summary>
        public const string ProviderName = "Anthropic";

        /// <summary>
        /// Gets the list of models from Anthropic.
        /// </summary>
        /// <param name="apiKey">The API key.</param>
        /// <returns>The list of models.</returns>
        public static IEnumerable<AIModel> GetModels(string apiKey)
        {
            // Model listing blocks the calling thread until the request completes.
            var client = new AnthropicClient(new APIAuthentication(apiKey));

            // Models are sorted by Id; because the query is deferred, the sort and projection run
            // only when the result is enumerated, while the request itself has already finished.
            return client.Models.ListModelsAsync().GetAwaiter().GetResult().Models
                .OrderBy(m => m.Id)
                .Select(m => new AIModel(ProviderName, m.Id));
        }
    }
}
