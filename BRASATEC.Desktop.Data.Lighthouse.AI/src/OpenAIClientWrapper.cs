/*
 * Adapts the OpenAI ChatClient to IAIClient for one fixed model id and API key. Chat requests are
 * handed to OpenAIChatExecutor with the stored client.
 */
using OpenAI.Chat;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BRASATEC.Desktop.Data.Lighthouse.AI
{
   internal class OpenAIClientWrapper : IAIClient
   {
      #region Private fields
      private readonly ChatClient _chatClient;
      #endregion

      public OpenAIClientWrapper(string modelId, string apiKey)
      {
         // The argument checks sit inside the try, so callers get AIClientCreationFailedException
         // with the ArgumentException as its inner exception.
         try
         {
            if (string.IsNullOrWhiteSpace(modelId))
            {
               throw new ArgumentException("Model ID cannot be null or whitespace.", nameof(modelId));
            }

            if (string.IsNullOrWhiteSpace(apiKey))
            {
               throw new ArgumentException("API key cannot be null or whitespace.", nameof(apiKey));
            }

            _chatClient = new ChatClient(modelId, apiKey);
         }
         catch (Exception e)
         {
            throw new AIClientCreationFailedException("Cannot create the chat client.", e);
         }
      }

      public async Task<AIResponse> ChatAsync(IList<AIChatMessage> messages, IList<AIToolDefinition> tools, CancellationToken cancellationToken)
      {
         try
         {
            // Awaiting here lets the catches below see executor errors, such as a null messages
            // list, and wrap them in AIClientException. Cancellation is rethrown unchanged.
            return await OpenAIChatExecutor.CompleteAsync(_chatClient, messages, tools, cancellationToken);
         }
         catch (OperationCanceledException)
         {
            throw; // Let cancellation pass through
         }
         catch (Exception e)
         {
            throw new AIClientException("Failed to send the message to the chat client.", e);
         }
      }
   }
}
