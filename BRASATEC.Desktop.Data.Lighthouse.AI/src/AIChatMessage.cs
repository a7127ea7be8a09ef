namespace BRASATEC.Desktop.Data.Lighthouse.AI
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Represents a single message in an AI chat conversation.
    /// </summary>
    public class AIChatMessage
    {
        /// <summary>
        /// The constructor is private so every message goes through a factory, and each role sets
        /// only the fields that belong to it.
        /// </summary>
        private AIChatMessage(AIChatMessageRole role)
        {
            this.Role = role;
        }

        /// <summary>
        /// Gets the role of the message author.
        /// </summary>
        public AIChatMessageRole Role { get; }

        /// <summary>
        /// Gets the text content of the message. May be <c>null</c> for assistant messages that only contain tool calls.
        /// </summary>
        public string Text { get; private set; }

        /// <summary>
        /// Gets the tool calls requested by the assistant. Only populated for <see cref="AIChatMessageRole.Assistant"/> messages.
        /// </summary>
        public IReadOnlyList<AIToolCall> ToolCalls { get; private set; }

        /// <summary>
        /// Gets the file attachments for the message. Only populated for <see cref="AIChatMessageRole.User"/> messages.
        /// </summary>
        public IReadOnlyList<AIChatAttachment> Attachments { get; private set; }

        /// <summary>
        /// Gets the tool call ID this result corresponds to. Only populated for <see cref="AIChatMessageRole.Tool"/> messages.
        /// </summary>
        public string ToolCallId { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the tool result represents an error. Only meaningful for <see cref="AIChatMessageRole.Tool"/> messages.
        /// </summary>
        public bool IsError { get; private set; }

        /// <summary>
        /// Creates a system message.
        /// </summary>
        /// <param name="text">The system prompt text.</param>
        /// <returns>A new system chat message.</returns>
        public static AIChatMessage FromSystem(string text)
        {
            // System text is required; a null prompt fails here rather than being dropped silently
            // when the prompts are merged.
            if (text == null)
            {
                throw new System.ArgumentNullException(nameof(text));
            }

            return new AIChatMessage(AIChatMessageRole.System)
            {
                Text = text,
            };
        }

        /// <summary>
        /// Creates a user message with optional file attachments.
        /// </summary>
        /// <param name="text">The user message text.</param>
        /// <param name="attachments">Optional file attachments to include with the message.</param>
        /// <returns>A new user chat message.</returns>
        public static AIChatMessage FromUser(string text, IReadOnlyList<AIChatAttachment> attachments = null)
        {
            if (text == null)
            {
                throw new System.ArgumentNullException(nameof(text));
            }

            // Attachments may be null or empty; the Anthropic wrapper sends a plain text message
            // in both cases.
            return new AIChatMessage(AIChatMessageRole.User)
            {
                Text = text,
                Attachments = attachments,
            };
        }

        /// <summary>
        /// Creates an assistant message with optional tool calls.
        /// </summary>
        /// <param name="text">The optional text response from the assistant.</param>
        /// <param name="toolCalls">The optional tool calls requested by the assistant.</param>
        /// <returns>A new assistant chat message.</returns>
        public static AIChatMessage FromAssistant(string text, IReadOnlyList<AIToolCall> toolCalls = null)
        {
            // Both the text and the tool calls may be null, since a reply can hold only tool calls
            // or only text.
            return new AIChatMessage(AIChatMessageRole.Assistant)
            {
                Text = text,
                ToolCalls = toolCalls,
            };
        }

        /// <summary>
        /// Creates a tool result message.
        /// </summary>
        /// <param name="toolCallId">The ID of the tool call this result is for.</param>
        /// <param name="content">The result content.</param>
        /// <param name="isError">Whether this result represents an error.</param>
        /// <returns>A new tool result chat message.</returns>
        public static AIChatMessage FromToolResult(string toolCallId, string content, bool isError = false)
        {
            // The ID is required because it ties the result back to the tool call it answers, but
            // null content is allowed.
            if (toolCallId == null)
            {
                throw new System.ArgumentNullException(nameof(toolCallId));
            }

            // IsError defaults to false, and the Anthropic wrapper sends the flag only when it is
            // true.
            return new AIChatMessage(AIChatMessageRole.Tool)
            {
                ToolCallId = toolCallId,
                Text = content,
                IsError = isError,
            };
        }
    }
}
