/*
 * Translates a provider-neutral chat history and tool list into a Gemini generateContent JSON
 * request, posts it, and turns the reply into an AIResponse. ChatAsync builds the body with
 * BuildRequestBody, serializes it, posts it through one HttpClient shared by every instance, and
 * passes the reply text to ParseResponse. System messages are merged into one system_instruction,
 * and the other roles become entries in "contents". While BuildContents walks the history, it
 * fills a map from tool call id to tool name that later tool-result messages read, so an
 * assistant's tool call must come before its result. Cancellation passes through unchanged, and
 * every other failure reaches the caller as an AIClientException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace BRASATEC.Desktop.Data.Lighthouse.AI
{
	/// <summary>
	/// Native Gemini chat client using the HTTP generateContent endpoint with API-key authentication.
	/// </summary>
	internal class GeminiClientWrapper : IAIClient
	{
		#region Constructors

		/// <summary>
		/// Creates a new instance of the Gemini client wrapper.
		/// </summary>
		/// <param name="modelId">The Gemini model ID.</param>
		/// <param name="apiKey">The Google AI Studio API key.</param>
		/// <exception cref="AIClientCreationFailedException">Thrown if the client cannot be created.</exception>
		public GeminiClientWrapper(string modelId, string apiKey)
		{
			// Argument errors are wrapped, so callers only ever see
			// AIClientCreationFailedException from construction.
			try
			{
				if (String.IsNullOrWhiteSpace(modelId))
					throw new ArgumentException("Model ID cannot be null or whitespace.", nameof(modelId));
				if (String.IsNullOrWhiteSpace(apiKey))
					throw new ArgumentException("API key cannot be null or whitespace.", nameof(apiKey));

				// Only validation happens here; nothing is sent until ChatAsync.
				_modelId = modelId;
				_apiKey = apiKey;
			}
			catch (Exception ex)
			{
				throw new AIClientCreationFailedException("Cannot create the chat client.", ex);
			}
		} //GeminiClientWrapper

		#endregion

		#region Methods

		/// <summary>
		/// Sends the messages to Gemini and returns the generated content.
		/// </summary>
		/// <param name="messages">The chat messages.</param>
		/// <param name="tools">The tools to offer to the model.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		/// <returns>The response from the model.</returns>
		public async Task<AIResponse> ChatAsync(IList<AIChatMessage> messages, IList<AIToolDefinition> tools,
			CancellationToken cancellationToken)
		{
			try
			{
				if (messages == null)
					throw new ArgumentNullException(nameof(messages));

				// Tools may be null, in which case the request carries no "tools" key.
				var requestBody = BuildRequestBody(messages, tools);
				var requestJson = JsonSerializer.Serialize(requestBody);
				var requestUri = BuildGenerateContentUri(_modelId, _apiKey);

				using (var content = new StringContent(requestJson, Encoding.UTF8, "application/json"))
				{
					var response = await _httpClient.PostAsync(requestUri, content, cancellationToken)
						.ConfigureAwait(false);
					// The body is read before the status check so that the error text the service
					// returns ends up in the exception message.
					var body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

					if (!response.IsSuccessStatusCode)
					{
						throw new AIClientException(
							$"Gemini request failed. HTTP {(int)response.StatusCode} ({response.ReasonPhrase}). {body}",
							null);
					} //if

					return ParseResponse(body);
				} //using
			}
			catch (OperationCanceledException)
			{
				// Rethrown as is so that callers can tell cancellation apart from failure.
				throw;
			}
			catch (AIClientException)
			{
				// Already carries the HTTP status and body, so it is not wrapped a second time.
				throw;
			}
			catch (Exception ex)
			{
				// This also catches JSON errors from a malformed reply or from invalid tool
				// argument or parameter JSON.
				throw new AIClientException("Failed to send the message to the chat client.", ex);
			} //try-catch
		} //ChatAsync

		private static string BuildGenerateContentUri(string modelId, string apiKey)
		{
			// For example, "abc" becomes "models/abc", while "models/abc" (in any letter case) is
			// kept as it is.
			var resourceName = modelId.StartsWith("models/", StringComparison.OrdinalIgnoreCase)
				? modelId
				: $"models/{modelId}";
			// The key is escaped so that characters such as '&' or '+' cannot break the query
			// string.
			return $"{GenerateContentEndpoint}/{resourceName}:generateContent?key={Uri.EscapeDataString(apiKey)}";
		} //BuildGenerateContentUri

		private static Dictionary<string, object?> BuildRequestBody(IList<AIChatMessage> messages,
			IList<AIToolDefinition> tools)
		{
			var request = new Dictionary<string, object?>();

			// System messages are kept out of "contents"; when none of them has text, the
			// system_instruction key is left out.
			var systemInstruction = ExtractSystemInstruction(messages);
			if (!String.IsNullOrWhiteSpace(systemInstruction))
			{
				request["system_instruction"] = new Dictionary<string, object?>
				{
					["parts"] = new List<object?> { CreateTextPart(systemInstruction) },
				};
			} //if

			request["contents"] = BuildContents(messages);

			if ((tools != null) && (tools.Count > 0))
			{
				request["tools"] = new List<object?>
				{
					new Dictionary<string, object?>
					{
						// Each ParametersJson must be valid JSON, or ParseJsonObject throws and
						// the call fails.
						["function_declarations"] = tools.Select(CreateFunctionDeclaration).ToList(),
					},
				};
			} //if

			return request;
		} //BuildRequestBody

		private static string ExtractSystemInstruction(IList<AIChatMessage> messages)
		{
			var systemMessages = messages.Where(m => m.Role == AIChatMessageRole.System)
				.Where(m => !String.IsNullOrWhiteSpace(m.Text))
				.Select(m => m.Text);
			// For example, system messages "A", a blank one, and "B" give "A\nB".
			return String.Join("\n", systemMessages);
		} //ExtractSystemInstruction

		private static List<object?> BuildContents(IList<AIChatMessage> messages)
		{
			var contents = new List<object?>();
			var toolNamesById = new Dictionary<string, string>();

			foreach (var message in messages)
			{
				// System messages are skipped here because they were already extracted, and any
				// other role value is dropped.
				switch (message.Role)
				{
					case AIChatMessageRole.User:
						contents.Add(new Dictionary<string, object?>
						{
							["role"] = "user",
							["parts"] = BuildUserParts(message),
						});

						break;
					case AIChatMessageRole.Assistant:
						contents.Add(new Dictionary<string, object?>
						{
							["role"] = "model",
							["parts"] = BuildAssistantParts(message, toolNamesById),
						});

						break;
					// Tool results go back under the "user" role as a function_response part.
					case AIChatMessageRole.Tool:
						contents.Add(new Dictionary<string, object?>
						{
							["role"] = "user",
							["parts"] = BuildToolResultParts(message, toolNamesById),
						});

						break;
				} //switch
			} //foreach

			return contents;
		} //BuildContents

		private static List<object?> BuildUserParts(AIChatMessage message)
		{
			var parts = new List<object?>();

			if (message.Attachments != null)
			{
				foreach (var attachment in message.Attachments)
				{
					// Text attachments are decoded as UTF-8 and inlined behind a header with the
					// file name; every other type is sent base64-encoded with its own media type.
					if (attachment.MediaType.StartsWith("text/", StringComparison.OrdinalIgnoreCase))
					{
						var attachmentText = Encoding.UTF8.GetString(attachment.Content);
						parts.Add(CreateTextPart($"[Attached file: {attachment.FileName}]\n{attachmentText}"));
					}
					else
					{
						parts.Add(new Dictionary<string, object?>
						{
							["inline_data"] = new Dictionary<string, object?>
							{
								["mime_type"] = attachment.MediaType,
								["data"] = Convert.ToBase64String(attachment.Content),
							},
						});
					} //if
				} //foreach
			} //if

			// The message text is always added last, even when it is null or empty, so the part
			// list is never empty.
			parts.Add(CreateTextPart(message.Text));
			return parts;
		} //BuildUserParts

		private static List<object?> BuildAssistantParts(AIChatMessage message,
			Dictionary<string, string> toolNamesById)
		{
			var parts = new List<object?>();

			if (!String.IsNullOrWhiteSpace(message.Text))
				parts.Add(CreateTextPart(message.Text));

			if (message.ToolCalls != null)
			{
				foreach (var toolCall in message.ToolCalls)
				{
					// Recorded so that a later tool-result message can be sent under the function
					// name; a repeated id overwrites the earlier name.
					toolNamesById[toolCall.Id] = toolCall.Name;
					// The arguments are parsed so that they serialize as a JSON object rather than
					// a string; null arguments become {}.
					parts.Add(new Dictionary<string, object?>
					{
						["function_call"] = new Dictionary<string, object?>
						{
							["name"] = toolCall.Name,
							["args"] = ParseJsonObject(toolCall.ArgumentsJson ?? "{}"),
						},
					});
				} //foreach
			} //if

			// An assistant message with neither text nor tool calls still gets one empty text
			// part.
			if (parts.Count == 0)
				parts.Add(CreateTextPart(String.Empty));

			return parts;
		} //BuildAssistantParts

		private static List<object?> BuildToolResultParts(AIChatMessage message,
			Dictionary<string, string> toolNamesById)
		{
			string name;
			// When no earlier assistant message recorded this id, the id itself is used as the
			// function name.
			if (!toolNamesById.TryGetValue(message.ToolCallId, out name))
				name = message.ToolCallId;

			// is_error is added only for failed results; otherwise the response holds just
			// "content".
			var response = new Dictionary<string, object?> { ["content"] = message.Text ?? String.Empty };
			if (message.IsError)
				response["is_error"] = true;

			return new List<object?>
			{
				new Dictionary<string, object?>
				{
					["function_response"] = new Dictionary<string, object?>
					{
						["name"] = name,
						["response"] = response,
					},
				},
			};
		} //BuildToolResultParts

		private static Dictionary<string, object?> CreateFunctionDeclaration(AIToolDefinition tool)
		{
			return new Dictionary<string, object?>
			{
				["name"] = tool.Name,
				["description"] = tool.Description,
				["parameters"] = ParseJsonObject(tool.ParametersJson),
			};
		} //CreateFunctionDeclaration

		private static Dictionary<string, object?> CreateTextPart(string text)
		{
			return new Dictionary<string, object?> { ["text"] = text ?? String.Empty };
		} //CreateTextPart

		private static JsonElement ParseJsonObject(string json)
		{
			// Clone is required because RootElement becomes unusable once the document is
			// disposed, and the element is serialized later.
			using (var document = JsonDocument.Parse(json))
				return document.RootElement.Clone();
		} //ParseJsonObject

		private static AIResponse ParseResponse(string body)
		{
			string? text = null;
			List<AIToolCall>? toolCalls = null;

			using (var document = JsonDocument.Parse(body))
			{
				var root = document.RootElement;

				// A reply with no candidates gives an empty response rather than an error.
				if (!root.TryGetProperty("candidates", out var candidates) ||
					(candidates.ValueKind != JsonValueKind.Array) || (candidates.GetArrayLength() == 0))
					return new AIResponse(null, null);

				// Only the first candidate is read; any others are ignored.
				var firstCandidate = candidates[0];
				if (!firstCandidate.TryGetProperty("content", out var content) ||
					!content.TryGetProperty("parts", out var parts) || (parts.ValueKind != JsonValueKind.Array))
					return new AIResponse(null, null);

				var textBuilder = new StringBuilder();
				int toolCallIndex = 0;

				// Text from all parts is joined with no separator, and the same part may
				// contribute both text and a function call.
				foreach (var part in parts.EnumerateArray())
				{
					if (part.TryGetProperty("text", out var textElement) &&
						(textElement.ValueKind == JsonValueKind.String))
					{
						textBuilder.Append(textElement.GetString());
					} //if

					// The camelCase key is tried first and the snake_case key second.
					if (TryGetProperty(part, "functionCall", "function_call", out var functionCall))
					{
						var name = functionCall.TryGetProperty("name", out var nameElement) &&
							(nameElement.ValueKind == JsonValueKind.String) ? nameElement.GetString() : null;

						// Calls without a name are skipped and do not use up an id number.
						if (!String.IsNullOrWhiteSpace(name))
						{
							if (toolCalls == null)
								toolCalls = new List<AIToolCall>();

							// The raw JSON text of args is kept verbatim; a missing args value
							// becomes "{}".
							string arguments = functionCall.TryGetProperty("args", out var argsElement)
								? argsElement.GetRawText()
								: "{}";

							// Ids are numbered from 1 within each response, so a reply with two
							// calls yields gemini-tool-call-1 and gemini-tool-call-2.
							toolCalls.Add(new AIToolCall($"gemini-tool-call-{++toolCallIndex}", name, arguments));
						} //if
					} //if
				} //foreach

				// Text stays null when no part contributed any characters.
				if (textBuilder.Length > 0)
					text = textBuilder.ToString();
			} //using

			return new AIResponse(text, toolCalls);
		} //ParseResponse

		private static bool TryGetProperty(JsonElement element, string camelCaseName, string snakeCaseName,
			out JsonElement value)
		{
			return element.TryGetProperty(camelCaseName, out value) ||
				element.TryGetProperty(snakeCaseName, out value);
		} //TryGetProperty

		#endregion

		#region Attributes

		private readonly string _modelId;
		private readonly string _apiKey;
		private const string GenerateContentEndpoint = "https://generativelanguage.googleapis.com/v1beta";
		/// <summary>
		/// Static, so connections are reused across every wrapper instance.
		/// </summary>
		private static readonly HttpClient _httpClient = new HttpClient();

		#endregion
	}
}
