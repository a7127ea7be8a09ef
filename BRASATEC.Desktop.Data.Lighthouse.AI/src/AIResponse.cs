namespace BRASATEC.Desktop.Data.Lighthouse.AI
{
    using System.Collections.Generic;

    /// <summary>
    /// Represents a response from an AI chat client.
    /// </summary>
    public class AIResponse
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AIResponse"/> class.
        /// </summary>
        /// <param name="text">The text content of the response. May be <c>null</c> if the response contains only tool calls.</param>
        /// <param name="toolCalls">The tool calls requested by the AI, if any.</param>
        public AIResponse(string text, IReadOnlyList<AIToolCall> toolCalls = null)
        {
            // Either value may be null, so a response can carry only text, only tool calls, or
            // neither.
            this.Text = text;
            this.ToolCalls = toolCalls;
        }

        /// <summary>
        /// Gets the text content of the response. May be <c>null</c>.
        /// </summary>
        public string Text { get; }

        /// <summary>
        /// Gets the tool calls requested by the AI. May be <c>null</c> or empty.
        /// </summary>
        public IReadOnlyList<AIToolCall> ToolCalls { get; }

        /// <summary>
        /// Gets a value indicating whether this response contains tool calls that need to be executed.
        /// </summary>
        public bool RequiresToolResults => this.ToolCalls != null && this.ToolCalls.Count > 0;

        /// <summary>
        /// Converts this response into an <see cref="AIChatMessage"/> for appending to conversation history.
        /// </summary>
        /// <returns>An assistant chat message containing the text and tool calls from this response.</returns>
        public AIChatMessage ToAssistantMessage()
        {
            // The same list instance is passed on to the assistant message; nothing is copied.
            return AIChatMessage.FromAssistant(this.Text, this.ToolCalls);
        }
    }
}
