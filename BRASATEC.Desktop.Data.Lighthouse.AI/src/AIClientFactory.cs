namespace BRASATEC.Desktop.Data.Lighthouse.AI
{
    /// <summary>
    /// A factory that creates AI clients.
    /// </summary>
    public class AIClientFactory : IAIClientFactory
    {
        /// <summary>
        /// Creates an AI client.
        /// </summary>
        /// <param name="model">The model to use.</param>
        /// <param name="apiKey">The API key to use.</param>
        /// <param name="endpoint">Optional custom endpoint for OpenAI-compatible providers.</param>
        /// <returns>The AI client.</returns>
        public IAIClient CreateClient(AIModel model, string apiKey, string endpoint = null)
        {
            // Provider names are compared exactly and are case-sensitive, so they must match the
            // names listed by AIModelProviderFactory.
            if (model.Provider == "OpenAI")
            {
                return new OpenAIClientWrapper(model.Id, apiKey);
            }

            if (model.Provider == AnthropicModelProvider.ProviderName)
            {
                return new AnthropicClientWrapper(model.Id, apiKey);
            }

            // Only this provider uses the endpoint argument; the other providers ignore it.
            if (model.Provider == "OpenAI-Compatible")
            {
                return new OpenAICompatibleClientWrapper(model.Id, apiKey, endpoint);
            }

            if (model.Provider == "Gemini")
            {
                return new GeminiClientWrapper(model.Id, apiKey);
            }

            // Any provider name not matched above, including null, ends up here.
            throw new UnknownAIClientProviderException("Unknown AI client provider: " + model.Provider);
        }
    }
}
