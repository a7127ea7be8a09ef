namespace BRASATEC.Desktop.Data.Lighthouse.AI
{
    using System;

    /// <summary>
    /// Describes a tool that the AI chat client can invoke.
    /// </summary>
    public class AIToolDefinition
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AIToolDefinition"/> class.
        /// </summary>
        /// <param name="name">The unique name of the tool.</param>
        /// <param name="description">A human-readable description of what the tool does.</param>
        /// <param name="parametersJson">A JSON Schema string describing the tool's input parameters.</param>
        public AIToolDefinition(string name, string description, string parametersJson)
        {
            // All three values are required; ParametersJson is passed to the SDK as given and is
            // not checked here.
            this.Name = name ?? throw new ArgumentNullException(nameof(name));
            this.Description = description ?? throw new ArgumentNullException(nameof(description));
            this.ParametersJson = parametersJson ?? throw new ArgumentNullException(nameof(parametersJson));
        }

        /// <summary>
        /// Gets the unique name of the tool.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the human-readable description of what the tool does.
        /// </summary>
        public string Description { get; }

        /// <summary>
        /// Gets the JSON Schema string describing the tool's input parameters.
        /// </summary>
        public string ParametersJson { get; }
    }
}
