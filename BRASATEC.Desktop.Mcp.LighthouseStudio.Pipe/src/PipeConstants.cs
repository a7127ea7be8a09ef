/*
 * Pipe names: one fixed name, plus a per-instance name built by appending a process id to the
 * prefix.
 */
namespace BRASATEC.Desktop.Mcp.LighthouseStudio.Pipe
{
    public static class PipeConstants
    {
        public const string PipeName = "LighthouseStudioMcp";
        public const string InstancePipeNamePrefix = "LighthouseStudioMcp.";

        /// <summary>
        /// Example: process id 1234 yields "LighthouseStudioMcp.1234".
        /// </summary>
        public static string GetInstancePipeName(int processId)
        {
            return InstancePipeNamePrefix + processId;
        }
    }
}
