/*
 * Turns the provider-neutral conversation into an Anthropic Messages API request and maps the
 * reply back into an AIResponse. ChatAsync joins all system texts into one system prompt with
 * ExtractSystemPrompt, converts the other messages with BuildMessages and the tool definitions
 * with BuildTools, and sends a single non-streaming request. ParseResponse then turns the returned
 * content blocks into reply text and AIToolCall objects. Errors during construction become
 * AIClientCreationFailedException, and any failure of a call other than cancellation becomes
 * AIClientException. The model ID and SDK client are set once in the constructor and never change,
 * and the helpers are static and hold no state.
 */
namespace BRASATEC.Desktop.Data.Lighthouse.AI
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.Json.Nodes;
    using System.Threading;
    using System.Threading.Tasks;
    using Anthropic.SDK;
    using Anthropic.SDK.Common;
    using Anthropic.SDK.Messaging;

    /// <summary>
    /// Wraps the Anthropic SDK chat client to implement the <see cref="IAIClient"/> interface.
    /// </summary>
    internal class AnthropicClientWrapper : IAIClient
    {
        /// <summary>
        /// Created once in the constructor and reused by every ChatAsync call on this instance.
        /// </summary>
        private readonly AnthropicClient _client;

        private readonly string _modelId;

        /// <summary>
        /// Initializes a new instance of the <see cref="AnthropicClientWrapper"/> class.
        /// </summary>
        /// <param name="modelId">The model ID to use for chat completions.</param>
        /// <param name="apiKey">The API key used to authenticate with the Anthropic service.</param>
        public AnthropicClientWrapper(string modelId, string apiKey)
        {
            // The validation sits inside the try, so a blank model ID or API key reaches the
            // caller as AIClientCreationFailedException, with the ArgumentException as its inner
            // exception.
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

                this._modelId = modelId;
                this._client = new AnthropicClient(new APIAuthentication(apiKey));
            }
            catch (Exception exception)
            {
                throw new AIClientCreationFailedException(
                    "Cannot create the chat client.",
                    exception);
            }
        }

        /// <summary>
        /// Sends chat messages via the Anthropic Messages API, optionally with tool definitions and file attachments.
        /// </summary>
        /// <param name="messages">The list of chat messages comprising the conversation history.</param>
        /// <param name="tools">Optional list of tools the AI can invoke.</param>
        /// <param name="cancellationToken">A token to monitor for cancellation requests.</param>
        /// <returns>The AI response containing text and/or tool calls.</returns>
        public async Task<AIResponse> ChatAsync(IList<AIChatMessage> messages, IList<AIToolDefinition> tools, CancellationToken cancellationToken)
        {
            // The null check is inside the try, so a null message list surfaces as
            // AIClientException wrapping ArgumentNullException.
            try
            {
                if (messages == null)
                {
                    throw new ArgumentNullException(nameof(messages));
                }

                // BuildMessages skips system messages, so their text reaches the API only through
                // this prompt, which is null when no system message has text.
                string systemPrompt = ExtractSystemPrompt(messages);
                List<Message> apiMessages = BuildMessages(messages);

                // MaxTokens is fixed at 4096 for every request, and Stream is false, so the call
                // returns one complete MessageResponse.
                var messageParameters = new MessageParameters
                {
                    Messages = apiMessages,
                    Model = this._modelId,
                    MaxTokens = 4096,
                    Stream = false,
                };

                if (systemPrompt != null)
                {
                    messageParameters.System = new List<SystemMessage>
                    {
                        new SystemMessage(systemPrompt),
                    };
                }

                // Tools are left unset when the list is null or empty, so the request then carries
                // no tool definitions.
                if (tools != null && tools.Count > 0)
                {
                    messageParameters.Tools = BuildTools(tools);
                }

                MessageResponse response = await this._client.Messages.GetClaudeMessageAsync(messageParameters, cancellationToken);

                return ParseResponse(response);
            }
            catch (OperationCanceledException)
            {
                // This catch must come before the general one, because OperationCanceledException
                // is also an Exception; rethrowing it unchanged lets callers tell a cancel apart
                // from a failure.
                throw;
            }
            catch (Exception exception)
            {
                throw new AIClientException(
                    "Failed to send the message to the chat client.",
                    exception);
            }
        }

        /// <summary>
        /// Appends the text of each system message that has non-empty text, in order, with a line
        /// break between them, so "A" and "B" give "A", a newline, then "B". The builder is made
        /// lazily, so the result is null rather than empty when nothing qualifies.
        /// </summary>
        private static string ExtractSystemPrompt(IList<AIChatMessage> messages)
        {
            System.Text.StringBuilder systemParts = null;
            foreach (AIChatMessage msg in messages)
            {
                if (msg.Role == AIChatMessageRole.System && !string.IsNullOrEmpty(msg.Text))
                {
                    if (systemParts == null)
                    {
                        systemParts = new System.Text.StringBuilder();
                    }
                    else
                    {
                        systemParts.AppendLine();
                    }

                    systemParts.Append(msg.Text);
                }
            }

            return systemParts?.ToString();
        }

        /// <summary>
        /// Produces one Anthropic message per user or assistant message, and one per run of
        /// consecutive tool messages. The Tool case moves the loop index i itself.
        /// </summary>
        private static List<Message> BuildMessages(IList<AIChatMessage> messages)
        {
            var result = new List<Message>();

            for (int i = 0; i < messages.Count; i++)
            {
                AIChatMessage msg = messages[i];

                switch (msg.Role)
                {
                    case AIChatMessageRole.System:
                        break;

                    case AIChatMessageRole.User:
                        // With attachments, the content is a list of blocks: one per attachment in
                        // order, followed by the message text as the last block.
                        if (msg.Attachments != null && msg.Attachments.Count > 0)
                        {
                            var message = new Message
                            {
                                Role = RoleType.User,
                                Content = new List<ContentBase>(),
                            };

                            foreach (AIChatAttachment attachment in msg.Attachments)
                            {
                                string base64 = Convert.ToBase64String(attachment.Content);

                                // Any type starting with "image/" becomes a base64 image block,
                                // and only the exact type "application/pdf" becomes a base64
                                // document block titled with the file name. Every other type is
                                // decoded as UTF-8 and inlined as text under a header line naming
                                // the file.
                                if (attachment.MediaType.StartsWith("image/"))
                                {
                                    message.Content.Add(new ImageContent
                                    {
                                        Source = new ImageSource
                                        {
                                            Type = SourceType.base64,
                                            MediaType = attachment.MediaType,
                                            Data = base64,
                                        },
                                    });
                                }
                                else if (attachment.MediaType == "application/pdf")
                                {
                                    message.Content.Add(new DocumentContent
                                    {
                                        Source = new DocumentSource
                                        {
                                            Type = SourceType.base64,
                                            MediaType = attachment.MediaType,
                                            Data = base64,
                                        },
                                        Title = attachment.FileName,
                                    });
                                }
                                else
                                {
                                    // Text files: decode content as text
                                    message.Content.Add(new TextContent
                                    {
                                        Text = $"[Attached file: {attachment.FileName}]\n{System.Text.Encoding.UTF8.GetString(attachment.Content)}",
                                    });
                                }
                            }

                            message.Content.Add(new TextContent
                            {
                                Text = msg.Text,
                            });
                            result.Add(message);
                        }
                        else
                        {
                            result.Add(new Message(RoleType.User, msg.Text));
                        }

                        break;

                    case AIChatMessageRole.Assistant:
                        var assistantMessage = new Message
                        {
                            Role = RoleType.Assistant,
                            Content = new List<ContentBase>(),
                        };

                        // The text block is added only when the text is not null. An assistant
                        // message with neither text nor tool calls is still sent, with an empty
                        // content list.
                        if (msg.Text != null)
                        {
                            assistantMessage.Content.Add(new TextContent
                            {
                                Text = msg.Text,
                            });
                        }

                        if (msg.ToolCalls != null)
                        {
                            foreach (AIToolCall toolCall in msg.ToolCalls)
                            {
                                // Each tool call becomes a tool_use block whose Input is parsed
                                // from ArgumentsJson, the reverse of ParseResponse. If the JSON is
                                // invalid, JsonNode.Parse throws, and ChatAsync reports that as
                                // AIClientException.
                                assistantMessage.Content.Add(new ToolUseContent
                                {
                                    Id = toolCall.Id,
                                    Name = toolCall.Name,
                                    Input = toolCall.ArgumentsJson != null
                                        ? JsonNode.Parse(toolCall.ArgumentsJson)
                                        : null,
                                });
                            }
                        }

                        result.Add(assistantMessage);

                        break;

                    case AIChatMessageRole.Tool:
                        var toolResults = new List<ContentBase>();

                        // Collects this message and each tool message directly after it into one
                        // user message of tool_result blocks. The index moves on only while the
                        // next message is also a tool message, so i stops on the last one and the
                        // outer for loop's increment reaches the next message. For roles
                        // [Assistant, Tool, Tool, User]: at i=1 it collects index 1, moves to 2,
                        // collects it, sees User at 3 and breaks; the for loop then goes to 3.
                        while (i < messages.Count && messages[i].Role == AIChatMessageRole.Tool)
                        {
                            AIChatMessage toolMsg = messages[i];
                            // Null result text is sent as an empty string. IsError is true for
                            // error results and null otherwise, so the flag is set only on errors.
                            toolResults.Add(new ToolResultContent
                            {
                                ToolUseId = toolMsg.ToolCallId,
                                Content = new List<ContentBase>
                                {
                                    new TextContent { Text = toolMsg.Text ?? string.Empty },
                                },
                                IsError = toolMsg.IsError ? true : null,
                            });

                            if (i + 1 < messages.Count && messages[i + 1].Role == AIChatMessageRole.Tool)
                            {
                                i++;
                            }
                            else
                            {
                                break;
                            }
                        }

                        result.Add(new Message
                        {
                            Role = RoleType.User,
                            Content = toolResults,
                        });

                        break;
                }
            }

            return result;
        }

        private static List<Anthropic.SDK.Common.Tool> BuildTools(IList<AIToolDefinition> tools)
        {
            var result = new List<Anthropic.SDK.Common.Tool>();
            foreach (AIToolDefinition tool in tools)
            {
                // Each definition is passed to the SDK as a Function with its name, description
                // and JSON Schema parameter string, wrapped in a Tool.
                var function = new Function(tool.Name, tool.Description, tool.ParametersJson);
                result.Add(new Anthropic.SDK.Common.Tool(function));
            }

            return result;
        }

        /// <summary>
        /// Each text block overwrites replyText, so only the last text block is kept: blocks "a"
        /// then "b" give "b". Tool-use blocks are added in order, and their Input is serialized
        /// back to a JSON string, or null when absent. The tool call list stays null when there are
        /// none, which makes RequiresToolResults false. Block types other than text and tool use
        /// are ignored.
        /// </summary>
        private static AIResponse ParseResponse(MessageResponse response)
        {
            string replyText = null;
            List<AIToolCall> toolCalls = null;

            foreach (ContentBase content in response.Content)
            {
                if (content is TextContent textContent)
                {
                    replyText = textContent.Text;
                }
                else if (content is ToolUseContent toolUseContent)
                {
                    toolCalls ??= new List<AIToolCall>();
                    toolCalls.Add(new AIToolCall(
                        toolUseContent.Id,
                        toolUseContent.Name,
                        toolUseContent.Input?.ToJsonString()));
                }
            }

            return new AIResponse(replyText, toolCalls);
        }
    }
}
