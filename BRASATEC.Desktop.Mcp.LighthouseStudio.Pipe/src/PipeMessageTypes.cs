/*
 * String constants naming message kinds; each value is spelled exactly like its field name.
 */
namespace BRASATEC.Desktop.Mcp.LighthouseStudio.Pipe
{
    public static class PipeMessageTypes
    {
        public const string ExecuteTool = "ExecuteTool";
        public const string GetToolDefinitions = "GetToolDefinitions";
        public const string GetInstructions = "GetInstructions";
        public const string GetInstanceInfo = "GetInstanceInfo";
    }
}
