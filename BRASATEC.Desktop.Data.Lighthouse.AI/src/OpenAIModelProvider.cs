/*
 * Lists the chat models an OpenAI key can reach, sorted for display. GetModels fetches the models
 * synchronously, keeps ids that look like chat models, orders them through GptModelSortKey and
 * GptModelSortKeyComparer, and wraps each id in an AIModel tagged with the OpenAI provider name.
 */
using OpenAI;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace BRASATEC.Desktop.Data.Lighthouse.AI
{
   [ExcludeFromCodeCoverage]
   internal static class OpenAIModelProvider
   {
      public const string ProviderName = "OpenAI";

      public static IEnumerable<AIModel> GetModels(string apiKey)
      {
         var client = new OpenAIClient(apiKey);
         var modelsResult = client.GetOpenAIModelClient().GetModels();

         var orderedModels = modelsResult?.Value
            .Where(x => x.IsLikelyChatModel())
            .OrderByOpenAIModelId();

         return orderedModels
            .Select(m => new AIModel(ProviderName, m.Id));
      }

      /// <summary>
      /// Exclusion is checked before the prefix, so "gpt-4o-audio-preview" is dropped for "audio"
      /// even though it starts with "gpt-". Lower-casing makes every match case-insensitive.
      /// </summary>
      private static bool IsLikelyChatModel(this OpenAI.Models.OpenAIModel model)
      {
         if (string.IsNullOrWhiteSpace(model.Id))
            return false;

         var id = model.Id.ToLowerInvariant();

         if (id.Contains("embedding") ||
             id.Contains("moderation") ||
             id.Contains("whisper") ||
             id.Contains("tts") ||
             id.Contains("dall-e") ||
             id.Contains("image") ||
             id.Contains("audio") ||
             id.Contains("transcribe") ||
             id.Contains("realtime"))
         {
            return false;
         }

         return id.StartsWith("gpt-") ||
                id.StartsWith("chatgpt-");
      }

      /// <summary>
      /// OrderBy sorts lazily, so ids are parsed and compared only when the caller enumerates the
      /// result.
      /// </summary>
      private static IOrderedEnumerable<OpenAI.Models.OpenAIModel> OrderByOpenAIModelId( this IEnumerable<OpenAI.Models.OpenAIModel> models)
      {
         if (models == null)
            throw new ArgumentNullException(nameof(models));

         return models.OrderBy(
            model => GptModelSortKey.Parse(model?.Id),
            new GptModelSortKeyComparer());
      }
   }
}
