using System;
using System.Collections.Generic;
using System.ClientModel;
using System.ClientModel.Primitives;
using System.Threading;
using System.Threading.Tasks;

using OpenAI;
using OpenAI.Chat;

namespace BRASATEC.Desktop.Data.Lighthouse.AI
{
	/// <summary>
	/// Chat client for endpoints that expose the OpenAI-compatible Chat Completions API
	/// - AI Foundry endpoints (Azure OpenAI resources): authenticate with an 'api-key' header and
	///   require the 'api-version' query parameter embedded in the endpoint URL by the provider.
	/// - Custom 'OpenAI-Compatible' endpoints (LM Studio/Ollama/OpenRouter/...)
	/// </summary>
	internal class OpenAICompatibleClientWrapper : IAIClient
	{
		#region Constructors

		/// <summary>
		/// Creates a new instance of the client wrapper.
		/// </summary>
		/// <param name="modelId">The model ID (a deployment name for Azure OpenAI endpoints).</param>
		/// <param name="apiKey">The API key. For an 'OpenAI-Compatible' endpoint that runs locally without
		///     authentication (LM Studio/Ollama) it may be empty; a placeholder value is sent in that case.</param>
		/// <param name="endpoint">The base endpoint URL.</param>
		/// <exception cref="AIClientCreationFailedException">Thrown if the client cannot be created.</exception>
		public OpenAICompatibleClientWrapper(string modelId, string apiKey, string endpoint)
		{
			try
			{
				if (String.IsNullOrWhiteSpace(modelId))
					throw new ArgumentException("Model ID cannot be null or whitespace.", nameof(modelId));
				if (String.IsNullOrWhiteSpace(endpoint))
				{
					throw new ArgumentException(
						"Endpoint cannot be null or whitespace for OpenAI-compatible providers.", nameof(endpoint));
				} //if

				Uri parsedEndpoint;
				if (!Uri.TryCreate(endpoint, UriKind.Absolute, out parsedEndpoint))
				{
					throw new ArgumentException(
						$"Endpoint '{endpoint}' is not a valid absolute URL.", nameof(endpoint));
				} //if

				var options = new OpenAIClientOptions { Endpoint = parsedEndpoint };

				//AI Foundry endpoints require the classic 'api-key' authentication header in
				//addition to the OpenAI-standard 'Authorization: Bearer' header.
				if (!String.IsNullOrWhiteSpace(apiKey))
				{
					// The header is added only when a key was given; a local endpoint without auth
					// gets just the placeholder Bearer token.
					options.AddPolicy(new ApiKeyHeaderPolicy(apiKey), PipelinePosition.PerCall);
				} //if

				// The client requires a non-empty credential, so a placeholder is used when no key
				// is supplied.
				_chatClient = new ChatClient(modelId,
					new ApiKeyCredential(String.IsNullOrWhiteSpace(apiKey) ? PlaceholderApiKey : apiKey),
					options);
			}
			catch (Exception ex)
			{
				throw new AIClientCreationFailedException("Cannot create the chat client.", ex);
			} //try-catch
		} //OpenAICompatibleClientWrapper

		#endregion

		#region Methods

		/// <summary>
		/// Sends the messages to a chat service, and returns the response from the service.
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
				return await OpenAIChatExecutor.CompleteAsync(_chatClient, messages, tools, cancellationToken);
			} //try
			catch (OperationCanceledException)
			{
				// Cancellation passes through unwrapped so it is not reported as a chat failure.
				throw;
			}
			catch (Exception ex)
			{
				throw new AIClientException("Failed to send the message to the chat client.", ex);
			} //try-catch
		} //ChatAsync

		#endregion

		#region Inner Classes

		/// <summary>
		/// Adds the classic 'api-key' header (used by Azure OpenAI/AI Foundry endpoints) to every request,
		/// in addition to the 'Authorization: Bearer' header the OpenAI .NET client already sends.
		/// </summary>
		private sealed class ApiKeyHeaderPolicy : PipelinePolicy
		{
			#region Constructors

			public ApiKeyHeaderPolicy(string apiKey)
			{
				_apiKey = apiKey;
			} //ApiKeyHeaderPolicy

			#endregion

			#region Methods

			public override void Process(PipelineMessage message, IReadOnlyList<PipelinePolicy> pipeline,
				int currentIndex)
			{
				// Set rather than Add, so a retried message does not end up with a duplicate
				// header.
				message.Request.Headers.Set("api-key", _apiKey);
				ProcessNext(message, pipeline, currentIndex);
			} //Process

			public override ValueTask ProcessAsync(PipelineMessage message, IReadOnlyList<PipelinePolicy> pipeline,
				int currentIndex)
			{
				message.Request.Headers.Set("api-key", _apiKey);
				return ProcessNextAsync(message, pipeline, currentIndex);
			} //ProcessAsync

			#endregion

			#region Attributes

			private readonly string _apiKey;

			#endregion
		} //ApiKeyHeaderPolicy

		#endregion

		#region Attributes

		private readonly ChatClient _chatClient;
		private const string PlaceholderApiKey = "not-needed";

		#endregion
	}
}
