/*
 * Converts the library-neutral chat messages and tool definitions into OpenAI SDK types, runs one
 * chat completion and maps the reply back into an AIResponse. CompleteAsync builds the message
 * list, registers each tool as a function tool, awaits the caller's ChatClient and hands the
 * completion to ParseResponse. The class keeps no state between calls.
 */
using OpenAI.Chat;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BRASATEC.Desktop.Data.Lighthouse.AI
{
   internal static class OpenAIChatExecutor
   {
      public static async Task<AIResponse> CompleteAsync(
         ChatClient chatClient,
         IList<AIChatMessage> messages,
         IList<AIToolDefinition> tools,
         CancellationToken cancellationToken)
      {
         if (messages is null)
            throw new ArgumentNullException(nameof(messages));

         var chatMessages = BuildMessages(messages);
         var options = new ChatCompletionOptions();

         // A null tool list is allowed and means the request offers no tools, while null messages
         // throw above.
         if (tools is not null)
         {
            foreach (var tool in tools)
            {
               // ParametersJson is sent as the function's JSON parameter schema, and
               // BinaryData.FromString wraps the text without checking it.
               options.Tools.Add(ChatTool.CreateFunctionTool(
                  functionName: tool.Name,
                  functionDescription: tool.Description,
                  functionParameters: BinaryData.FromString(tool.ParametersJson)));
            }
         }

         var result = await chatClient.CompleteChatAsync(chatMessages, options, cancellationToken);

         return ParseResponse(result);
      }

      /// <summary>
      /// Keeps the input order, so each Tool message still follows the assistant message whose call
      /// it answers. A role outside the four handled cases adds nothing.
      /// </summary>
      private static List<ChatMessage> BuildMessages(IList<AIChatMessage> messages)
      {
         var result = new List<ChatMessage>();

         foreach (var message in messages)
         {
            switch (message.Role)
            {
               case AIChatMessageRole.System:
                  result.Add(new SystemChatMessage(message.Text));
                  break;

               case AIChatMessageRole.User:
                  // Attachments come first and the message text last, all in one user message. A
                  // media type starting with "image/" becomes an image part, and any other content
                  // is decoded as UTF-8 and prefixed with its file name.
                  if (message.Attachments is not null && message.Attachments.Count > 0)
                  {
                     var parts = new List<ChatMessageContentPart>();

                     foreach (var attachment in message.Attachments)
                     {
                        if (attachment.MediaType.StartsWith("image/"))
                        {
                           parts.Add(ChatMessageContentPart.CreateImagePart(BinaryData.FromBytes(attachment.Content), attachment.MediaType));
                        }
                        else
                        {
                           var textContent = System.Text.Encoding.UTF8.GetString(attachment.Content);
                           parts.Add(ChatMessageContentPart.CreateTextPart("[Attached file: " + attachment.FileName + "]\n" + textContent));
                        }
                     }

                     parts.Add(ChatMessageContentPart.CreateTextPart(message.Text));
                     result.Add(new UserChatMessage(parts));
                  }
                  else
                  {
                     result.Add(new UserChatMessage(message.Text));
                  }
                  break;

               case AIChatMessageRole.Assistant:
                  // An assistant turn that made tool calls is rebuilt from those calls alone, so
                  // its Text is not sent. A missing argument string becomes the empty JSON object
                  // "{}".
                  if (message.ToolCalls is not null && message.ToolCalls.Count > 0)
                  {
                     var toolCalls = new List<ChatToolCall>();
                     foreach (var toolCall in message.ToolCalls)
                     {
                        toolCalls.Add(ChatToolCall.CreateFunctionToolCall(
                           toolCall.Id,
                           toolCall.Name,
                           BinaryData.FromString(toolCall.ArgumentsJson ?? "{}")));
                     }

                     var assistantMessage = new AssistantChatMessage(toolCalls);
                     result.Add(assistantMessage);
                  }
                  else
                  {
                     result.Add(new AssistantChatMessage(message.Text ?? string.Empty));
                  }
                  break;

               case AIChatMessageRole.Tool:
                  // ToolCallId ties this result to the assistant tool call with the same Id, and
                  // null text is sent as an empty string.
                  result.Add(new ToolChatMessage(message.ToolCallId, message.Text ?? string.Empty));
                  break;
            }
         }

         return result;
      }

      /// <summary>
      /// Takes only the first content part's text and copies every tool call. Each stays null when
      /// the completion has none, so a reply that holds only tool calls gives null text.
      /// </summary>
      private static AIResponse ParseResponse(ChatCompletion completion)
      {
         string? text = null;
         List<AIToolCall>? toolCalls = null;

         if (completion.Content is not null && completion.Content.Count > 0)
         {
            text = completion.Content[0].Text;
         }

         if (completion.ToolCalls is not null && completion.ToolCalls.Count > 0)
         {
            toolCalls = new List<AIToolCall>();

            foreach (var tc in completion.ToolCalls)
            {
               toolCalls.Add(new AIToolCall(
                  id: tc.Id,
                  name: tc.FunctionName,
                  argumentsJson: tc.FunctionArguments?.ToString()));
            }
         }

         return new AIResponse(text, toolCalls);
      }
   }
}
