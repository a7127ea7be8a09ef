using System.Collections.Generic;

namespace BRASATEC.Desktop.Data.Lighthouse.AI
{
   /// <summary>
   /// Providers differ in how their models are retrieved.
   /// Since the endpoint can be hosted anywhere, it also needs to get the endpoint. 
   /// </summary>
   public interface IAIModelProviderFactory
   {
      /// <summary>
      /// Retrieves the names of all available model providers.
      /// </summary>
      /// <returns>The names of the available model providers.</returns>
      IEnumerable<string> GetModelProviderNames();
      /// <summary>
      /// Retrieves the available models for the specified provider.
      /// </summary>
      /// <param name="provider">Provider name.</param>
      /// <param name="apiKey">Api key.</param>
      /// <param name="endpoint">Optional endpoint.</param>
      /// <returns>A collection of available models for the specified provider.</returns>
      IEnumerable<AIModel> GetModels(string provider, string apiKey, string endpoint = null);

      /// <summary>
      /// Bool to check if provider requires an endpoint they are locally hosted not cloud, like Ollama.
      /// </summary>
      bool RequiresEndpoint(string provider);
      /// <summary>
      /// Bool to check if the provider requires and api key.
      /// </summary>
      bool RequiresApiKey(string provider);
   }
}
