namespace BRASATEC.Desktop.Data.Lighthouse.AI
{
    using System;

    /// <summary>
    /// Represents a tool call requested by the AI during a conversation.
    /// </summary>
    public class AIToolCall
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AIToolCall"/> class.
        /// </summary>
        /// <param name="id">The unique identifier for this tool call.</param>
        /// <param name="name">The name of the tool the AI wants to invoke.</param>
        /// <param name="argumentsJson">The JSON-serialized arguments for the tool invocation.</param>
        public AIToolCall(string id, string name, string argumentsJson)
        {
            // Id and Name are required, since a tool result has to refer back to this call and the
            // call has to name a tool.
            this.Id = id ?? throw new ArgumentNullException(nameof(id));
            this.Name = name ?? throw new ArgumentNullException(nameof(name));
            // Null arguments are allowed; the Anthropic wrapper then sends no input for the call.
            this.ArgumentsJson = argumentsJson;
        }

        /// <summary>
        /// Gets the unique identifier for this tool call.
        /// </summary>
        public string Id { get; }

        /// <summary>
        /// Gets the name of the tool the AI wants to invoke.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the JSON-serialized arguments for the tool invocation.
        /// </summary>
        public string ArgumentsJson { get; }
    }
}
