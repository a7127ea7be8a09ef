// Stand-in for the Anthropic.SDK library's tool types (Anthropic.SDK.Common): the members its callers use.
using System.Text.Json.Nodes;

namespace Anthropic.SDK.Common
{
    public class Function
    {
        public Function(string name, string description, string parametersJson)
        {
            Name = name;
            Description = description;
            Parameters = string.IsNullOrWhiteSpace(parametersJson) ? new JsonObject { ["type"] = "object" } : JsonNode.Parse(parametersJson);
        }

        public string Name { get; }
        public string Description { get; }
        public JsonNode Parameters { get; }
    }

    public class Tool
    {
        public Tool(Function function)
        {
            Function = function;
        }

        public Function Function { get; }

        internal JsonObject ToJson() => new JsonObject
        {
            ["name"] = Function.Name,
            ["description"] = Function.Description,
            ["input_schema"] = Function.Parameters.DeepClone()
        };
    }
}
