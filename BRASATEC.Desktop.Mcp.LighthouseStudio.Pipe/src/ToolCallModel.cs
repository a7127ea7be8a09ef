/*
 * Holds a tool name and its arguments as one string.
 */
namespace BRASATEC.Desktop.Mcp.LighthouseStudio.Pipe
{
    public class ToolCallModel
    {
        public string Name { get; set; }
        public string ArgumentsJson { get; set; }
    }
}
