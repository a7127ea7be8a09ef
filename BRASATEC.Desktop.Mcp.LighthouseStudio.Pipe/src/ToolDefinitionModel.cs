/*
 * Describes a tool by name and description, with parameters as one string.
 */
namespace BRASATEC.Desktop.Mcp.LighthouseStudio.Pipe
{
    public class ToolDefinitionModel
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string ParametersJson { get; set; }
    }
}
