namespace BRASATEC.Desktop.Data.Lighthouse.AI
{
    using System.Collections.Generic;

    /// <summary>
    /// The AI model provider factory.
    /// </summary>
    public class AIModelProviderFactory : IAIModelProviderFactory
    {
        /// <summary>
        /// Gets the names of the AI model providers.
        /// </summary>
        /// <returns>The names of the providers.</returns>
        public IEnumerable<string> GetModelProviderNames()
        {
            // The yield order sets the order in which the providers are listed to callers.
            yield return "OpenAI";
            yield return AnthropicModelProvider.ProviderName;
            yield return "Gemini";
            yield return "OpenAI-Compatible";
        }

        /// <summary>
        /// Gets the models for a provider.
        /// </summary>
        /// <param name="provider">The name of the provider.</param>
        /// <param name="apiKey">The API key.</param>
        /// <param name="endpoint">Optional custom endpoint for OpenAI-compatible providers.</param>
        /// <returns>The models.</returns>
        public IEnumerable<AIModel> GetModels(string provider, string apiKey, string endpoint = null)
        {
            // These names must stay in step with the branches in AIClientFactory.CreateClient, or
            // a provider's models could be listed but no client could be made for it.
            if (provider == "OpenAI")
            {
                return OpenAIModelProvider.GetModels(apiKey);
            }

            if (provider == AnthropicModelProvider.ProviderName)
            {
                return AnthropicModelProvider.GetModels(apiKey);
            }

            if (provider == "Gemini")
            {
                return GeminiModelProvider.GetModels(apiKey);
            }

            if (provider == "OpenAI-Compatible")
            {
                return OpenAICompatibleModelProvider.GetModels(apiKey, endpoint);
            }

            // A null or unlisted provider fails here instead of returning an empty list.
            throw new UnknownAIClientProviderException("Unknown AI client provider: " + provider);
        }

        /// <summary>
        /// Whether the provider requires a custom endpoint.
        /// </summary>
        /// <param name="provider">The provider name</param>
        /// <returns>Whether the provider requires a custom endpoint.</returns>
        public bool RequiresEndpoint(string provider)
        {
            // Of the listed providers, only OpenAI-Compatible takes a custom endpoint.
            return provider == "OpenAI-Compatible";
        }

        /// <summary>
        /// Whether the provider requires API key
        /// </summary>
        /// <param name="provider">The provider name</param>
        /// <returns>Whether the provider requires API key.</returns>
        public bool RequiresApiKey(string provider)
        {
            // Any name other than OpenAI-Compatible, including an unknown one, is reported as
            // needing a key.
            return provider != "OpenAI-Compatible";  // OpenAI-Compatible servers might not require an API key.
        }
    }
}
