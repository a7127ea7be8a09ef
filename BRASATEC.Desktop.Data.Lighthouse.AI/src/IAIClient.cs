using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BRASATEC.Desktop.Data.Lighthouse.AI
{
   /// <summary>
   /// Tool messages carry a ToolCallId that ties them to an earlier assistant tool call.
   /// </summary>
   public enum AIChatMessageRole
   {
      System,
      User,
      Assistant,
      Tool
   }

   /// <summary>
   /// Interface to interact with OpenAI or another AI like local Ollama.
   /// </summary>
   public interface IAIClient
   {
      /// <summary>
      /// Starts a chat conversation with the specified message.
      /// </summary>
      /// <param name="messages">The messages to send to the model.</param>
      /// <param name="tools">Optional tools the model is allowed to call.</param>
      /// <param name="cancellationToken">The cancellation token.</param>
      /// <returns>The model response.</returns>
      Task<AIResponse> ChatAsync(IList<AIChatMessage> messages, IList<AIToolDefinition> tools, CancellationToken cancellationToken);
   }
}
