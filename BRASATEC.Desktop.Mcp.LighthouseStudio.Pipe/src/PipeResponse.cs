/*
 * Response envelope carrying a success flag, a string payload, error text and a project file path.
 */
namespace BRASATEC.Desktop.Mcp.LighthouseStudio.Pipe
{
    public class PipeResponse
    {
        public bool Success { get; set; }
        public string Payload { get; set; }
        public string Error { get; set; }
        public string ProjectFilePath { get; set; }
    }
}
