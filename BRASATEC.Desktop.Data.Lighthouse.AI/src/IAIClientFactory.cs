namespace BRASATEC.Desktop.Data.Lighthouse.AI
{
   /// <summary>
   ///  Interface for to create an <see cref="IAIClient"/>.
   /// </summary>
   public interface IAIClientFactory
   {
      /// <summary>
      /// Creates an <see cref="IAIClient"/> based on the specified <see cref="AIModel"/>.
      /// </summary>
      /// <param name="model">The AI model to use.</param>
      /// <param name="apiKey">The ApiKey.</param>
      /// <param name="endpoint">Optional endpoint for providers that require it and or not from cloud, like Ollama.</param>
      IAIClient CreateClient(AIModel model, string apiKey, string endpoint = null);
   }
}
