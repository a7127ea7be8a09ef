/*
 * Request envelope: a message type string and a string payload.
 */
namespace BRASATEC.Desktop.Mcp.LighthouseStudio.Pipe
{
    public class PipeRequest
    {
        public string MessageType { get; set; }
        public string Payload { get; set; }
    }
}
